// Stand-in for AlphaFS (Alphaleonis.Win32.Filesystem.Directory): the members the product calls,
// handing on to System.IO.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Alphaleonis.Win32.Filesystem
{
    /// <summary>What an enumeration returns; only Recursive changes the System.IO call.</summary>
    [System.Flags]
    public enum DirectoryEnumerationOptions { Folders = 1, Files = 2, FilesAndFolders = 3, Recursive = 4 }

    public static class Directory
    {
        private static SearchOption Depth(DirectoryEnumerationOptions options) => (options & DirectoryEnumerationOptions.Recursive) != 0 ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

        public static string[] GetFiles(string path) => System.IO.Directory.GetFiles(path);
        public static string[] GetFiles(string path, string searchPattern, SearchOption searchOption) => System.IO.Directory.GetFiles(path, searchPattern, searchOption);
        public static IEnumerable<string> EnumerateFiles(string path) => System.IO.Directory.EnumerateFiles(path);
        public static IEnumerable<string> EnumerateFiles(string path, string searchPattern, SearchOption searchOption) => System.IO.Directory.EnumerateFiles(path, searchPattern, searchOption);
        public static IEnumerable<string> EnumerateFiles(string path, DirectoryEnumerationOptions options) => System.IO.Directory.EnumerateFiles(path, "*", Depth(options));
        public static IEnumerable<string> EnumerateDirectories(string path, DirectoryEnumerationOptions options) => System.IO.Directory.EnumerateDirectories(path, "*", Depth(options));
        /// <summary>
        /// Every entry is counted here, whatever the Folders and Files flags say, while AlphaFS
        /// counts only the kinds of object the options select.
        /// </summary>
        public static long CountFileSystemObjects(string path, DirectoryEnumerationOptions options) => System.IO.Directory.EnumerateFileSystemEntries(path, "*", Depth(options)).LongCount();
        public static string[] GetDirectories(string path) => System.IO.Directory.GetDirectories(path);
        public static bool Exists(string path) => System.IO.Directory.Exists(path);
        public static System.IO.DirectoryInfo CreateDirectory(string path) => System.IO.Directory.CreateDirectory(path);
        public static System.IO.DirectoryInfo GetParent(string path) => System.IO.Directory.GetParent(path);
        public static void Delete(string path) => System.IO.Directory.Delete(path);
        public static void Delete(string path, bool recursive) => System.IO.Directory.Delete(path, recursive);
        /// <summary>
        /// ignoreReadOnly is dropped here; in AlphaFS, true overrides read-only attributes so such
        /// entries can be deleted.
        /// </summary>
        public static void Delete(string path, bool recursive, bool ignoreReadOnly) => System.IO.Directory.Delete(path, recursive);

        /// <summary>Copies the folder with its content; overwrite replaces files already there.</summary>
        public static void Copy(string sourcePath, string destinationPath, bool overwrite)
        {
            System.IO.Directory.CreateDirectory(destinationPath);
            foreach (var file in System.IO.Directory.GetFiles(sourcePath))
                System.IO.File.Copy(file, System.IO.Path.Combine(destinationPath, System.IO.Path.GetFileName(file)), overwrite);
            foreach (var folder in System.IO.Directory.GetDirectories(sourcePath))
                Copy(folder, System.IO.Path.Combine(destinationPath, System.IO.Path.GetFileName(folder)), overwrite);
        }
    }
}
