using ZalviRix.Core.Enumerations;
using System;

namespace ZalviRix.Core.Entities.Notifications
{
    /// <summary>
    /// Notification to send by e-mail or WhatsApp. NotificationType tells how to read Destiny.
    /// </summary>
    public class NotificationMessage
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

        /// <summary>
        /// Licence activation date, included in the message data.
        /// </summary>
        public DateTime FechaActivacion { get; set; }

        /// <summary>
        /// Licence expiry date, included alongside the activation date.
        /// </summary>
        public DateTime FechaVencimiento { get; set; }

        public string Version { get; set; }

    }
}
