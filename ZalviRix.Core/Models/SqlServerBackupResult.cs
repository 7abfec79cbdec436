/*
 * Outcome of a SQL Server backup: flags, error list, produced file path and cloud folder, all
 * starting empty or false.
 */
using ZalviRix.Core.Interfaces;

namespace ZalviRix.Core.Models
{
    public class SqlServerBackupResult : IResult
    {
        public List<ErrorItem> ErrorsList { get; set; } = new List<ErrorItem>();
        public bool HadErrors { get; set; } = false;
        public string CloudFolderId { get; set; } = string.Empty;
        public bool CanceledByCancelationToken { get; set; } = false;
        public bool ProcessCompleted { get; set; } = false;
        /// <summary>
        /// A public field, not a property.
        /// </summary>
        public string FilePathResult = string.Empty;
    }
}
