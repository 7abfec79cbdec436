/*
 * Stored backup target of any resource type; it holds whichever host, path and credential fields
 * its type needs and is tied to one schedule.
 */
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZalviRix.Core.Models
{
    public partial class BackupResource
    {
        [Key]
        public int Id { get; set; }
        public string? ResourceName { get; set; }
        /// <summary>
        /// The key is declared from both sides: this attribute names the navigation, and the one
        /// below names this property, so both must be kept consistent if either is renamed.
        /// </summary>
        [ForeignKey("ResourceType")]
        public int ResourceTypeId { get; set; }
        [ForeignKey(nameof(ResourceTypeId))]
        public ResourceType ResourceType { get; set; }
        public string? HostAddress { get; set; }
        public int? HostPort { get; set; }
        public string? DatabaseName { get; set; }
        public string? ResourcePath { get; set; }
        public string? AccessUsername { get; set; }
        public string? AccessDomain { get; set; }
        public string? AccessPassword { get; set; }
        public string? RelatedApplication { get; set; }
        public string? Notes { get; set; }
        public string? MetadataJson { get; set; }
        /// <summary>
        /// TaskId holds the schedule's key and is therefore a long, while the create DTO carries it
        /// as an int.
        /// </summary>
        [ForeignKey("Schedule")]
        public long TaskId { get; set; }
        [JsonIgnore]
        [ForeignKey(nameof(TaskId))] //se encargara de configurar la clave forarana en Schedule, recibe la referencia a la propiedad de navegacion
        public Schedule Schedule { get; set; }
    }
}
