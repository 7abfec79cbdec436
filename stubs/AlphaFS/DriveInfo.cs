// Stand-in for AlphaFS (Alphaleonis.Win32.Filesystem.DriveInfo): the members the product calls,
// handing on to System.IO.
namespace Alphaleonis.Win32.Filesystem
{
    public class DriveInfo
    {
        private readonly System.IO.DriveInfo info;

        public DriveInfo(string driveName) { info = new System.IO.DriveInfo(driveName); }

        public bool IsReady => info.IsReady;
        public long AvailableFreeSpace => info.AvailableFreeSpace;
    }
}
