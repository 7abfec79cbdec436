/*
 * Request that saves a list of instance logins for one schedule, together with a SaveAsGlobal
 * flag; Newtonsoft maps camelCase JSON names onto the properties.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace ZalviRix.Core.DTOs
{
    public partial class SaveContpaqConnectionsRequest
    {
        [JsonProperty("scheduleId")]
        public long ScheduleId { get; set; }

        [JsonProperty("saveAsGlobal")]
        public bool SaveAsGlobal { get; set; }

        [JsonProperty("connections")]
        public List<ContpaqConnectionItem> Connections { get; set; }
    }

}
