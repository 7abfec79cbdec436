using ZalviRix.Core.Entities;
using ZalviRix.Core.Interfaces;
using System.Collections.Generic;

namespace AlleTia.Schemas
{
    /// <summary>
    /// Result of one step of a backup run; ErrorsList starts empty so callers can add to it.
    /// </summary>
    public class OperationResult : IResult
    {
        public bool HadErrors { get; set; }

        public List<ErrorItem> ErrorsList { get; set; } = new List<ErrorItem>();

        public bool ProcessCompleted { get; set; }
        public bool CanceledByCancelationToken { get; set; }
    }
}
