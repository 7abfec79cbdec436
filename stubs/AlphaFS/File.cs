// Stand-in for AlphaFS (Alphaleonis.Win32.Filesystem.File): the members the product calls, handing
// on to System.IO.
using System.IO;

namespace Alphaleonis.Win32.Filesystem
{
    public static class File
    {
        public static bool Exists(string path) => System.IO.File.Exists(path);
        public static void Delete(string path) => System.IO.File.Delete(path);
        public static FileStream Open(string path, FileMode mode, FileAccess access) => System.IO.File.Open(path, mode, access);
        public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share) => System.IO.File.Open(path, mode, access, share);
    }
}
