/*
 * User name and password for reaching a network backup folder.
 */
namespace ZalviRix.Core.Entities
{
    public class NetworkBackUpFolderCredentials
    {
        public string User { get; set; }

        public string Password { get; set; }

    }
}
