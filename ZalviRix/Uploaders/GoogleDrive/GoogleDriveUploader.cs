/*
 * Backs up to Google Drive by turning each CloudUploader operation into one or two calls of the
 * Drive v3 REST API through the base class's SendAsync, whose reply is read as JSON. An empty or
 * null folder id becomes "root" through Id before it goes into a URL, a search query or a parents
 * list. An upload first opens a resumable session and then passes the session's Location to
 * PutFragmentsAsync, whose reply gives the new file's id. Credentials are loaded in the
 * constructor.
 */
using Alphaleonis.Win32.Filesystem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ZalviRix.Core.Interfaces;

namespace ZalviRix.Uploaders.GoogleDrive
{
    /// <summary>
    /// Google Drive through its REST API v3 (setting GoogleDriveApiBaseUrl) with the task's saved
    /// token. Folders and files are named by their Drive ids; "root" is the top of the drive.
    /// </summary>
    public class GoogleDriveUploader : CloudUploader
    {
        /// <summary>
        /// Drive marks a folder only by this MIME type, so CreateFolder sets it and
        /// ListFoldersAsync filters on it.
        /// </summary>
        private const string FolderType = "application/vnd.google-apps.folder";

        public GoogleDriveUploader(IScheduledTask scheduledTask) : base(scheduledTask, "GoogleDriveApiBaseUrl")
        {
            // Credentials are loaded here at construction, not left to InitializeCredentialsAsync
            // as OneDriveClient can do.
            InitializeCredentials();
        }

        /// <summary>
        /// Id(null) and Id("") both give "root"; any other id is passed on unchanged.
        /// </summary>
        private static string Id(string folderId) => string.IsNullOrEmpty(folderId) ? "root" : folderId;

        public override async Task UpdateStorageInformationAsync()
        {
            var about = await SendAsync(HttpMethod.Get, "drive/v3/about?fields=user,storageQuota");
            // Drive leaves out storageQuota.limit for unlimited storage, so the nullable cast then
            // gives null.
            SetStorage((string)about["user"]["emailAddress"], (long)about["storageQuota"]["usage"], (long?)about["storageQuota"]["limit"]);
        }

        public override async Task<string> CreateFolder(string foldername, string idfolderparent)
        {
            return (string)(await SendAsync(HttpMethod.Post, "drive/v3/files", new { name = foldername, mimeType = FolderType, parents = new[] { Id(idfolderparent) } }))["id"];
        }

        protected override async Task<Dictionary<string, string>> ListFoldersAsync(string idfolderparent)
        {
            // The whole query is escaped because it holds quotes, spaces and '='.
            string query = Uri.EscapeDataString($"'{Id(idfolderparent)}' in parents and mimeType = '{FolderType}' and trashed = false");
            // Only one page of at most 1000 folders is read. Keys are ids, so two folders with the
            // same name do not clash.
            return (await SendAsync(HttpMethod.Get, "drive/v3/files?pageSize=1000&fields=files(id,name)&q=" + query))["files"].ToDictionary(f => (string)f["id"], f => (string)f["name"]);
        }

        /// <summary>
        /// A resumable upload: the session's URL comes in the Location header.
        /// </summary>
        protected override async Task<string> UploadAsync(FileInfo file, string idFolderParent, long fragmentSize, CancellationToken cancellationToken)
        {
            // The POST carries only the name and parent; the file's bytes follow in the PUTs.
            var session = await SendAsync(HttpMethod.Post, "upload/drive/v3/files?uploadType=resumable", new { name = file.Name, parents = new[] { Id(idFolderParent) } });
            return (string)(await PutFragmentsAsync((string)session["Location"], file, fragmentSize, cancellationToken))["id"];
        }

        /// <summary>
        /// Drive's DELETE removes the file permanently, without moving it to the trash.
        /// </summary>
        public override Task DeleteFile(string fileId) => SendAsync(HttpMethod.Delete, "drive/v3/files/" + fileId);

        protected override Task MoveAsync(string fileId, string oldParent, string newParent)
        {
            // Moving from "" to "X" sends addParents=X&removeParents=root. The empty body changes
            // no metadata.
            return SendAsync(new HttpMethod("PATCH"), $"drive/v3/files/{fileId}?addParents={Id(newParent)}&removeParents={Id(oldParent)}", new { });
        }
    }
}
