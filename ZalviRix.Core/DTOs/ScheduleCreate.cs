/*
 * Input for creating a schedule: the entity's scalar fields, without the id or any child
 * collections.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.DTOs
{
    public partial class ScheduleCreate
    {
        public string? Configurations { get; set; }

        public string? LastExecution { get; set; }

        public string? NextExecution { get; set; }

        public string? Enabled { get; set; }

        public string? BackupInProgress { get; set; }

        public string? Name { get; set; }

        public string? CloudFolderId { get; set; }

        public long? BackupType { get; set; }
    }
}
