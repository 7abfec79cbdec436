using AlleTia;
using Alphaleonis.Win32.Filesystem;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Entities.Uploaders;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.Interfaces;

namespace ZalviRix.Uploaders
{
    /// <summary>
    /// What the cloud uploaders share: the ICloudProvider members, built on what each cloud does its
    /// own way (sign-in, storage figures, listing the folders of a folder, creating a folder, uploading,
    /// deleting and moving). The REST clouds are called at the base URL of their setting with the
    /// saved token as bearer; signing in to get that token is the desktop program's part.
    /// </summary>
    public abstract class CloudUploader : ICloudProvider
    {
        // Fragments are whole multiples of 1.25 MiB, which Drive (256 KiB) and OneDrive (320 KiB) both take.
        private const long FragmentUnit = 1310720;
        protected HttpClient Http;
        private readonly string _apiBaseUrl;

        public IScheduledTask ScheduledTask { get; set; }
        public long FileSize { get; set; } = 1;
        public string FileName { get; set; } = string.Empty;
        public long? StorageQuotaUsagePercent { get; set; }
        public string EmailAccount { get; set; }
        public long? QuotaBytesTotal { get; set; }
        public long? QuotaBytesUsed { get; set; }
        public int MaximunParallelUploads { get; set; } = 4;
        public bool Initialized { get; set; }
        public CloudService CloudService { get; set; }
        public string CredentialsOrToken { get; set; }
        public bool CanInitialiceAsync { get; set; }

        public event EventHandler<UploadersEventArgs> FileUploadOnProgress;
        public event EventHandler FileUploaded;

        protected CloudUploader(IScheduledTask scheduledTask, string apiBaseUrlSetting)
        {
            ScheduledTask = scheduledTask;
            CredentialsOrToken = scheduledTask?.BackupConfiguration.CloudCredential;
            _apiBaseUrl = apiBaseUrlSetting == null ? null : Setting(apiBaseUrlSetting);
        }

        protected static string Setting(string key) => ConfigurationManager.AppSettings[key].TrimEnd('/');

        protected virtual string Token => CredentialsOrToken;

        public void InitializeCredentials() => Task.Run(InitializeCredentialsAsync).GetAwaiter().GetResult();

        /// <summary>
        /// Reads the account and its storage with the saved token: a token the cloud refuses throws.
        /// </summary>
        public virtual async Task InitializeCredentialsAsync()
        {
            Http?.Dispose();
            Http = new HttpClient { BaseAddress = new Uri(_apiBaseUrl + "/") };
            Http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Token);
            await UpdateStorageInformationAsync();
            Initialized = true;
        }

        public bool IsInitialized()
        {
            try
            {
                UpdateStorageInformation();
                return true;
            }
            catch (Exception)
            {
                // The backup processes read a null account as a session to sign in again.
                EmailAccount = null;
                return false;
            }
        }

        public void UpdateStorageInformation() => Task.Run(UpdateStorageInformationAsync).GetAwaiter().GetResult();

        public abstract Task UpdateStorageInformationAsync();

        /// <summary>
        /// With no total (unlimited storage) the percent holds the used bytes as a negative figure,
        /// which the backup reports show in GB.
        /// </summary>
        protected void SetStorage(string email, long used, long? total)
        {
            EmailAccount = email;
            QuotaBytesUsed = used;
            QuotaBytesTotal = total;
            StorageQuotaUsagePercent = total > 0 ? used * 100 / total : -used;
        }

        public abstract Task<string> CreateFolder(string foldername, string idfolderparent);

        /// <summary>
        /// The folders directly in a folder ("" the top), id to name.
        /// </summary>
        protected abstract Task<Dictionary<string, string>> ListFoldersAsync(string idfolderparent);

        public Dictionary<string, string> GetFoldersTree(string idfolderParent) => Task.Run(() => ListFoldersAsync(idfolderParent)).GetAwaiter().GetResult();

        public string GetFolderId(string folderName, string idfolderparent) => Task.Run(() => GetFolderIdAsync(folderName, idfolderparent, CancellationToken.None)).GetAwaiter().GetResult();

        /// <summary>
        /// The backup processes give the name alone or after the parent's id or path ("parent/name",
        /// "parentname", "folder/name"): the last name is looked for in the parent. "" when absent.
        /// </summary>
        public async Task<string> GetFolderIdAsync(string folderName, string idfolderparent, CancellationToken cancellationToken)
        {
            if (!string.IsNullOrEmpty(idfolderparent) && folderName.StartsWith(idfolderparent, StringComparison.Ordinal))
            {
                folderName = folderName.Substring(idfolderparent.Length);
            }
            folderName = folderName.Substring(folderName.LastIndexOf('/') + 1);
            return (await ListFoldersAsync(idfolderparent)).FirstOrDefault(f => f.Value == folderName).Key ?? string.Empty;
        }

        /// <summary>
        /// Uploads a file into a folder in fragments of the given size (long.MaxValue: in one) and
        /// returns its id, reporting the progress through Progress.
        /// </summary>
        protected abstract Task<string> UploadAsync(FileInfo file, string idFolderParent, long fragmentSize, CancellationToken cancellationToken);

        private async Task<string> UploadAndNotifyAsync(FileInfo file, string idFolderParent, long fragmentSize, CancellationToken cancellationToken)
        {
            string id = await UploadAsync(file, idFolderParent, fragmentSize, cancellationToken);
            FileUploaded?.Invoke(this, EventArgs.Empty);
            return id;
        }

        public string UpLoadSmallFile(FileInfo file, string IdFolderParent) => Task.Run(() => UpLoadSmallFileAsync(file, IdFolderParent, CancellationToken.None)).GetAwaiter().GetResult();

