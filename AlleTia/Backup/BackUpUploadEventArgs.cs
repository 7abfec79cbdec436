/*
 * Progress data for a backup upload, tied to its scheduled event by ScheduleEventId;
 * TiempoRestante starts empty while the other strings start null.
 */
using System;

namespace AlleTia.Backup
{
    public class BackUpUploadEventArgs : EventArgs
    {
        #region Propiedades

        public long BytesSent { get; set; }

        public long FileLength { get; set; }

        public string FileName { get; set; }

        public string Message { get; set; }

        public decimal StepProgress { get; set; }

        public int ScheduleEventId { get; set; }

        public string TiempoRestante { get; set; } = string.Empty;

        #endregion Propiedades
    }
}
