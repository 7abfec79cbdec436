/*
 * Stored SQL Server database to back up, with instance login, date strings, numeric active and
 * existence markers, and a required schedule.
 */
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZalviRix.Core.Models
{
    public partial class SqlDatabase
    {
        [Key]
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
        /// ScheduleId is not nullable, so every row needs a schedule; the navigation is hidden from
        /// JSON output.
        /// </summary>
        [JsonIgnore]
        [ForeignKey("ScheduleId")]
        public Schedule Schedule { get; set; } = null!;

    }
}
