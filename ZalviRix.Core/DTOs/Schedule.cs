/*
 * Outgoing schedule with its timing, state flags and cloud folder, plus the databases, companies,
 * directories and resources it owns.
 */
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace ZalviRix.Core.DTOs
{
    public partial class Schedule
    {
        public long ScheduleId { get; set; }

        public string? Configurations { get; set; }

        public string? LastExecution { get; set; }

        public string? NextExecution { get; set; }

        /// <summary>
        /// Enabled and BackupInProgress are strings, not booleans, as in the entity, so compare
        /// them as text.
        /// </summary>
        public string? Enabled { get; set; }

        public string? BackupInProgress { get; set; }

        public string? Name { get; set; }

        public string? CloudFolderId { get; set; }

        public long? BackupType { get; set; }

        public ICollection<SqlDatabase>? SqlDatabases { get; set; }

        public ICollection<Company>? Companies { get; set; }

        public ICollection<Directory>? Directories { get; set; }

        /// <summary>
        /// Unlike the entity, this shape exposes no history or connection-task collections.
        /// </summary>
        public ICollection<BackupResource>? BackupResources { get; set; }
    }
}
