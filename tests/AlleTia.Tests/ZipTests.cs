/*
 * These tests exercise the Zip helper on real files in a temporary directory and read each archive
 * back with Ionic.Zip to compare entry names. They cover zipping one backup file, adding a file
 * under a folder prefix to an existing or a new archive, extracting, zipping a folder, failing on
 * a locked file, and stopping on a cancelled token. xUnit builds a new instance for each test, so
 * each test gets its own directory, which Dispose deletes recursively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AlleTia.Commons;
using Ionic.Zip;
using Xunit;

namespace AlleTia.Tests
{
    public class ZipTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "zip" + Guid.NewGuid().ToString("N"));

        public ZipTests() => Directory.CreateDirectory(dir);
        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// Creates parent directories first so nested relative paths such as "src/a.txt" work.
        /// Returns the full path.
        /// </summary>
        string Make(string relative, string text)
        {
            var path = Path.Combine(dir, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        static string[] Entries(string zip)
        {
            // Names are sorted so the assertions don't depend on the order of entries in the
            // archive.
            using (var z = ZipFile.Read(zip)) return z.EntryFileNames.OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ZipBackupFileZipUpdateAndExtract()
        {
            var zip = Zip.ZipBackupFile(new FileInfo(Make("db.bak", "backup data")));
            Assert.Equal(new[] { "db.bak" }, Entries(zip));
            // ZipUpdate returns the archive path, and the "logs/" prefix stores the entry as
            // "logs/extra.log". With a path that doesn't exist yet and an empty prefix, it creates
            // a new archive holding the file at its root.
            Assert.Equal(zip, Zip.ZipUpdate(zip, Make("extra.log", "more"), "logs/"));
            Assert.Equal(new[] { "db.bak", "logs/extra.log" }, Entries(zip));
            var created = Path.Combine(dir, "new.zip");
            Zip.ZipUpdate(created, Path.Combine(dir, "extra.log"), "");
            Assert.Equal(new[] { "extra.log" }, Entries(created));

            Zip.ExtractFiles(zip, Path.Combine(dir, "out"));
            Assert.Equal("backup data", File.ReadAllText(Path.Combine(dir, "out", "db.bak")));
            Assert.Equal("more", File.ReadAllText(Path.Combine(dir, "out", "logs", "extra.log")));

            Assert.Throws<ArgumentNullException>(() => Zip.ZipBackupFile(null));
            Assert.Throws<FileNotFoundException>(() => Zip.ZipBackupFile(new FileInfo(Path.Combine(dir, "none.bak"))));
        }

        [Fact]
        public void ZipFolder()
        {
            Make("src/a.txt", "a");
            Make("src/b.bak", "b");
            var zip = Path.Combine(dir, "src.zip");
            // Entries carry no "src/" prefix, because folder contents are stored relative to the
            // folder.
            Assert.Equal(zip, new Zip().ZipFolder(Path.Combine(dir, "src"), zip, CancellationToken.None));
            Assert.Equal(new[] { "a.txt", "b.bak" }, Entries(zip));
            Zip.ExtractFiles(zip, Path.Combine(dir, "out"));
            Assert.Equal("b", File.ReadAllText(Path.Combine(dir, "out", "b.bak")));
        }

        [Fact]
        public void ZipFolderFailsWithTheErrorOfAFileInUse()
        {
            Make("src/a.txt", "a");
            var inUse = Make("src/b.txt", "b");
            // FileShare.None keeps the file locked while zipping runs, and the resulting
            // IOException message must contain that file's path.
            using (File.Open(inUse, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                var e = Assert.ThrowsAny<IOException>(() => new Zip().ZipFolder(Path.Combine(dir, "src"), Path.Combine(dir, "src.zip"), CancellationToken.None, new List<string>()));
                Assert.Contains(inUse, e.Message);
            }
        }

        [Fact]
        public void ZipFolderRecursiveStopsOnCancelledToken()
        {
            Make("src/a.txt", "a");
            var zip = Path.Combine(dir, "src.zip");
            // The token is already cancelled, so no archive file is written.
            new Zip().ZipFolderRecursive(Path.Combine(dir, "src"), zip, "", new CancellationToken(true));
            Assert.False(File.Exists(zip));
        }
    }
}
