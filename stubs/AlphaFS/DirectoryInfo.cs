// Stand-in for AlphaFS (Alphaleonis.Win32.Filesystem.DirectoryInfo): the members the product calls,
// handing on to System.IO.
namespace Alphaleonis.Win32.Filesystem
{
    public class DirectoryInfo
    {
        private readonly System.IO.DirectoryInfo info;

        public DirectoryInfo(string path) { info = new System.IO.DirectoryInfo(path); }

        public string Name => info.Name;
        public string Extension => info.Extension;
        public System.Collections.Generic.IEnumerable<System.IO.DirectoryInfo> EnumerateDirectories() => info.EnumerateDirectories();
    }
}
