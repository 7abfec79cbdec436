using ZalviRix.Core.Entities;
using System.Collections.Generic;

namespace AlleTia.Schemas.Result
{
    /// <summary>
    /// Result of one backup attempt. ErrorsList is never null after construction. Check HadErrors
    /// alongside ProcessCompleted.
    /// </summary>
    public class SqlServerBackupResult
    {
        public bool HadErrors { get; set; } = false;
        public bool ProcessCompleted { get; set; } = false;

        public List<ErrorItem> ErrorsList { get; set; }
        public string FilePathResult { get; set; }

        public SqlServerBackupResult()
        {
            ErrorsList = new List<ErrorItem>();
        }

    }
}
