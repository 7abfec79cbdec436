namespace ZalviRix.Core.Enumerations
{
    /// <summary>
    /// Tipo de notificación a usar.
    /// </summary>
    public enum NotificationType
    {
        Email,
        WhatsApp
    }
}
