using Alphaleonis.Win32.Filesystem;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ZalviRix.Core.Interfaces;
using ZalviRix.Core.NetFramework.Entities.ZalviRixDrive;

namespace ZalviRix.Uploaders.ZalviRixDrive
{
    /// <summary>
    /// The product's own cloud (setting ZalviRixDriveApiBaseUrl), with the access token of the task's
    /// TokenData as bearer. Its REST API names items by id, "root" the top: GET account
    /// {email, quotaTotal, quotaUsed}; GET items/{id}/children {items}; POST items/{id}/children
    /// {name} (a folder); POST items/{id}/uploads {name} {uploadUrl}, then PUTs with a Content-Range
    /// each (a file of the same name is replaced); DELETE items/{id}; PATCH items/{id} {parentId}.
    /// </summary>
    public class ZalviRixDrive : CloudUploader
    {
        public TokenData TokenData { get; private set; }

        /// <summary>
        /// Reads the saved tokens; Initialized tells whether there is an access token for
        /// InitializeCredentialsAsync to sign in with.
        /// </summary>
        public ZalviRixDrive(IScheduledTask scheduledTask) : base(scheduledTask, "ZalviRixDriveApiBaseUrl")
        {
            TokenData = JsonConvert.DeserializeObject<TokenData>(CredentialsOrToken ?? string.Empty);
            Initialized = !string.IsNullOrEmpty(TokenData?.AccessToken);
            CanInitialiceAsync = true;
        }

        protected override string Token => TokenData?.AccessToken;

        private static string Item(string id) => "items/" + (string.IsNullOrEmpty(id) ? "root" : id);

        public override async Task UpdateStorageInformationAsync()
        {
            var account = await SendAsync(HttpMethod.Get, "account");
            SetStorage((string)account["email"], (long)account["quotaUsed"], (long?)account["quotaTotal"]);
        }

        public override async Task<string> CreateFolder(string foldername, string idfolderparent)
        {
            return (string)(await SendAsync(HttpMethod.Post, Item(idfolderparent) + "/children", new { name = foldername }))["id"];
        }

        protected override async Task<Dictionary<string, string>> ListFoldersAsync(string idfolderparent)
        {
            return (await SendAsync(HttpMethod.Get, Item(idfolderparent) + "/children"))["items"].Where(i => (bool)i["isFolder"]).ToDictionary(i => (string)i["id"], i => (string)i["name"]);
        }

        protected override async Task<string> UploadAsync(FileInfo file, string idFolderParent, long fragmentSize, CancellationToken cancellationToken)
        {
            var upload = await SendAsync(HttpMethod.Post, Item(idFolderParent) + "/uploads", new { name = file.Name });
            return (string)(await PutFragmentsAsync((string)upload["uploadUrl"], file, fragmentSize, cancellationToken))["id"];
        }

        public override Task DeleteFile(string fileId) => SendAsync(HttpMethod.Delete, Item(fileId));

        protected override Task MoveAsync(string fileId, string oldParent, string newParent)
        {
            return SendAsync(new HttpMethod("PATCH"), Item(fileId), new { parentId = newParent });
        }
    }
}
