using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.Models
{
    /// <summary>
    /// Aggregate Root: una cadena de apagado. Contiene la lista de schedules
    /// que conforman la cadena y las registraciones que la referencian.
    /// </summary>
    public partial class ShutdownChain
    {
        /// <summary>
        /// Aggregate root; members and registrations are changed through the chain.
        /// </summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Required and at most 200 characters, which validation and the schema enforce.
        /// </summary>
        [Required, MaxLength(200)]
        public string Name { get; set; } = null!;

        /// <summary>
        /// Starts as an empty list, so a new chain can take members without a null check.
        /// </summary>
        public ICollection<ShutdownChainMember> Members { get; set; } = new List<ShutdownChainMember>();

        public ICollection<ScheduleShutdownOnComplete> Registrations { get; set; } = new List<ScheduleShutdownOnComplete>();
    }
}
