/*
 * Declares plain data holders: BackupOption describes one backup entry mostly as strings,
 * BackupsHistory has only an empty constructor, and the internal BackupsList pairs a description
 * with a BackupType.
 */
using System;
using AlleTia.Enums;

namespace AlleTia.Schemas
{
    public class BackupOption
    {
        public string backup { get; set; }
        public string storageType { get; set; }
        public string dataType { get; set; }
        public string backupType { get; set; }
        public long TotalReg { get; set; }
        public string TotalDisk { get; set; }
        public string VersionSchema { get; set; }
    }
    public class BackupsHistory
    {
        public BackupsHistory()
        {
        }
    }

    

    class BackupsList
    {
        public string Description { get; set; }
        public BackupType Type { get; set; }
    }
}
