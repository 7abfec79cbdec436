/*
 * One instance login entry in a save request; Newtonsoft maps the camelCase JSON names instance,
 * userId and password onto these properties.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace ZalviRix.Core.DTOs
{
    public partial class ContpaqConnectionItem
    {
        [JsonProperty("instance")]
        public string Instance { get; set; }

        [JsonProperty("userId")]
        public string UserId { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    
        }
}
