using Newtonsoft.Json;
using System;

namespace ZalviRix.Core.Models
{
    /// <summary>
    /// One error or log entry, serialized with Newtonsoft.Json in camelCase names.
    /// </summary>
    public class ErrorItem
    {
        /// <summary>
        /// The level defaults to 4, which is Warning on the scale below.
        /// </summary>
        public ErrorItem(string description, string exception, int errorLeve = 4)
        {
            Description = description;
            Exception = exception;
            // Local time of creation, not UTC; entries from machines in other time zones do not
            // line up.
            ErrorDateTime = DateTime.Now;
            ErrorLevel = errorLeve;
        }

        /// <summary>
        /// The JSON names are set explicitly, so renaming a property does not change the wire
        /// format.
        /// </summary>
        [JsonProperty("description")]
        public string? Description { get; set; }
        [JsonProperty("exception")]
        public string? Exception { get; set; }
        [JsonProperty("errorDateTime")]
        public DateTime? ErrorDateTime { get; set; }
        /// <summary>
        /// <list type="table">
        /// <item>
        /// <term>Log</term>
        /// <description>1</description>
        /// </item>
        /// <item>
        /// <term>Debug</term>
        /// <description>2</description>
        /// </item>
        /// <item>
        /// <term>Info</term>
        /// <description>3</description>
        /// </item>
        /// <item>
        /// <term>Warning</term>
        /// <description>4</description>
        /// </item>
        /// <item>
        /// <term>Error</term>
        /// <description>5</description>
        /// </item>
        /// <item>
        /// <term>Critical</term>
        /// <description>6</description>
        /// </item>
        /// </list>
        /// </summary>
        [JsonProperty("errorLevel")]
        public int? ErrorLevel { get; set; }
    }
}
