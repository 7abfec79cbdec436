/*
 * Builds and extends zip archives with the Ionic.Zip library, and unpacks them. It backs up a
 * single file, appends files to an archive, compresses whole folder trees, and extracts archives.
 * Folder zipping either adds the directory in one call or walks the tree with Process, which
 * registers each file as a lazily opened entry, so that Save opens and closes files one at a time.
 * Instance progress handlers use the stored cancellation token to cancel a running add or save.
 * They also send throttled progress through ZippingFileProgress, using the static entry counters
 * that every instance and static method shares.
 */
using Alphaleonis.Win32.Filesystem;
using ZalviRix.Core.NetFramework.EventArg;
using ZalviRix.Core.NetFramework.Utils;
using Ionic.Zip;
using Ionic.Zlib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Text;
using CompressionLevel = Ionic.Zlib.CompressionLevel;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = System.IO.Path;

namespace AlleTia.Commons
{
    public class Zip
    {
        private delegate FileStream ReadFile(string file);

        /// <summary>
        /// Set by ZipFolder and ZipFolderRecursive before any archive work, then read by the
        /// instance progress handlers, which set e.Cancel when it is signalled.
        /// </summary>
        private CancellationToken _cancellationToken;

        /// <summary>
        /// True only while ZipFolder is running, and reset on both its success and failure paths.
        /// </summary>
        private bool _isZipping;

        /// <summary>
        /// Time of the last byte-level progress report, used to limit those reports to about one
        /// per second.
        /// </summary>
        private DateTime lastUpdateSent = DateTime.Now;

        private long dirZippedProgressSize;

        private long currentDirLengthSize;

        /// <summary>
        /// Last rounded byte percentage seen by ZipFile_SaveProgressNoStatic; a new report is sent
        /// only when the percentage climbs above this value.
        /// </summary>
        private decimal progressPercent;

        /// <summary>
        /// Static, so these counters are shared by every Zip instance; two saves running at once
        /// overwrite each other's counts.
        /// </summary>
        private static int entriesProcessed;

        private static int totalEntries;

        public event EventHandler<ZipFileEventArgs> ZippingFileProgress;

        public bool IsZipping
        {
            get
            {
                return _isZipping;
            }
            set
            {
                _isZipping = value;
            }
        }

