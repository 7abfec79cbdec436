using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZalviRix.Core.Models
{
    public partial class Company
    {
        /// <summary>
        /// Key of an accounting-software company that is backed up under one schedule.
        /// </summary>
        [Key]
        public long CompanyId { get; set; }

        public string? CompanyName { get; set; }

        public string? Created { get; set; }

        public string? Instance { get; set; }

        public string? UserDb { get; set; }

        /// <summary>
        /// Kept as plain text in this model; anything that serializes a Company also emits this
        /// value.
        /// </summary>
        public string? Password { get; set; }

        public string? Type { get; set; }

        /// <summary>
        /// Non-nullable, so every company must belong to a schedule.
        /// </summary>
        public long ScheduleId { get; set; }

        /// <summary>
        /// Ignored by System.Text.Json so the Schedule to Companies to Schedule cycle is not
        /// serialized.
        /// </summary>
        [JsonIgnore]
        /// <summary>
        /// <para>Use el ForeignKey("ScheduleId") en la propiedad de navegacion cuando el nombre de esta propiedad de navegacion no sea el primaryKey de ella</para>
        /// <para>Es mal usado para cuando la PK y FK tienen el mismo nombre de atributo, pero en este caso esta bien porque tienen diferente nombre de atributo entre Schedule y Company</para>
        /// </summary>
        [ForeignKey("ScheduleId")]
        public Schedule Schedule { get; set; }
    }
}
