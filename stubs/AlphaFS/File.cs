// Stand-in for AlphaFS (Alphaleonis.Win32.Filesystem.File): the members the product calls, handing
// on to System.IO.
using System.IO;

namespace Alphaleonis.Win32.Filesystem
{
    public static class File
    {
        public static bool Exists(string path) => System.IO.File.Exists(path);
        public static void Delete(string path) => System.IO.File.Delete(path);
        /// <summary>
        /// ignoreReadOnly is dropped here, while AlphaFS with true deletes a read-only file too.
        /// </summary>
        public static void Delete(string path, bool ignoreReadOnly) => System.IO.File.Delete(path);
        public static void Move(string sourcePath, string destinationPath) => System.IO.File.Move(sourcePath, destinationPath);
        public static FileAttributes GetAttributes(string path) => System.IO.File.GetAttributes(path);
        public static string ReadAllText(string path) => System.IO.File.ReadAllText(path);
        public static void WriteAllText(string path, string contents) => System.IO.File.WriteAllText(path, contents);
        public static FileStream Open(string path, FileMode mode, FileAccess access) => System.IO.File.Open(path, mode, access);
        public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share) => System.IO.File.Open(path, mode, access, share);
    }
}
