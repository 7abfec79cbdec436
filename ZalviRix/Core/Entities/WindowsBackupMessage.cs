/*
 * Source and destination for a Windows backup, with a network-folder flag and the credentials to
 * use.
 */
namespace ZalviRix.Core.Entities
{
    public class WindowsBackupMessage
    {
        public string Source { get; set; }

        public string Destiny { get; set; }

        /// <summary>
        /// Credenciales a usar
        /// </summary>
        public NetworkBackUpFolderCredentials Credential { get; set; }

        public bool IsNetworkFolder { get; set; }


    }
}
