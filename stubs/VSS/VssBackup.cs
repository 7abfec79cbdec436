// Stand-in for the Volume Shadow Copy service (Windows only): the members the backup processes call.
// Setup takes no snapshot and GetSnapshotPath returns the path it is given, so the backups read the
// original files.
using System;

namespace VSS
{
    public class VssBackup : IDisposable
    {
        public void Setup(string volumeName) { }

        public string GetSnapshotPath(string localPath) => localPath;

        public void Dispose() { }
    }

    public class Snapshot2 { }
}

namespace Alphaleonis.Win32.Vss
{
    /// <summary>Thrown by the VSS service while another snapshot set is being created.</summary>
    public class VssSnapshotSetInProgressException : Exception
    {
        public VssSnapshotSetInProgressException(string message) : base(message) { }
    }
}
