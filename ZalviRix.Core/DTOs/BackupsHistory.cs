/*
 * Outgoing shape of one backup run record: its timing, cloud folder and platform, account,
 * completion state and owning schedule.
 */
using ZalviRix.Core.Interfaces;
using ZalviRix.Core.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZalviRix.Core.DTOs
{
    public partial class BackupsHistory
    {
        public long BackupId { get; set; }

        public string? BackupDateTime { get; set; }

        public string? BackupEndTime { get; set; }

        public string? CloudFolderId { get; set; }

        public long? ParentCloudId { get; set; }

        public bool Deleted { get; set; }

        public string? CloudPlatform { get; set; }

        public long? BackupDone { get; set; }

        /// <summary>
        /// Unlike the entity, which keeps this value as one string, this shape exposes the last
        /// run's outcome as a list of result objects.
        /// </summary>
        public List<IResult>? LastExecutionResult { get; set; }

        public string? Account { get; set; }

        public long? ScheduleId { get; set; }

        public Schedule? Schedule { get; set; }

    }
}
