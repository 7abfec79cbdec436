/*
 * Carries a finished backup's outcome to BackupDoneEvent handlers; BackUpResult starts as an empty
 * list, so handlers can enumerate it without a null check.
 */
using ZalviRix.Core.Interfaces;
using System;
using System.Collections.Generic;

namespace AlleTia.Schemas
{
    public class BackupDoneEventArgs : EventArgs
    {
        public List<IResult> BackUpResult { get; set; } = new List<IResult>();

        public int ScheduleId { get; set; }

        public string TaskName { get; set; }

        public bool TaskCanceled { get; set; }

        public bool RebootOnFailure { get; set; }
    }
}
