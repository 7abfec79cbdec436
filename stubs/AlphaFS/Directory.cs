// Stand-in for AlphaFS (Alphaleonis.Win32.Filesystem.Directory): the members the product calls,
// handing on to System.IO.
using System.Collections.Generic;

namespace Alphaleonis.Win32.Filesystem
{
    public static class Directory
    {
        public static string[] GetFiles(string path) => System.IO.Directory.GetFiles(path);
        public static IEnumerable<string> EnumerateFiles(string path) => System.IO.Directory.EnumerateFiles(path);
        public static string[] GetDirectories(string path) => System.IO.Directory.GetDirectories(path);
    }
}
