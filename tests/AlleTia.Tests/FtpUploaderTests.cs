using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using AlleTia.Schemas;
using AlleTia.Uploaders;
using FluentFTP;
using Newtonsoft.Json;
using Xunit;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Enumerations;
using ZalviRix.Local.Api.Client;
using Directory = System.IO.Directory;

namespace AlleTia.Tests
{
    /// <summary>Against the vsftpd that .ci/run starts on 127.0.0.1:21 (user ftpbackup).</summary>
    public class FtpUploaderTests
    {
        const string User = "ftpbackup", Password = "ftpbackup";

        static FtpUploader NewUploader(string address, string password = Password)
        {
            var config = new BackupConfiguration
            {
                CloudDrive = CloudService.FtpServer,
                CloudCredential = JsonConvert.SerializeObject(new FtpCredentials { Address = address, User = User, Password = password })
            };
            // The schedule is created disabled, with a past next execution time. Its
            // Configurations JSON carries the credentials, and the uploader is built from the
            // returned ScheduleId.
            var task = new ScheduleService().Create(new ScheduleCreate { Name = "ftp", Enabled = "False", BackupInProgress = "False", NextExecution = "2000-01-01 00:00", BackupType = 1, Configurations = JsonConvert.SerializeObject(config) });
            return new FtpUploader(new Scheduler.ScheduledTask((int)task.ScheduleId)) { CloudService = config.CloudDrive };
        }

        /// <summary>
        /// Seeding Random with the size gives the same content for each size on every run. The
        /// directory is created first so that nested paths like dir/a.bin work.
        /// </summary>
        static string LocalFile(string dir, string name, int size)
        {
            var data = new byte[size];
            new Random(size).NextBytes(data);
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, name), data);
            return Path.Combine(dir, name);
        }

        [Fact]
        public async Task CreatesUploadsFindsMovesAndDeletesOnTheServer()
        {
            var run = "run" + Guid.NewGuid().ToString("N");
            var local = Path.Combine(Path.GetTempPath(), run);
            var small = LocalFile(local, "small.txt", 100);
            var large = LocalFile(local, "large.bak", 3 << 20);
            LocalFile(Path.Combine(local, "dir"), "a.bin", 2000);
            LocalFile(Path.Combine(local, "dir"), "b.bin", 3000);

            using (var check = new FtpClient("127.0.0.1", User, Password, 21))
            using (var uploader = NewUploader("127.0.0.1:21/backups"))
            {
                check.Connect();
                var progress = new List<UploadersEventArgs>();
                uploader.FileUploadOnProgress += (s, e) => progress.Add(e);

                // The path part of the address, /backups, becomes the base folder. An empty parent
                // puts the new folder under it, and folder ids use backslashes, as in
                // \backups\run….
                var folder = await uploader.CreateFolder(run, "");
                Assert.Equal("\\backups\\" + run, folder);
                Assert.NotEqual("", uploader.GetFolderId(run, "\\backups"));
                Assert.Equal("", uploader.GetFolderId("missing", "\\backups"));
                var sub = await uploader.CreateFolder("sub", folder);

                // Small-file ids join the folder id and the file name with "/", and the check
                // client reads the size from that mixed-separator path.
                var smallId = uploader.UpLoadSmallFile(new Alphaleonis.Win32.Filesystem.FileInfo(small), folder);
                Assert.Equal(folder + "/small.txt", smallId);
                Assert.Equal(100, check.GetFileSize(smallId));

                // A null chunk size is accepted. The 3 MiB file still produces a progress event
                // that reports the full 3,145,728 bytes.
                var sent = await uploader.UploadFileAsync(large, folder, null, CancellationToken.None);
                Assert.True(sent.Sended);
                Assert.Equal(3L << 20, check.GetFileSize(sent.CloudKeyId));
                Assert.Contains(progress, e => e.FileName == "large.bak" && e.BytesSent == 3L << 20 && e.FileLength == 3L << 20);

                await uploader.UploadDirectoryLargeFile(CancellationToken.None, Path.Combine(local, "dir"), sub);
                Assert.Equal(2000, check.GetFileSize(sub + "/a.bin"));
                Assert.Equal(3000, check.GetFileSize(sub + "/b.bin"));

                // ChangeParentFolder takes the bare file name plus the old and new folder ids, not
                // the id returned by the upload.
                Assert.True(await uploader.ChangeParentFolder("small.txt", folder, sub));
                Assert.True(check.FileExists(sub + "/small.txt"));
                Assert.False(check.FileExists(smallId));

                // Deleting a file leaves its folder in place. DeleteFile on the folder id then
                // removes the folder even though sub and its two files are still inside it.
                await uploader.DeleteFile(sub + "/small.txt");
                Assert.False(check.FileExists(sub + "/small.txt"));
                Assert.True(check.DirectoryExists(sub));
                await uploader.DeleteFile(folder);
                Assert.False(check.DirectoryExists(folder));
            }
            Directory.Delete(local, true);
        }

        [Fact]
        public void ConnectionTestAndWrongCredentials()
        {
            // The address may include a path, and the port may be an empty string. A wrong
            // password or a null address returns NotLoggedIn instead of throwing, while a wrong
            // password passed to the uploader's constructor throws.
            Assert.Equal(FtpStatusCode.CommandOK, FtpUploader.TestFtpConnection("127.0.0.1/backups", "", User, Password));
            Assert.Equal(FtpStatusCode.NotLoggedIn, FtpUploader.TestFtpConnection("127.0.0.1", "21", User, "wrong"));
            Assert.Equal(FtpStatusCode.NotLoggedIn, FtpUploader.TestFtpConnection(null));
            Assert.ThrowsAny<Exception>(() => NewUploader("127.0.0.1", "wrong"));
        }
    }
}
