/*
 * Machine-wide settings with defaults: notifications off, empty recipient lists, zipped company
 * backups, and C: drive paths for company data and operations.
 */
namespace ZalviRix.Core.Models
{
    public partial class GeneralConfiguration
    {
        public bool EnableSendNotifications { get; set; } = false;
        /// <summary>
        /// Private, so only code inside this class can read or set it.
        /// </summary>
        private bool Encrypted { get; set; } = false;
        public string DatabaseVersion { get; set; } = string.Empty;
        public string AdminPAQPath { get; set; } =  "C:\\Compacw\\Empresas";
        public List<string> EmailNotificationList { get; set; } = new List<string>();
        public List<string> WhatsAppNotificationList { get; set; } = new List<string>();
        public string ComputerAlias { get; set; } = string.Empty;
        public string LogicalDriveForOperations { get; set; } = "C:\\";
        public string SincronizationId { get; set; } = string.Empty;
        public bool ZipCompanyBackups { get; set; } = true;
    }
}
