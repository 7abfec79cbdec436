/*
 * Data shapes for reporting a process outcome: a result carries completion, cancellation and error
 * flags plus a list of error entries, each with text, exception detail, timestamp and level.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZalviRix.Core.Models;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZalviRix.Core.DTOs
{
    public partial class ErrorItem
    {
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
    public partial class IResult
    {
        /// <summary>
        /// Only this member has an explicit JSON name; the rest keep their C# names unless
        /// serializer settings rename them.
        /// </summary>
        [JsonProperty("hadErrors")]
        public bool HadErrors { get; set; } = false;
        /// <summary>
        /// There is no initializer here, so the list stays null until it is assigned; set it before
        /// adding errors.
        /// </summary>
        public List<ErrorItem> ErrorsList { get; set; }
        public bool ProcessCompleted { get; set; } = false;
        public bool CanceledByCancelationToken { get; set; } = false;
    }
}
