/*
 * Binds one schedule entry's JSON fields to properties by name; only ScheduleId and BackupType are
 * numeric, the others stay raw strings.
 */
namespace ZalviRix.Local.Api.Client
{
    using Newtonsoft.Json;

    /// <summary>
    /// Deserializes the /due payload as sent ("camelCase"), including the nullable <c>backupType</c>.
    /// </summary>
    public class DueSchedule
    {
        [JsonProperty("scheduleId")]
        public long ScheduleId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("configurations")]
        public string Configurations { get; set; }

        [JsonProperty("lastExecution")]
        public string LastExecution { get; set; }

        [JsonProperty("nextExecution")]
        public string NextExecution { get; set; }

        /// <summary>
        /// Kept as text and not parsed here, so callers must interpret the value themselves.
        /// </summary>
        [JsonProperty("enabled")]
        public string Enabled { get; set; }

        [JsonProperty("backupInProgress")]
        public string BackupInProgress { get; set; }

        /// <summary>
        /// Stays null when the field is absent or JSON null, whereas a missing ScheduleId becomes
        /// 0.
        /// </summary>
        [JsonProperty("backupType")]
        public long? BackupType { get; set; }
    }
}
