/*
 * Outgoing directory record for a schedule: path, active flag, creation text and extra info.
 */
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.DTOs
{
    public partial class Directory
    {
        public long DirectoryId { get; set; }

        public string? DirectoryPath { get; set; }

        public long? Active { get; set; }

        public string? Created { get; set; }

        public string? DirectoryInfo { get; set; }

        public long ScheduleId { get; set; }

        /// <summary>
        /// Not serialized, so the output carries only ScheduleId and cannot loop back through the
        /// schedule.
        /// </summary>
        [JsonIgnore]
        public Schedule Schedule { get; set; }

    }
}
