// Stand-in for AlphaFS (Alphaleonis.Win32.Filesystem.Path): the members the product calls, handing
// on to System.IO.
namespace Alphaleonis.Win32.Filesystem
{
    public static class Path
    {
        public static string Combine(params string[] paths) => System.IO.Path.Combine(paths);
        public static string GetDirectoryName(string path) => System.IO.Path.GetDirectoryName(path);
        public static string GetFileName(string path) => System.IO.Path.GetFileName(path);
        public static string GetPathRoot(string path) => System.IO.Path.GetPathRoot(path);
        public static string GetTempPath() => System.IO.Path.GetTempPath();
        public static char[] GetInvalidFileNameChars() => System.IO.Path.GetInvalidFileNameChars();
        public static char[] GetInvalidPathChars() => System.IO.Path.GetInvalidPathChars();
    }
}
