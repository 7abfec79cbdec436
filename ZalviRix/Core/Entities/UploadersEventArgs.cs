/*
 * Progress data raised through FileUploadOnProgress; EventType defaults to UploadProgress, so an
 * args object reports upload progress unless the raiser sets another type.
 */
using System;

namespace ZalviRix.Core.Entities
{
    public class UploadersEventArgs : EventArgs
    {
        #region Propiedades

        public long BytesSent { get; set; }

        public long FileLength { get; set; }

        public string FileName { get; set; }

        public string Message { get; set; }

        public UploaderEventType EventType { get; set; } = UploaderEventType.UploadProgress;



        


        #endregion Propiedades
    }
}
