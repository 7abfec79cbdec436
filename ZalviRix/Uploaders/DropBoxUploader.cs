using Alphaleonis.Win32.Filesystem;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using ZalviRix.Core.Interfaces;

namespace ZalviRix.Uploaders
{
    /// <summary>
    /// Dropbox through its API v2 (settings DropboxApiBaseUrl and DropboxContentBaseUrl, the ".../2"
    /// roots of its two hosts) with the task's saved token. Dropbox names items by path, so a folder's
    /// or file's id is its path ("/a/b"); "" is the top.
    /// </summary>
    public class DropBoxUploader : CloudUploader
    {
        public DropBoxUploader(IScheduledTask scheduledTask) : base(scheduledTask, "DropboxApiBaseUrl")
        {
            InitializeCredentials();
        }

        public override async Task UpdateStorageInformationAsync()
        {
            var usage = await SendAsync(HttpMethod.Post, "users/get_space_usage");
            var account = await SendAsync(HttpMethod.Post, "users/get_current_account");
            SetStorage((string)account["email"], (long)usage["used"], (long?)usage["allocation"]["allocated"]);
        }

        public override async Task<string> CreateFolder(string foldername, string idfolderparent)
        {
            return (string)(await SendAsync(HttpMethod.Post, "files/create_folder_v2", new { path = idfolderparent + "/" + foldername, autorename = true }))["metadata"]["path_display"];
        }

        protected override async Task<Dictionary<string, string>> ListFoldersAsync(string idfolderparent)
        {
            return (await SendAsync(HttpMethod.Post, "files/list_folder", new { path = idfolderparent }))["entries"].Where(e => (string)e[".tag"] == "folder").ToDictionary(e => (string)e["path_display"], e => (string)e["name"]);
        }

        /// <summary>
        /// An upload session: started, one append a fragment, finished into the file (replacing one
        /// of the same name).
        /// </summary>
        protected override async Task<string> UploadAsync(FileInfo file, string idFolderParent, long fragmentSize, CancellationToken cancellationToken)
        {
            string session = (string)(await UploadSessionAsync("start", new { close = false }, null))["session_id"];
            await SendFragmentsAsync(file, fragmentSize, cancellationToken, (content, offset) => UploadSessionAsync("append_v2", new { cursor = new { session_id = session, offset } }, content));
            var commit = new { path = idFolderParent + "/" + file.Name, mode = "overwrite" };
            return (string)(await UploadSessionAsync("finish", new { cursor = new { session_id = session, offset = file.Length }, commit }, null))["path_display"];
        }

        /// <summary>
        /// The arguments of an upload call go in the Dropbox-API-Arg header (ASCII only), the bytes in the body.
        /// </summary>
        private Task<JObject> UploadSessionAsync(string call, object arguments, HttpContent content)
        {
            content = content ?? new ByteArrayContent(new byte[0]);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            content.Headers.Add("Dropbox-API-Arg", JsonConvert.SerializeObject(arguments, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii }));
            return SendAsync(HttpMethod.Post, Setting("DropboxContentBaseUrl") + "/files/upload_session/" + call, content);
        }

        public override Task DeleteFile(string fileId) => SendAsync(HttpMethod.Post, "files/delete_v2", new { path = fileId });

        protected override Task MoveAsync(string fileId, string oldParent, string newParent)
        {
            return SendAsync(HttpMethod.Post, "files/move_v2", new { from_path = fileId, to_path = newParent + fileId.Substring(fileId.LastIndexOf('/')) });
        }
    }
}
