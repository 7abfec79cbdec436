using AlleTia.Uploaders.OneDrive.Enums;
using Alphaleonis.Win32.Filesystem;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ZalviRix.Core.Interfaces;

namespace ZalviRix.Uploaders.OneDrive
{
    /// <summary>
    /// OneDrive through Microsoft Graph (setting OneDriveApiBaseUrl, the ".../v1.0" root) with the
    /// task's saved token. Items are named by their ids; "root" is the top of the drive.
    /// </summary>
    public class OneDriveClient : CloudUploader
    {
        /// <param name="canInitialiceAsync">True leaves the sign-in to InitializeCredentialsAsync; false signs in here.</param>
        public OneDriveClient(IScheduledTask scheduledTask, bool canInitialiceAsync) : base(scheduledTask, "OneDriveApiBaseUrl")
        {
            CanInitialiceAsync = canInitialiceAsync;
            if (!canInitialiceAsync)
            {
                InitializeCredentials();
            }
        }

        private static string Item(string id) => "me/drive/items/" + (string.IsNullOrEmpty(id) ? "root" : id);

        private static JObject Conflict(NameConflictBehavior behavior) => new JObject { ["@microsoft.graph.conflictBehavior"] = JsonConvert.SerializeObject(behavior, new StringEnumConverter()).Trim('"') };

        public override async Task UpdateStorageInformationAsync()
        {
            var me = await SendAsync(HttpMethod.Get, "me");
            var quota = (await SendAsync(HttpMethod.Get, "me/drive"))["quota"];
            SetStorage((string)me["mail"] ?? (string)me["userPrincipalName"], (long)quota["used"], (long?)quota["total"]);
        }

        /// <summary>
        /// A name already taken in the parent gets renamed by OneDrive.
        /// </summary>
        public override async Task<string> CreateFolder(string foldername, string idfolderparent)
        {
            var folder = Conflict(NameConflictBehavior.Rename);
            folder["name"] = foldername;
            folder["folder"] = new JObject();
            return (string)(await SendAsync(HttpMethod.Post, Item(idfolderparent) + "/children", folder))["id"];
        }

        protected override async Task<Dictionary<string, string>> ListFoldersAsync(string idfolderparent)
        {
            return (await SendAsync(HttpMethod.Get, Item(idfolderparent) + "/children?$top=999"))["value"].Where(i => i["folder"] != null).ToDictionary(i => (string)i["id"], i => (string)i["name"]);
        }

        /// <summary>
        /// An upload session; a file of the same name is replaced.
        /// </summary>
        protected override async Task<string> UploadAsync(FileInfo file, string idFolderParent, long fragmentSize, CancellationToken cancellationToken)
        {
            var session = await SendAsync(HttpMethod.Post, $"{Item(idFolderParent)}:/{Uri.EscapeDataString(file.Name)}:/createUploadSession", new JObject { ["item"] = Conflict(NameConflictBehavior.Replace) });
            return (string)(await PutFragmentsAsync((string)session["uploadUrl"], file, fragmentSize, cancellationToken))["id"];
        }

        public override Task DeleteFile(string fileId) => SendAsync(HttpMethod.Delete, Item(fileId));

        protected override Task MoveAsync(string fileId, string oldParent, string newParent)
        {
            return SendAsync(new HttpMethod("PATCH"), Item(fileId), new { parentReference = new { id = newParent } });
        }
    }
}
