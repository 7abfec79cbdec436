using AlleTia.Schemas;
using Alphaleonis.Win32.Filesystem;
using Amazon;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZalviRix.Core.Interfaces;

namespace ZalviRix.Uploaders.AmazonS3
{
    /// <summary>
    /// Amazon S3 through the AWS SDK, in the bucket of the task's AmazonS3Credentials. A folder is a
    /// key prefix ending in '/' (kept as an empty object) and that prefix is its id; a file's id is its
    /// key; "" is the top of the bucket. The setting AmazonS3ServiceUrl, when there is one, points the
    /// client at that S3 endpoint instead of the region's.
    /// </summary>
    public class AmazonS3Uploader : CloudUploader
    {
        // S3 takes no smaller part of a multipart upload but the last.
        private const long MinimumPartSize = 5 << 20;
        private AmazonS3Client _client;

        public AmazonS3Credentials Credentials { get; private set; }

        public AmazonS3Uploader(IScheduledTask scheduledTask) : base(scheduledTask, null)
        {
            Credentials = JsonConvert.DeserializeObject<AmazonS3Credentials>(CredentialsOrToken);
            InitializeCredentials();
        }

        private string Bucket => Credentials.Bucket;

        public override async Task InitializeCredentialsAsync()
        {
            string serviceUrl = ConfigurationManager.AppSettings["AmazonS3ServiceUrl"];
            _client?.Dispose();
            _client = new AmazonS3Client(Credentials.AccessKey, Credentials.SecretKey, string.IsNullOrEmpty(serviceUrl)
                ? new AmazonS3Config { RegionEndpoint = RegionEndpoint.GetBySystemName(Credentials.Region) }
                : new AmazonS3Config { ServiceURL = serviceUrl, ForcePathStyle = true, AuthenticationRegion = Credentials.Region });
            await UpdateStorageInformationAsync();
            Initialized = true;
        }

        /// <summary>
        /// S3 sets no quota: the account is the bucket, and the bytes it holds are counted.
        /// </summary>
        public override async Task UpdateStorageInformationAsync()
        {
            long used = 0;
            ListObjectsV2Response page = null;
            do
            {
                page = await _client.ListObjectsV2Async(new ListObjectsV2Request { BucketName = Bucket, ContinuationToken = page?.NextContinuationToken });
                used += page.S3Objects.Sum(o => o.Size);
            } while (page.IsTruncated);
            SetStorage(Bucket, used, null);
        }

        public override async Task<string> CreateFolder(string foldername, string idfolderparent)
        {
            string key = idfolderparent + foldername + "/";
            await _client.PutObjectAsync(new PutObjectRequest { BucketName = Bucket, Key = key, ContentBody = string.Empty });
            return key;
        }

        protected override async Task<Dictionary<string, string>> ListFoldersAsync(string idfolderparent)
        {
            var answer = await _client.ListObjectsV2Async(new ListObjectsV2Request { BucketName = Bucket, Prefix = idfolderparent, Delimiter = "/" });
            return answer.CommonPrefixes.ToDictionary(p => p, p => p.Substring(idfolderparent.Length).TrimEnd('/'));
        }

        /// <summary>
        /// A multipart upload when the file is larger than a fragment (of 5 MiB at least).
        /// </summary>
        protected override async Task<string> UploadAsync(FileInfo file, string idFolderParent, long fragmentSize, CancellationToken cancellationToken)
        {
            fragmentSize = Math.Max(fragmentSize, MinimumPartSize);
            var request = new TransferUtilityUploadRequest { BucketName = Bucket, Key = idFolderParent + file.Name, FilePath = file.FullName, PartSize = fragmentSize };
            request.UploadProgressEvent += (sender, e) => Progress(file, e.TransferredBytes);
            using (var transfer = new TransferUtility(_client, new TransferUtilityConfig { MinSizeBeforePartUpload = fragmentSize }))
            {
                await transfer.UploadAsync(request, cancellationToken);
            }
            return request.Key;
        }

        /// <summary>
        /// A folder goes with every key under it.
        /// </summary>
        public override async Task DeleteFile(string fileId)
        {
            if (!fileId.EndsWith("/"))
            {
                await _client.DeleteObjectAsync(Bucket, fileId);
                return;
            }
            ListObjectsV2Response page;
            do
            {
                page = await _client.ListObjectsV2Async(new ListObjectsV2Request { BucketName = Bucket, Prefix = fileId });
                if (page.S3Objects.Count > 0)
                {
                    await _client.DeleteObjectsAsync(new DeleteObjectsRequest { BucketName = Bucket, Objects = page.S3Objects.Select(o => new KeyVersion { Key = o.Key }).ToList() });
                }
            } while (page.IsTruncated);
        }

        protected override async Task MoveAsync(string fileId, string oldParent, string newParent)
        {
            await _client.CopyObjectAsync(Bucket, fileId, Bucket, newParent + fileId.Substring(fileId.LastIndexOf('/') + 1));
            await _client.DeleteObjectAsync(Bucket, fileId);
        }

        public override void Dispose()
        {
            _client?.Dispose();
        }
    }
}