        /// <summary>
        /// Writes the file into a sibling archive named after the file without its extension, plus
        /// StringTable.GetDecodedText3(), and returns that archive's path. A null argument or a
        /// missing file throws before any work starts. Other failures remove the partial archive
        /// and surface as InvalidOperationException, with the original exception kept as the inner
        /// one.
        /// </summary>
        public static string ZipBackupFile(System.IO.FileInfo fileToZip)
        {
            if (fileToZip == null)
            {
                throw new ArgumentNullException(StringTable.GetDecodedText0(), StringTable.GetDecodedText1());
            }
            if (string.IsNullOrWhiteSpace(fileToZip.FullName) || !File.Exists(fileToZip.FullName))
            {
                throw new FileNotFoundException(StringTable.GetDecodedText2() + fileToZip.FullName, fileToZip.FullName);
            }
            string zipFilePath = Path.Combine(fileToZip.DirectoryName ?? string.Empty, Path.GetFileNameWithoutExtension(fileToZip.Name) + StringTable.GetDecodedText3());
            // If the input already has the archive's name and location, zipping would read and
            // write the same file, so its path is returned as it is.
            if (string.Equals(fileToZip.FullName, zipFilePath, StringComparison.OrdinalIgnoreCase))
            {
                return zipFilePath;
            }
            try
            {
                // The source stream has to stay open until Save finishes, because AddEntry with a
                // stream reads the data only when the archive is written. That is why this using
                // encloses the ZipFile one.
                using (FileStream stream = File.Open(fileToZip.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (ZipFile zipFile = new ZipFile(zipFilePath))
                    {
                        zipFile.AlternateEncoding = Encoding.UTF8;
                        zipFile.AlternateEncodingUsage = ZipOption.AsNecessary;
                        zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
                        zipFile.CompressionLevel = CompressionLevel.Default;
                        // A value of -1 turns off parallel deflate, so the single entry is
                        // compressed on one thread.
                        zipFile.ParallelDeflateThreshold = -1L;
                        zipFile.AddProgress += ZipFileArchive_AddProgress;
                        zipFile.SaveProgress += ZipFileArchive_SaveProgress;
                        zipFile.AddEntry(fileToZip.Name, stream);
                        zipFile.Save(zipFilePath);
                    }
                }

                // A save that returns without producing the file is treated as a failure. The
                // InvalidOperationException thrown here is caught below, which deletes the partial
                // file and rethrows it unchanged.
                if (!File.Exists(zipFilePath))
                {
                    throw new InvalidOperationException(StringTable.GetDecodedText4() + zipFilePath);
                }

                return zipFilePath;
            }
            catch (UnauthorizedAccessException ex)
            {
                TryDeletePartialZip(zipFilePath);
                throw new InvalidOperationException(StringTable.GetDecodedText5() + fileToZip.FullName + StringTable.GetDecodedText6() + ex.Message, ex);
            }
            catch (IOException ex)
            {
                TryDeletePartialZip(zipFilePath);
                throw new InvalidOperationException(StringTable.GetDecodedText7() + fileToZip.FullName + StringTable.GetDecodedText6() + ex.Message, ex);
            }
            catch (InvalidOperationException)
            {
                TryDeletePartialZip(zipFilePath);
                throw;
            }
            catch (Exception ex)
            {
                TryDeletePartialZip(zipFilePath);
                throw new InvalidOperationException(StringTable.GetDecodedText8() + fileToZip.FullName + StringTable.GetDecodedText6() + ex.Message, ex);
            }
        }

        /// <summary>
        /// Best-effort cleanup that swallows every exception, so a failed delete never hides the
        /// error that triggered it.
        /// </summary>
        private static void TryDeletePartialZip(string zipFilePath)
        {
            try
            {
                if (!string.IsNullOrEmpty(zipFilePath) && File.Exists(zipFilePath))
                {
                    File.Delete(zipFilePath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends each listed file through ZipUpdate, using StringTable.GetDecodedText9() as the
        /// internal path. Paths that do not exist are skipped silently. Each file reopens and
        /// rewrites the whole archive, so the cost grows with the archive's size.
        /// </summary>
        public static void ZipMultipleLargeFiles(string zipFilename, List<string> filesList)
        {
            foreach (string file in filesList)
            {
                if (System.IO.File.Exists(file))
                {
                    ZipUpdate(zipFilename, file, StringTable.GetDecodedText9());
                }
            }
        }

        /// <summary>
        ///     This method is the one used to zip the directory including subfolders and files.
        /// </summary>
        /// <param name="folderName">   </param>
        /// <param name="zipFileResult"></param>
        /// <param name="internalZipPath"></param>
        /// <param name="extensionsExcluded">List of string with the extensions with format .txt|.xml|.png|.jpg</param>
        public void ZipFolderRecursive(string folderName, string zipFileResult, string internalZipPath, CancellationToken cancellationToken, List<string> extensionsExcluded = null)
        {
            // Stored for the progress handlers, which are the only places this method checks for
            // cancellation.
            _cancellationToken = cancellationToken;
            // Reads the archive if it already exists, so entries are added to it; otherwise it
            // starts an empty one. Save then writes the combined result to zipFileResult.
            using (ZipFile zipFileArchive = !Alphaleonis.Win32.Filesystem.File.Exists(zipFileResult) ? new ZipFile()
                                                                                                     : ZipFile.Read(zipFileResult))
            {
                zipFileArchive.AlternateEncoding = Encoding.UTF8;
                zipFileArchive.AlternateEncodingUsage = ZipOption.AsNecessary;
                zipFileArchive.CompressionLevel = CompressionLevel.Default;
                zipFileArchive.UseZip64WhenSaving = Zip64Option.AsNecessary;
                // A threshold of 0 makes every entry use parallel deflate, whatever its size.
                zipFileArchive.ParallelDeflateThreshold = 0;
                zipFileArchive.AddProgress += ZipFile_AddProgressNoStatic;
                zipFileArchive.SaveProgress += ZipFile_SaveProgressNoStatic;
                // Only registers entries here; no file is opened until Save runs the open and
                // close delegates that Process attached.
                Process(zipFileArchive, folderName, internalZipPath, extensionsExcluded);
                // Seeds the shared total before saving. The save handler then overwrites it with
                // e.EntriesTotal after each entry is written.
                totalEntries = zipFileArchive.EntryFileNames.Count;
                zipFileArchive.Save(zipFileResult);
                zipFileArchive.Dispose();
            }
        }

        private void ZipFileArchive_SendStatus(ZipFileEventArgs zipFileEventArgs)
        {
        }

        /// <summary>
        /// Raises ZippingFileProgress with zero byte counts and only the archive's file name, as a
        /// status message for the whole archive.
        /// </summary>
        private void ZipFileArchive_SaveProgress1(object sender, SaveProgressEventArgs e)
        {
            try
            {
                EventHandler<ZipFileEventArgs> eventHandler = ZippingFileProgress;
                if (eventHandler != null)
                {
                    eventHandler(this, new ZipFileEventArgs
                    {
                        BytesTransferred = 0L,
                        TotalBytesToTransfer = 0L,
                        FileName = new System.IO.FileInfo(e.ArchiveName).Name,
                        Message = StringTable.GetDecodedText10()
                    });
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Opens the path given by StringTable.GetDecodedText9() read-only, with the default
        /// sharing mode.
        /// </summary>
        private static FileStream ReadFileToFileStream()
        {
            return File.Open(StringTable.GetDecodedText9(), FileMode.Open, FileAccess.Read);
        }

        /// <summary>
        /// Walks one folder level, adds its non-excluded files under internalZipPath, then recurses
        /// into each subfolder with a longer internal path. It returns the same archive it was
        /// given. For example, if internalZipPath is P, a file a.txt in a subfolder logs gets the
        /// entry name P + "logs" + StringTable.GetDecodedText12() + "a.txt".
        /// </summary>
        private static ZipFile Process(ZipFile zipFileArchive, string folderName, string internalZipPath, List<string> extensionsExcluded = null)
        {
            IEnumerable<string> files = Directory.EnumerateFiles(folderName);

            if (extensionsExcluded == null)
            {
                extensionsExcluded = new List<string>();
            }

            // Normalizes the excluded extensions by replacing one StringTable text with another.
            // The same conversion runs again on the list at every recursion level.
            extensionsExcluded = extensionsExcluded.ConvertAll(x => x.Replace(StringTable.GetDecodedText28(), StringTable.GetDecodedText9()));

            foreach (string @file in files)
            {
                bool valueToSkip = false;
                foreach (string extension in extensionsExcluded)
                {
                    // Plain suffix test on the full path, so an exclusion matches any path ending
                    // with that text, not only a true extension.
                    if (file.EndsWith(extension))
                    {
                        valueToSkip = true;
                    }
                }
                if (!valueToSkip && Alphaleonis.Win32.Filesystem.File.Exists(file))
                {
                    try
                    {
                        // The open and close delegates make Save open each file just before
                        // writing its entry and close it right after. Only one source file is held
                        // open at a time, even for large trees.
                        zipFileArchive.AddEntry(internalZipPath + new FileInfo(file).Name, name => OpenFileWithExceptionHandling(file), delegate(string name, Stream stream)
                        {
                            CloseFileWithExceptionHandling(name, stream);
                        });
                    }
                    catch (Exception ex)
                    {
                        // An entry that cannot be added, for example because the name is already
                        // in the archive, is logged, and the walk continues with the next file.
                        Logger.WriteExceptionInLog(ex, StringTable.GetDecodedText11() + file);
                    }
                }
            }

            foreach (string folder in Directory.GetDirectories(folderName))
            {
                Process(zipFileArchive, folder, internalZipPath + new DirectoryInfo(folder).Name + StringTable.GetDecodedText12(), extensionsExcluded);
                Console.WriteLine(folder + StringTable.GetDecodedText13());
            }

            return zipFileArchive;
        }

        /// <summary>
        /// Adds a folder's files to zipFileResult one file at a time and opens and saves the
        /// archive for each file. Subfolders are then handed to ZipFolderRecursive with the same
        /// token and exclusions. Cancellation is checked before each top-level file, and a
        /// signalled token returns at once, without touching subfolders.
        /// </summary>
        public void ZipRecursiveFolder(string folderName, string zipFileResult, string internalZipPath, CancellationToken cancellationToken, List<string> extensionsExcluded = null)
        {
            IEnumerable<string> files = Directory.EnumerateFiles(folderName);
            if (extensionsExcluded == null)
            {
                extensionsExcluded = new List<string>();
            }

            extensionsExcluded = extensionsExcluded.ConvertAll(x => x.Replace(StringTable.GetDecodedText28(), StringTable.GetDecodedText9()));

            foreach (string @file in files)
            {
                if (cancellationToken.IsCancellationRequested) return;
                bool valueToSkip = false;
                foreach (string extension in extensionsExcluded)
                {
                    if (file.EndsWith(extension))
                    {
                        valueToSkip = true;
                    }
                }
                if (!valueToSkip)
                {
                    // Paths that begin with StringTable.GetDecodedText14() go through ZipUpdate,
                    // which streams the file into an entry. Other paths are added with AddFile.
                    if (file.StartsWith(StringTable.GetDecodedText14()))
                    {
                        ZipUpdate(zipFileResult, file, internalZipPath);
                    }
                    else
                    {
                        if (Alphaleonis.Win32.Filesystem.File.Exists(zipFileResult))
                        {
                            using (ZipFile zip = ZipFile.Read(zipFileResult))
                            {
                                zip.AlternateEncoding = Encoding.UTF8;
                                zip.AlternateEncodingUsage = ZipOption.AsNecessary;
                                zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                                zip.AddProgress += ZipFileArchive_AddProgress;
                                zip.SaveProgress += ZipFileArchive_SaveProgress;
                                // AddFile places the file inside the archive folder named by
                                // internalZipPath, and Save() with no argument rewrites the
                                // archive that was read.
                                zip.AddFile(file, internalZipPath);
                                zip.Save();
                            }

                            continue;
                        }

                        // Reached only for the first file, when no archive exists yet; this
                        // creates it at zipFileResult.
                        using (ZipFile zipFileArchive = new ZipFile())
                        {
                            zipFileArchive.AlternateEncoding = Encoding.UTF8;
                            zipFileArchive.AlternateEncodingUsage = ZipOption.AsNecessary;
                            zipFileArchive.UseZip64WhenSaving = Zip64Option.AsNecessary;
                            zipFileArchive.AddProgress += ZipFileArchive_AddProgress;
                            zipFileArchive.SaveProgress += ZipFileArchive_SaveProgress;
                            zipFileArchive.AddFile(file, internalZipPath);
                            zipFileArchive.Save(zipFileResult);
                        }
                        continue;
                    }
                }
            }

            foreach (string folder in Directory.GetDirectories(folderName))   //adding files of subfolder (and do this recursively)
            {
                ZipFolderRecursive(folder, zipFileResult, internalZipPath + new DirectoryInfo(folder).Name + StringTable.GetDecodedText12(), cancellationToken, extensionsExcluded);
            }

            Console.WriteLine(folderName + StringTable.GetDecodedText13());
        }

        /// <summary>
        /// Zips a folder and returns zipFileNameResult. A plain folder path with no exclusions is
        /// added in one AddDirectory call. A path starting with StringTable.GetDecodedText14(), or
        /// any exclusion list, goes through ZipFolderRecursive with StringTable.GetDecodedText9()
        /// as the internal path. IsZipping is true for the whole call, and errors are logged and
        /// rethrown.
        /// </summary>
        public string ZipFolder(string folderName, string zipFileNameResult, CancellationToken cancellationToken, List<string> extensionsExcluded = null)
        {
            IsZipping = true;
            FileInfo backupFileInfo = new FileInfo(zipFileNameResult);
            _cancellationToken = cancellationToken;
            ZipFileArchive_SendStatus(new ZipFileEventArgs
            {
                TotalBytesToTransfer = 0L,
                BytesTransferred = 0L,
                FileName = backupFileInfo.DirectoryName,
                Message = StringTable.GetDecodedText15()
            });

            try
            {
                if (!folderName.StartsWith(StringTable.GetDecodedText14()) && extensionsExcluded == null)
                {
                    // Records the total size of the folder tree and resets the zipped-bytes
                    // counter before this save.
                    currentDirLengthSize = GetDirectorySize(folderName);
                    dirZippedProgressSize = 0L;
                    using (ZipFile zip = new ZipFile())
                    {
                        DateTime initialTime = DateTime.Now;

                        zip.AlternateEncoding = Encoding.UTF8;
                        zip.AlternateEncodingUsage = ZipOption.AsNecessary;
                        zip.CompressionLevel = CompressionLevel.Default;
                        // Parallel deflate is used only for entries of at least 52428800 bytes (50
                        // MiB); smaller entries are compressed on one thread.
                        zip.ParallelDeflateThreshold = 52428800L;
                        // The archive folder is the part of folderName after the last
                        // StringTable.GetDecodedText16(). If that text is absent, LastIndexOf
                        // returns -1, the Substring start becomes 0, and the whole folderName is
                        // used.
                        zip.AddDirectory(folderName, folderName.Substring(folderName.LastIndexOf(StringTable.GetDecodedText16()) + 1));
                        zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                        zip.AddProgress += ZipFile_AddProgressNoStatic;
                        zip.SaveProgress += ZipFile_SaveProgressNoStatic;
                        // Places the library's temporary save file in the destination folder
                        // rather than the system temp folder.
                        zip.TempFileFolder = backupFileInfo.DirectoryName;
                        Logger.WriteInApplicactionLog(StringTable.GetDecodedText17() + folderName);

                        zip.Save(zipFileNameResult);

                        DateTime finishTime = DateTime.Now;
                        Console.WriteLine(string.Format(StringTable.GetDecodedText18(), initialTime.ToString(), finishTime));
                    }
                }
                else
                {
                    Logger.WriteInApplicactionLog(StringTable.GetDecodedText19() + folderName);
                    ZipFolderRecursive(folderName, zipFileNameResult, StringTable.GetDecodedText9(), cancellationToken, extensionsExcluded);
                }

                IsZipping = false;
                return zipFileNameResult;
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, StringTable.GetDecodedText19() + folderName);
                IsZipping = false;
                throw ex;
            }
        }

        /// <summary>
        /// Adds up the lengths of every file that matches the StringTable.GetDecodedText20()
        /// pattern, across all subfolders.
        /// </summary>
        private static long GetDirectorySize(string folderPath)
        {
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(folderPath);
            return di.EnumerateFiles(StringTable.GetDecodedText20(), SearchOption.AllDirectories).Sum(fi => fi.Length);
        }

        /// <summary>
        /// Turns library save events into ZippingFileProgress reports. After each entry is written,
        /// the shared counters are updated, and a report is sent only when the last entry is done.
        /// For example, 10 of 10 entries gives 100.00. Byte-read events are limited to one report
        /// per second, and cancellation is checked on every one of them. All exceptions are
        /// swallowed, so a reporting error never aborts the save.
        /// </summary>
        protected virtual void ZipFile_SaveProgressNoStatic(object sender, SaveProgressEventArgs e)
        {
            try
            {
                if (e.EventType == ZipProgressEventType.Saving_AfterWriteEntry)
                {
                    // A zero count marks the start of a save, so the one-second throttle starts
                    // counting from now.
                    if (Zip.entriesProcessed == 0)
                    {
                        lastUpdateSent = DateTime.Now;
                    }
                    int entriesSaved = e.EntriesSaved;
                    Zip.totalEntries = e.EntriesTotal;
                    if (entriesSaved > 0 || Zip.totalEntries > 0)
                    {
                        Zip.entriesProcessed = entriesSaved;
                    }
                    if (Zip.totalEntries == entriesSaved)
                    {
                        // The formatted entry summary goes in the fileName argument and
                        // StringTable.GetDecodedText9() in message, matching
                        // OnProgressUploadFile's parameter order.
                        OnProgressUploadFile(e.BytesTransferred, e.TotalBytesToTransfer, string.Format(StringTable.GetDecodedText21(), Zip.entriesProcessed, Zip.totalEntries, Math.Round((decimal)Zip.entriesProcessed / (decimal)Zip.totalEntries * 100m, 2)), StringTable.GetDecodedText9(), 0m);
                    }
                }

                if (e.EventType == ZipProgressEventType.Saving_EntryBytesRead)
                {
                    if (lastUpdateSent.AddSeconds(1.0) < DateTime.Now)
                    {
                        // Percentage of the current entry rounded to whole numbers. For example,
                        // 300 of 1000 bytes gives 30. A zero total throws a DivideByZeroException,
                        // which the empty catch below absorbs.
                        decimal roundedPercent = Math.Round((decimal)e.BytesTransferred / (decimal)e.TotalBytesToTransfer * 100m, 0);
                        if (roundedPercent > progressPercent)
                        {
                            Console.WriteLine((int)((decimal)e.BytesTransferred / (decimal)e.TotalBytesToTransfer * 100m) + string.Format(StringTable.GetDecodedText22(), e.BytesTransferred / 1048576, e.TotalBytesToTransfer / 1048576, e.CurrentEntry.FileName, e.EventType));
                            OnProgressUploadFile(e.BytesTransferred, e.TotalBytesToTransfer, string.Format(StringTable.GetDecodedText21(), Zip.entriesProcessed, Zip.totalEntries, Math.Round((decimal)Zip.entriesProcessed / (decimal)Zip.totalEntries * 100m, 2)) + e.CurrentEntry.FileName, StringTable.GetDecodedText9());
                        }
                        // Updated even when no report was sent, so the value can fall when a new
                        // entry starts, and reports resume as that entry's percentage rises.
                        progressPercent = roundedPercent;
                        lastUpdateSent = DateTime.Now;
                    }

                    if (_cancellationToken.IsCancellationRequested)
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Raises ZippingFileProgress with the given values; nothing happens if no handler is
        /// attached.
        /// </summary>
        protected virtual void OnProgressUploadFile(long progress, long fileLength, string fileName, string message, decimal globalProgress = 0m)
        {
            if (ZippingFileProgress != null)
            {
                ZippingFileProgress(this, new ZipFileEventArgs
                {
                    Message = message,
                    BytesTransferred = progress,
                    TotalBytesToTransfer = fileLength,
                    FileName = fileName
                });
            }
        }

        /// <summary>
        /// Used as the open delegate for lazily added entries. It opens the file read-only and lets
        /// other readers share it.
        /// </summary>
        private static Stream OpenFileWithExceptionHandling(string file)
        {
            try
            {
                return File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.GetDecodedText23() + file + StringTable.GetDecodedText24() + ex.Message);
                // A file that cannot be opened fails the save with its own error.
                throw;
            }
        }

        /// <summary>
        /// Close delegate for lazily added entries. Errors are only written to the console, so a
        /// failed close does not stop the save.
        /// </summary>
        private static void CloseFileWithExceptionHandling(string name, Stream stream)
        {
            try
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.GetDecodedText25() + name + StringTable.GetDecodedText24() + ex.Message);
            }
        }

        /// <summary>
        /// The zero guard avoids a division by zero before printing the integer ratio of total to
        /// transferred bytes. Cancellation is therefore checked only on events that already report
        /// some bytes.
        /// </summary>
        private void ZipFile_AddProgressNoStatic(object sender, AddProgressEventArgs e)
        {
            try
            {
                if (e.BytesTransferred <= 0L)
                {
                    return;
                }

                Console.WriteLine(e.TotalBytesToTransfer / e.BytesTransferred);

                if (_cancellationToken.IsCancellationRequested)
                {
                    e.Cancel = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Prints the save percentage and the megabyte counts, but only while the clock's current
        /// second is a multiple of 5. For example, 250 MiB of 1000 MiB prints 25. Several lines can
        /// appear within one such second, and none appear if no event falls inside one.
        /// </summary>
        private static void ZipFileArchive_SaveProgress(object sender, SaveProgressEventArgs e)
        {
            try
            {
                if (e.BytesTransferred == 0 || e.TotalBytesToTransfer <= 0 || DateTime.Now.Second % 5 != 0)
                {
                    return;
                }
                // Dividing by 1048576 turns bytes into whole mebibytes, discarding the remainder.
                Console.WriteLine((int)((decimal)e.BytesTransferred / (decimal)e.TotalBytesToTransfer * 100m) + string.Format(StringTable.GetDecodedText26(), e.BytesTransferred / 1048576, e.TotalBytesToTransfer / 1048576));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Console-only counterpart of ZipFile_AddProgressNoStatic, used by the static methods; it
        /// has no cancellation check.
        /// </summary>
        private static void ZipFileArchive_AddProgress(object sender, AddProgressEventArgs e)
        {
            try
            {
                if (e.BytesTransferred <= 0L)
                {
                    return;
                }

                Console.WriteLine(e.TotalBytesToTransfer / e.BytesTransferred);
            }
            catch
            {
            }
        }

        /// <summary>Use this to append / add new files in a existing zip file</summary>
        /// <param name="ZipFileName">Existing zip file path/location.</param>
        /// <param name="fileToAdd">File to append in the existing zip file.</param>
        /// <param name="internalZipPath">Path in the zip file where the files will be appended</param>
        public static string ZipUpdate(string ZipFileName, string fileToAdd, string internalZipPath)
        {
            // fi supplies only the file name; the entry name is internalZipPath followed directly
            // by that name.
            FileInfo fi = new FileInfo(fileToAdd);

            // An existing archive is read, given the entry, and rewritten in place at best
            // compression. Otherwise a new archive is created at ZipFileName with default
            // compression.
            if (File.Exists(ZipFileName))
            {
                // The source stream is opened before the archive and kept open until Save, which
                // is when AddEntry's stream is actually read.
                using (FileStream stream = File.Open(fileToAdd, FileMode.Open, FileAccess.Read))
                {
                    using (ZipFile zip = ZipFile.Read(ZipFileName))
                    {
                        zip.AlternateEncoding = Encoding.UTF8;
                        zip.AlternateEncodingUsage = ZipOption.AsNecessary;
                        zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                        zip.CompressionLevel = CompressionLevel.BestCompression;
                        zip.AddProgress += ZipFileArchive_AddProgress;
                        zip.SaveProgress += ZipFileArchive_SaveProgress;
                        // Keeps the temporary save file in the archive's own folder, on the same
                        // volume as the file it replaces.
                        zip.TempFileFolder = new FileInfo(ZipFileName).DirectoryName;
                        zip.AddEntry(internalZipPath + fi.Name, stream);
                        zip.Save();
                        zip.Dispose();
                    }

                    stream.Close();
                    stream.Dispose();
                }

                return ZipFileName;
            }

            using (FileStream stream = File.Open(fileToAdd, FileMode.Open, FileAccess.Read))
            {
                using (ZipFile zipFile = new ZipFile(ZipFileName))
                {
                    zipFile.AlternateEncoding = Encoding.UTF8;
                    zipFile.AlternateEncodingUsage = ZipOption.AsNecessary;
                    zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
                    zipFile.CompressionLevel = CompressionLevel.Default;
                    zipFile.AddProgress += ZipFileArchive_AddProgress;
                    zipFile.SaveProgress += ZipFileArchive_SaveProgress;
                    zipFile.TempFileFolder = new FileInfo(ZipFileName).DirectoryName;
                    zipFile.AddEntry(internalZipPath + fi.Name, stream);
                    zipFile.Save(ZipFileName);
                    zipFile.Dispose();
                }

                stream.Close();
                stream.Dispose();
            }

            return ZipFileName;
        }

        /// <summary>
        /// Reads the archive at zipFilePath and writes all of its entries under destinyPath.
        /// Existing files are overwritten without prompting.
        /// </summary>
        public static void ExtractFiles(string zipFilePath, string destinyPath)
        {
            ZipFile zipFile = new ZipFile(zipFilePath);
            zipFile.ExtractAll(destinyPath, ExtractExistingFileAction.OverwriteSilently);
            zipFile.Dispose();
        }
    }
}
