/*
 * Outgoing company record with its instance credentials and the id of the schedule it belongs to.
 */
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.DTOs
{
    public partial class Company
    {
        public long CompanyId { get; set; }

        public string? CompanyName { get; set; }

        public string? Created { get; set; }

        public string? Instance { get; set; }

        public string? UserDb { get; set; }

        public string? Password { get; set; }

        public string? Type { get; set; }

        public long ScheduleId { get; set; }

        /// <summary>
        /// Skipped by System.Text.Json, so a company never embeds its schedule, which itself lists
        /// companies.
        /// </summary>
        [JsonIgnore]
        public Schedule? Schedule { get; set; }
    }
}
