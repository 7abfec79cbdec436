/*
 * Stored record of one backup run, with timing, cloud location, account and an optional owning
 * schedule.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZalviRix.Core.Models
{
    public partial class BackupsHistory
    {
        [Key]
        public long BackupId { get; set; }

        public string? BackupDateTime { get; set; }

        public string? BackupEndTime { get; set; }

        public string? CloudFolderId { get; set; }

        public long? ParentCloudId { get; set; }

        public bool Deleted { get; set; }

        public string? CloudPlatform { get; set; }

        public long? BackupDone { get; set; }

        /// <summary>
        /// Held as a single string column, while the DTO of the same name exposes it as a list of
        /// results.
        /// </summary>
        public string? LastExecutionResult { get; set; }

        public string? Account { get; set; }

        /// <summary>
        /// Nullable, so a run can be stored without a schedule.
        /// </summary>
        public long? ScheduleId { get; set; }

        [ForeignKey("ScheduleId")]
        public Schedule? Schedule { get; set; }

    }
}
