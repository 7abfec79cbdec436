namespace ZalviRix.Core.Enumerations
{
    /// <summary>
    /// Tipo de notificación a usar.
    /// </summary>
    public enum NotificationType
    {
        Email,
        WhatsApp,

        /// <summary>
        /// Information message sent over WhatsApp.
        /// </summary>
        B1SInfo = WhatsApp
    }
}
