using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.Models
{
    /// <summary>
    /// Un schedule dentro de una cadena. Un schedule puede estar en varias cadenas.
    /// </summary>
    public partial class ShutdownChainMember
    {
        /// <summary>
        /// Surrogate key, so the same schedule can appear in several chains as separate rows.
        /// </summary>
        [Key]
        public long Id { get; set; }

        /// <summary>
        /// The pair (ChainId, ScheduleId) is not declared unique here, so duplicate rows are
        /// possible.
        /// </summary>
        public long ChainId { get; set; }

        public long ScheduleId { get; set; }

        public ShutdownChain Chain { get; set; } = null!;

        public Schedule Schedule { get; set; } = null!;
    }
}
