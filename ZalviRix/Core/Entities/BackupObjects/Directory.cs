/*
 * Internal description of a directory to back up: its id, path and creation time, whether it is a
 * network path along with the credentials to reach it, and a differential flag.
 */
using System;
using System.Threading.Tasks;

namespace ZalviRix.Core.Entities.BackupObjects
{
    internal class Directory
    {
        public long DirectoryId { get; set; }

        public string DirectoryPath { get; set; }

        public DateTime created { get; set; }

        public bool IsNetworkPath { get; set; }

        public NetworkBackUpFolderCredentials NetworkBackUpFolderCredentials { get; set; }

        public bool Diferential { get; set; }

        public async Task StartBackup(AlleTia.ICloudProvider cloudService)
        {
            ;
        }
    }
}
