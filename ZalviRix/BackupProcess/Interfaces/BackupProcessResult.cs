/*
 * Outcome of a backup process; CompletedSuccessfully starts true, and ResultsList starts null
 * until assigned.
 */
using ZalviRix.Core.Interfaces;
using System.Collections.Generic;

namespace ZalviRix.BackupProcess.Interfaces
{
    public class BackupProcessResult
    {
        public bool CompletedSuccessfully { get; set; } = true;

        public List<IResult> ResultsList { get; set; }

    }
}
