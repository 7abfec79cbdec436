// Stand-in for AlphaFS (Alphaleonis.Win32.Filesystem.Path): the members the product calls, handing
// on to System.IO.
namespace Alphaleonis.Win32.Filesystem
{
    public static class Path
    {
        public static string Combine(string path1, string path2) => System.IO.Path.Combine(path1, path2);
    }
}
