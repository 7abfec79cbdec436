/*
 * Input for recording a backup run; it takes no id, end time, deleted or done flag, and no
 * results.
 */
namespace ZalviRix.Core.DTOs
{
    public partial class BackupsHistoryCreate
    {

        public string? BackupDateTime { get; set; }

        public string? CloudFolderId { get; set; }

        public long? ParentCloudId { get; set; }

        public string? CloudPlatform { get; set; }

        public string? Account { get; set; }

        public long? ScheduleId { get; set; }


    }
}
