using System;
using System.Collections.Generic;

namespace ZalviRix.Core.Exceptions
{
    /// <summary>
    /// Excepcion lanzada por ConnectionStringBuilder.Build cuando la validacion interna
    /// detecta errores. Transporta un diccionario de errores por campo para que el controlador
    /// pueda devolver un reasonCode semantico sin perder el detalle.
    /// </summary>
    public class ConnectionStringBuildException : Exception
    {
        /// <summary>
        /// Field name mapped to its messages; never null, because a null argument becomes an empty
        /// map.
        /// </summary>
        public IReadOnlyDictionary<string, string[]> Errors { get; }

        public ConnectionStringBuildException(string message, Dictionary<string, string[]> errors) : base(message)
        {
            // A null errors map becomes empty, so callers can enumerate it without a check.
            Errors = errors ?? new Dictionary<string, string[]>();
        }
    }
}
