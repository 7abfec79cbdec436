/*
 * Outgoing SQL Server database entry: instance, database, login, date strings, active-backup and
 * existence markers, and the owning schedule id.
 */
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.DTOs
{
    public partial class SqlDatabase
    {
        public long SqldatabaseId { get; set; }

        public string? InstanceName { get; set; }

        public string? DatabaseName { get; set; }

        public string? UserInstance { get; set; }

        public string? PasswordInstance { get; set; }

        public string? Createdate { get; set; }

        public string? Lastupdate { get; set; }

        public long ActiveBackup { get; set; }

        public long Existsdb { get; set; }

        public long ScheduleId { get; set; }

        /// <summary>
        /// Hidden from JSON output; null! only silences nullable warnings, so the reference stays
        /// null unless something assigns it.
        /// </summary>
        [JsonIgnore]
        public Schedule Schedule { get; set; } = null!;
    }
}
