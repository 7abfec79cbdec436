/*
 * Runs each supported cloud uploader, built by ConcreteCloudProviderFactory, through one shared
 * scenario and then checks the stored bytes directly in the backing store. NewTask puts a
 * BackupConfiguration into a mocked IScheduledTask, and the credential format in it depends on the
 * service. The theory then creates a folder tree, uploads three files of different sizes, moves
 * and deletes files and prunes old backup folders. Read-back uses local temporary folders for most
 * services and a separate S3 client for Amazon S3, so both read paths must match the uploader's
 * folder layout. The second test checks how the factory handles empty, wrong or unknown
 * credentials.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AlleTia.Commons;
using AlleTia.Schemas;
using Amazon.S3;
using Moq;
using Newtonsoft.Json;
using Xunit;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.Interfaces;
using ZalviRix.Core.NetFramework.Entities.ZalviRixDrive;

namespace AlleTia.Tests
{
    /// <summary>
    /// The five cloud uploaders through the factory, against the cloud stand-in (stubs/CloudServer,
    /// which keeps each token's files under $TMPDIR/cloud-stub/service/token) and moto_server.
    /// </summary>
    public class CloudUploaderTests
    {
        /// <summary>
        /// Each call builds a fresh client against the endpoint in the app settings. ForcePathStyle
        /// addresses buckets as a path segment on ServiceURL rather than as part of the host name.
        /// Callers dispose the client.
        /// </summary>
        static AmazonS3Client NewS3() => new AmazonS3Client("testing", "testing", new AmazonS3Config { ServiceURL = ConfigurationManager.AppSettings["AmazonS3ServiceUrl"], ForcePathStyle = true });

        /// <summary>The task's saved credential: S3 keys and bucket, ZalviRixDrive tokens, or the token itself.</summary>
        static IScheduledTask NewTask(CloudService service, string token)
        {
            // The credential string depends on the service. Amazon S3 gets serialized
            // AmazonS3Credentials with the token as the bucket name. The ZalviRixDrive case gets a
            // serialized TokenData with the token as the access token. Every other service gets
            // the raw token, so an empty token gives an empty credential.
            var config = new BackupConfiguration
            {
                CloudDrive = service,
                CloudCredential = service == CloudService.AmazonS3 ? JsonConvert.SerializeObject(new AmazonS3Credentials { Region = "us-east-1", AccessKey = "testing", SecretKey = "testing", Bucket = token })
                    : service == CloudService.ZalviRixDrive ? JsonConvert.SerializeObject(new TokenData { AccessToken = token }) : token
            };
            // Only BackupConfiguration is set up, so any other member read from the mock returns
            // Moq's default for its type.
            var task = new Mock<IScheduledTask>();
            task.Setup(t => t.BackupConfiguration).Returns(config);
            return task.Object;
        }

        [Theory]
        [InlineData(CloudService.GoogleDrive, "google")]
        [InlineData(CloudService.OneDrive, "graph")]
        [InlineData(CloudService.AmazonS3, "")]
        [InlineData(CloudService.Dropbox, "dropbox")]
        [InlineData(CloudService.ZalviRixDrive, "zalvirixdrive")]
        public async Task StoresBackupsOnTheCloud(CloudService service, string stubFolder)
        {
            // A fresh token for each run keeps each run's remote folder and S3 bucket apart from
            // earlier runs. The "t" prefix plus the 32 hex digits of format N gives a name made
            // only of letters and digits.
            string token = "t" + Guid.NewGuid().ToString("N"), local = Path.Combine(Path.GetTempPath(), token);
            // The default read-back maps a cloud path to a file under the temp folder, then
            // cloud-stub, the service's folder and the token. It returns null when the file is
            // absent, so deletions can be checked with Assert.Null.
            Func<string, byte[]> readBack = path => File.Exists(Path.Combine(Path.GetTempPath(), "cloud-stub", stubFolder, token, path)) ? File.ReadAllBytes(Path.Combine(Path.GetTempPath(), "cloud-stub", stubFolder, token, path)) : null;
            if (service == CloudService.AmazonS3)
            {
                // The bucket must exist before the provider is built, because the token is also
                // the bucket name in the S3 credential.
                using (var s3 = NewS3()) await s3.PutBucketAsync(token);
                readBack = key =>
                {
                    using (var s3 = NewS3())
                    using (var stored = new MemoryStream())
                    {
                        // Reading .Result wraps a failed GetObject, such as a missing key, in an
                        // AggregateException. That case maps to null, the same as a missing local
                        // file.
                        try { s3.GetObjectAsync(token, key).Result.ResponseStream.CopyTo(stored); } catch (AggregateException) { return null; }
                        return stored.ToArray();
                    }
                };
            }
            Directory.CreateDirectory(Path.Combine(local, "dir"));
            // 11 << 20 is 11,534,336 bytes, more than the 5 << 20 chunk used below, so the large
            // upload needs at least three parts (5, 5 and 1 MiB). The seeded Random makes the
            // content identical on every run.
            var data = new byte[11 << 20];
            new Random(1).NextBytes(data);
            File.WriteAllBytes(Path.Combine(local, "large.bak"), data);
            // The two smaller files reuse the first 100 and 2000 bytes of the same data, so only
            // their lengths are checked.
            File.WriteAllBytes(Path.Combine(local, "small.txt"), data.Take(100).ToArray());
            File.WriteAllBytes(Path.Combine(local, "dir", "a.bin"), data.Take(2000).ToArray());

            using (var cloud = await new ConcreteCloudProviderFactory().GetCloudProvider(service, NewTask(service, token)))
            {
                Assert.Equal(service, cloud.CloudService);
                Assert.True(cloud.Initialized && cloud.IsInitialized());
                Assert.Contains(token, cloud.EmailAccount);

                // An empty parent id means the root. GetFolderId must find the returned id again
                // by name under that same parent.
                var machine = await cloud.CreateFolder("PC_RespaldosAutomaticos", "");
                Assert.Equal(machine, cloud.GetFolderId("PC_RespaldosAutomaticos", ""));
                var task = await cloud.CreateFolder("Tarea", machine);
                Assert.Equal(task, await cloud.GetFolderIdAsync("PC_RespaldosAutomaticos/Tarea", machine, CancellationToken.None));
                // A folder name that does not exist resolves to an empty string, not to null and
                // not to an exception.
                Assert.Equal("", cloud.GetFolderId("Falta", machine));
                var backups = new List<string>();
                // The three dated folders feed the retention check at the end. Index 2 (day 03)
                // receives the single files and index 1 (day 02) receives the directory upload.
                foreach (var day in new[] { "01", "02", "03" }) backups.Add(await cloud.CreateFolder("Respaldo_2024_01_" + day, task));

                var progress = new List<UploadersEventArgs>();
                int uploaded = 0;
                cloud.FileUploadOnProgress += (s, e) => progress.Add(e);
                cloud.FileUploaded += (s, e) => uploaded++;
                // The three uploads each raise FileUploaded once, and the directory's single file
                // a.bin counts as one, which gives the count of 3 asserted below.
                var small = await cloud.UpLoadSmallFileAsync(new Alphaleonis.Win32.Filesystem.FileInfo(Path.Combine(local, "small.txt")), backups[2], CancellationToken.None);
                var large = await cloud.UploadFileAsync(Path.Combine(local, "large.bak"), backups[2], 5 << 20, CancellationToken.None);
                await cloud.UploadDirectoryLargeFile(CancellationToken.None, Path.Combine(local, "dir"), backups[1]);
                Assert.True(large.Sended);
                Assert.Equal(3, uploaded);
                // With 5 MiB chunks, the 11 MiB file reports at least three progress events, and
                // one of them has BytesSent equal to the full length.
                Assert.True(progress.Count(e => e.FileName == "large.bak") >= 3);
                Assert.Contains(progress, e => e.FileName == "large.bak" && e.BytesSent == data.Length && e.FileLength == data.Length);
                // Remote paths follow the folder names created above, joined with "/" from the
                // root.
                const string day3 = "PC_RespaldosAutomaticos/Tarea/Respaldo_2024_01_03/";
                Assert.True(data.SequenceEqual(readBack(day3 + "large.bak")));
                Assert.Equal(100, readBack(day3 + "small.txt").Length);
                Assert.Equal(2000, readBack("PC_RespaldosAutomaticos/Tarea/Respaldo_2024_01_02/a.bin").Length);

                cloud.UpdateStorageInformation();
                // At this point the store holds the 11 MiB file plus the 100 and 2000 byte files,
                // so usage must be at least data.Length + 2100.
                Assert.True(cloud.QuotaBytesUsed >= data.Length + 2100);
                Assert.Equal(service == CloudService.AmazonS3 ? -cloud.QuotaBytesUsed : 0, cloud.StorageQuotaUsagePercent);

                // ChangeParentFolder takes the id returned by UpLoadSmallFileAsync and moves the
                // file from day 03 to day 02. Only its absence from the old path is checked.
                Assert.True(await cloud.ChangeParentFolder(small, backups[2], backups[1]));
                Assert.Null(readBack(day3 + "small.txt"));
                await cloud.DeleteFile(large.CloudKeyId);
                Assert.Null(readBack(day3 + "large.bak"));
                // Keeping 2 backups removes day 01 and leaves day 02 and day 03 in the task
                // folder's tree.
                await cloud.DeleteObsoleteBackups(task, 2, CancellationToken.None);
                Assert.Equal(new[] { "Respaldo_2024_01_02", "Respaldo_2024_01_03" }, cloud.GetFoldersTree(task).Values.OrderBy(n => n));
                await cloud.DeleteFile(machine);
            }
            Directory.Delete(local, true);
        }

        [Fact]
        public async Task RefusesEmptyOrWrongCredentialsAndUnknownClouds()
        {
            var factory = new ConcreteCloudProviderFactory();
            // With an empty token, Google Drive, OneDrive and Dropbox fail with
            // HttpRequestException while the provider is being built. The ZalviRixDrive provider
            // is built but stays uninitialized. S3 fails against a bucket that was never created,
            // and CloudService.Unknown is rejected with ApplicationException.
            foreach (var service in new[] { CloudService.GoogleDrive, CloudService.OneDrive, CloudService.Dropbox })
                await Assert.ThrowsAsync<HttpRequestException>(() => factory.GetCloudProvider(service, NewTask(service, "")));
            using (var drive = await factory.GetCloudProvider(CloudService.ZalviRixDrive, NewTask(CloudService.ZalviRixDrive, "")))
                Assert.False(drive.Initialized || drive.IsInitialized());
            await Assert.ThrowsAsync<AmazonS3Exception>(() => factory.GetCloudProvider(CloudService.AmazonS3, NewTask(CloudService.AmazonS3, "no-such-bucket")));
            await Assert.ThrowsAsync<ApplicationException>(() => factory.GetCloudProvider(CloudService.Unknown, NewTask(CloudService.Unknown, "")));
        }
    }
}
