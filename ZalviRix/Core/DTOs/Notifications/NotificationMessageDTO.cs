using ZalviRix.Core.Enumerations;
using System;

namespace ZalviRix.Core.DTOs.Notifications
{
    /// <summary>
    /// Transfer copy of NotificationMessage. Its fields must stay in step with it.
    /// </summary>
    public class NotificationMessageDTO
    {
        /// <summary>
        /// Puede ser un correo o un número de teléfono.
        /// </summary>
        public string Destiny { get; set; }

        /// <summary>
        /// Mensaje a enviar.
        /// </summary>
        public string Message { get; set; }

        public NotificationType NotificationType { get; set; }

        /// <summary>
        /// Id de la licencia de ZalviRix.
        /// </summary>
        public string LicenseId { get; set; }

        public DateTime FechaActivacion { get; set; }

        public DateTime FechaVencimiento { get; set; }

        public string Version { get; set; }

    }
}
