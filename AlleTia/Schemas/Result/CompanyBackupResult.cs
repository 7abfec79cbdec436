/*
 * Result of a company backup, exposed through IResult. ErrorsList starts as an empty list and both
 * path fields as empty strings, so callers can append or read without null checks.
 */
using ZalviRix.Core.Entities;
using ZalviRix.Core.Interfaces;
using System.Collections.Generic;

namespace AlleTia.Schemas.Result
{
    public class CompanyBackupResult : IResult
    {
        public bool HadErrors { get; set; }

        public List<ErrorItem> ErrorsList { get; set; } = new List<ErrorItem>();

        public bool ProcessCompleted { get; set; }
        public bool CanceledByCancelationToken { get; set; }
        public string BackupFolderIdResult { get; set; } = string.Empty;
        public string PathBackupComplementos { get; set; } = string.Empty;
    }
}
