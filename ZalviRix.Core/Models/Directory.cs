/*
 * Stored directory to back up under a schedule; Active is a nullable number rather than a boolean.
 */
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZalviRix.Core.Models
{
    public partial class Directory
    {
        [Key]
        public long DirectoryId { get; set; }

        public string? DirectoryPath { get; set; }

        public long? Active { get; set; }

        public string? Created { get; set; }

        public string? DirectoryInfo { get; set; }

        public long ScheduleId { get; set; }

        /// <summary>
        /// Ignored in JSON, so serializing a directory never walks back into the schedule's
        /// collections.
        /// </summary>
        [JsonIgnore]
        [ForeignKey("ScheduleId")]
        public Schedule Schedule { get; set; }

    }
}
