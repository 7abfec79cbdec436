using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.Models
{
    /// <summary>
    /// Representa la asociacion de un schedule con un shutdown-chain (o estado nulo).
    /// </summary>
    public partial class ScheduleShutdownOnComplete
    {
        /// <summary>
        /// One row per schedule registration; a null ChainId means "no shutdown on finish".
        /// </summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// Required: a registration always refers to a schedule.
        /// </summary>
        public long ScheduleId { get; set; }

        /// <summary>
        /// Referencia a ShutdownChain.Id. Nullable = sin apagado al terminar.
        /// </summary>
        public long? ChainId { get; set; }

        public Schedule Schedule { get; set; } = null!;

        public ShutdownChain? Chain { get; set; }
    }
}
