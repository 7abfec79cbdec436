using System;
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.Entities
{
    /// <summary>
    /// Objeto que guarda los errores de cada uno de los respaldos realizados.
    /// </summary>
    [Serializable]
    public class BackupLog
    {
        /// <summary>
        /// Primary key for the table that stores backup error logs.
        /// </summary>
        [Key]
        public int BackupHistoryId { get; set; }

        [Display(Name = "Id de Sincronización")]
        public Guid SincronizationId { get; set; }

        /// <summary>
        /// Errors are stored as one string, so the caller decides how they are encoded.
        /// </summary>
        public string ErrorList { get; set; }

        public bool HaveErrors { get; set; }
    }
}
