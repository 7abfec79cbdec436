using ZalviRix.Core.Entities;
using System.Collections.Generic;

namespace ZalviRix.Core.Interfaces
{
    /// <summary>
    /// Guarda el resultado de un proceso realizado.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// ¿Hubieron errores durante el proceso?
        /// </summary>
        bool HadErrors { get; set; }

        /// <summary>
        /// Coleccion de errores.
        /// </summary>
        List<ErrorItem> ErrorsList { get; set; }

        /// <summary>
        /// ¿El proceso se completo?
        /// </summary>
        bool ProcessCompleted { get; set; }

        /// <summary>
        /// ¿Fue cancelado el proceso?
        /// </summary>
        bool CanceledByCancelationToken { get; set; }
    }
}
