/*
 * Central stored schedule: timing, state strings, cloud folder and backup type, owning collections
 * of databases, companies, directories, history, resources and connection links.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZalviRix.Core.Models
{
    public partial class Schedule
    {
        [Key]
        public long ScheduleId { get; set; }

        public string? Configurations { get; set; }

        public string? LastExecution { get; set; }

        public string? NextExecution { get; set; }

        public string? Enabled { get; set; }

        /// <summary>
        /// Like Enabled, this is text rather than a boolean.
        /// </summary>
        public string? BackupInProgress { get; set; }

        public string? Name { get; set; }

        public string? CloudFolderId { get; set; }

        public long? BackupType { get; set; }

        public ICollection<SqlDatabase>? SqlDatabases { get; set; }

        public ICollection<Company>? Companies { get; set; }

        public ICollection<Directory>? Directories { get; set; }

        public ICollection<BackupsHistory>? BackupsHistories { get; set; }

        public ICollection<BackupResource>? BackupResources { get; set; }

        /// <summary>
        /// Join rows to stored connection strings; the other child entities point back here through
        /// ScheduleId or TaskId.
        /// </summary>
        public ICollection<DatabaseConnectionTask>? DatabaseConnectionTasks { get; set; }
    }
}
