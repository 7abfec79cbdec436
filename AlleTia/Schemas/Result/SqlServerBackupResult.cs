/*
 * IResult for a SQL Server backup run, adding the produced file path and the cloud folder id to
 * the error, completion and cancellation flags.
 */
using ZalviRix.Core.Entities;
using ZalviRix.Core.Interfaces;
using System.Collections.Generic;

namespace AlleTia.Schemas.Result
{
    public class SqlServerBackupResult : IResult
    {
        #region Propiedades

        public bool HadErrors { get; set; }

        public List<ErrorItem> ErrorsList { get; set; } = new List<ErrorItem>();
        /// <summary>
        /// This is a public field, not a property like its neighbours; it starts empty, not null.
        /// </summary>
        public string FilePathResult = string.Empty;
        public bool CanceledByCancelationToken { get; set; }

        public bool ProcessCompleted { get; set; }

        /// <summary>
        /// Backed by cloudFolderId, which starts as an empty string, so an unset id reads as empty.
        /// </summary>
        public string CloudFolderId {
            get { return cloudFolderId; }
            set { cloudFolderId = value; }
        }

        private string cloudFolderId = string.Empty;

        #endregion Propiedades
    }
}
