/*
 * Internal IResult for sending SQL Server backups to the cloud. ErrorsList starts empty so errors
 * can be added directly, and every flag defaults to false.
 */
using ZalviRix.Core.Entities;
using ZalviRix.Core.Interfaces;
using System.Collections.Generic;

namespace AlleTia.Schemas.Result
{
    class SendSqlServerBackupsToCloudResult : IResult
    {
        public bool HadErrors { get; set; }

        public List<ErrorItem> ErrorsList { get; set; } = new List<ErrorItem>();

        public bool ProcessCompleted { get; set; }
        public bool CanceledByCancelationToken { get; set; }

        public SendSqlServerBackupsToCloudResult() { }
    }
}
