using System;

namespace ZalviRix.Core.Exceptions
{
    /// <summary>
    /// Excepcion lanzada cuando no puede conectarse a la BD
    /// o cuando se detecta un error de autenticacion / timeout / servicio caido.
    /// Transporta un codigo de error legible por maquina (ej. "DB_AUTH_FAILED") que el
    /// controlador puede mapear a un status HTTP apropiado (502, 408, 400...).
    /// </summary>
    public class ConnectionValidationException : Exception
    {
        /// <summary>
        /// Machine-readable code; never null, and it falls back to CONNECTION_FAILED.
        /// </summary>
        public string ErrorCode { get; }

        public ConnectionValidationException(string message, string errorCode = "CONNECTION_FAILED") : base(message)
        {
            // An explicit null also falls back to CONNECTION_FAILED, not only an omitted argument.
            ErrorCode = errorCode ?? "CONNECTION_FAILED";
        }

        /// <summary>
        /// This overload keeps the driver's exception as InnerException.
        /// </summary>
        public ConnectionValidationException(string message, string errorCode, Exception innerException) : base(message, innerException)
        {
            ErrorCode = errorCode ?? "CONNECTION_FAILED";
        }
    }
}