        public Task<string> UpLoadSmallFileAsync(FileInfo uploandingFile, string folderId, CancellationToken cancellationToken) => UploadAndNotifyAsync(uploandingFile, folderId, long.MaxValue, cancellationToken);

        /// <summary>
        /// With no fragment size the file goes in fragments of 10 MiB.
        /// </summary>
        public async Task<FileSended> UploadFileAsync(string filePath, string idFolderParent, long? fragmentSizeInBytes, CancellationToken cancellationToken)
        {
            long fragment = Math.Max(1, ((fragmentSizeInBytes ?? 8 * FragmentUnit) + FragmentUnit - 1) / FragmentUnit) * FragmentUnit;
            string id = await UploadAndNotifyAsync(new FileInfo(filePath), idFolderParent, fragment, cancellationToken);
            return new FileSended { FilePath = filePath, ParentFolderId = idFolderParent, CloudKeyId = id, Sended = !string.IsNullOrEmpty(id) };
        }

        public async Task UploadDirectoryLargeFile(CancellationToken cancellationToken, string filePath, string idFolderParent)
        {
            foreach (string file in Directory.GetFiles(filePath))
            {
                await UploadFileAsync(file, idFolderParent, null, cancellationToken);
            }
        }

        protected void Progress(FileInfo file, long bytesSent)
        {
            FileUploadOnProgress?.Invoke(this, new UploadersEventArgs { BytesSent = bytesSent, FileLength = file.Length, FileName = file.Name });
        }

        /// <summary>
        /// Reads the file in fragments and hands each to send with its offset (an empty file gives
        /// one empty fragment), reporting the progress after each; returns send's last answer.
        /// </summary>
        protected async Task<JObject> SendFragmentsAsync(FileInfo file, long fragmentSize, CancellationToken cancellationToken, Func<HttpContent, long, Task<JObject>> send)
        {
            JObject answer;
            using (var stream = System.IO.File.OpenRead(file.FullName))
            {
                var buffer = new byte[Math.Min(fragmentSize, Math.Max(stream.Length, 1))];
                long offset = 0;
                do
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    int read = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken);
                    answer = await send(new ByteArrayContent(buffer, 0, read), offset);
                    offset += read;
                    Progress(file, offset);
                } while (offset < stream.Length);
            }
            return answer;
        }

        /// <summary>
        /// Sends the file to an upload session's URL in PUTs with a Content-Range each; the last
        /// answer describes the stored file.
        /// </summary>
        protected Task<JObject> PutFragmentsAsync(string uploadUrl, FileInfo file, long fragmentSize, CancellationToken cancellationToken)
        {
            return SendFragmentsAsync(file, fragmentSize, cancellationToken, (content, offset) =>
            {
                long length = content.Headers.ContentLength ?? 0;
                content.Headers.ContentRange = length > 0 ? new ContentRangeHeaderValue(offset, offset + length - 1, file.Length) : new ContentRangeHeaderValue(file.Length);
                return SendAsync(HttpMethod.Put, uploadUrl, content);
            });
        }

        /// <summary>
        /// Sends a request with a JSON body (or the given content) and returns the JSON answer, with
        /// the Location header under "Location" when there is one. A failure throws.
        /// </summary>
        protected async Task<JObject> SendAsync(HttpMethod method, string url, object body = null)
        {
            var request = new HttpRequestMessage(method, url)
            {
                Content = body as HttpContent ?? (body == null ? null : new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"))
            };
            using (var response = await Http.SendAsync(request))
            {
                string text = await response.Content.ReadAsStringAsync();
                // 308 is Drive's answer to each fragment of an upload but the last.
                if (!response.IsSuccessStatusCode && (int)response.StatusCode != 308)
                {
                    throw new HttpRequestException($"{method} {url}: {(int)response.StatusCode} {text}");
                }
                var answer = text.TrimStart().StartsWith("{") ? JObject.Parse(text) : new JObject();
                if (response.Headers.Location != null)
                {
                    answer["Location"] = response.Headers.Location.ToString();
                }
                return answer;
            }
        }

        public abstract Task DeleteFile(string fileId);

        /// <summary>
        /// Removes the oldest backup folders of the main folder, keeping the newest maximumBackupSaved.
        /// The backups are named Respaldo_yyyy_MM_dd_HH_mm_ss, so the newest come last by name.
        /// </summary>
        public async Task DeleteObsoleteBackups(string idMainFolder, int maximumBackupSaved, CancellationToken cancellationToken)
        {
            foreach (var folder in (await ListFoldersAsync(idMainFolder)).OrderByDescending(f => f.Value, StringComparer.Ordinal).Skip(maximumBackupSaved))
            {
                cancellationToken.ThrowIfCancellationRequested();
                await DeleteFile(folder.Key);
            }
        }

        protected abstract Task MoveAsync(string fileId, string oldParent, string newParent);

        public async Task<bool> ChangeParentFolder(string fileId, string oldParent, string newParent)
        {
            try
            {
                await MoveAsync(fileId, oldParent, newParent);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void DeleteCredential()
        {
            ScheduledTask.BackupConfiguration.CloudCredential = string.Empty;
            ScheduledTask.SaveConfigurations();
        }

        public string GetDriveFileId(string filePath)
        {
            throw new NotImplementedException();
        }

        public Task<string> GetFileById(string fileId, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        public string GetParentFolder(string fileId)
        {
            throw new NotImplementedException();
        }

        public Task<string> GetParentFolderAsync(string fileId)
        {
            throw new NotImplementedException();
        }

        public virtual void Dispose()
        {
            Http?.Dispose();
        }
    }
}
