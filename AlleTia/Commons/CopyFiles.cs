using System.IO;

namespace AlleTia.Commons
{
    /// <summary>
    /// Plain copies into a backup folder; existing files are overwritten.
    /// </summary>
    public static class CopyFiles
    {
        /// <summary>
        /// Copies the content of a folder, with its subfolders, into the destination folder.
        /// </summary>
        public static void Copy(string sourceFolder, string destinationFolder) => Alphaleonis.Win32.Filesystem.Directory.Copy(sourceFolder, destinationFolder, true);

        /// <summary>
        /// Copies one file into the destination folder, keeping its name.
        /// </summary>
        public static void CopyFile(string sourceFile, string destinationFolder)
        {
            Directory.CreateDirectory(destinationFolder);
            File.Copy(sourceFile, Path.Combine(destinationFolder, Path.GetFileName(sourceFile)), true);
        }
    }
}
