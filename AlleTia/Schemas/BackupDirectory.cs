/*
 * Lets the user pick files, folders or network shares through Windows Forms dialogs and saves each
 * choice for a schedule through DirectoriesService. Each saved record carries a BackupDirectory
 * serialized to JSON as its DirectoryInfo. Network folders get their path rebuilt with
 * Utils.GetNetWorkPath and may carry the user and password entered in F_NetworkCredentials.
 * GetSavedDirectoriesList reads the stored records back, filling only the fields a record holds.
 */
using ZalviRix.Core.Entities;
using ZalviRix.Core.Enumerations;
using ZalviRix.Local.Api.Client;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AlleTia.Schemas
{
    public class BackupDirectory
    {
        public long DirectoryId { get; set; } = 0;
        public string DirectoryPath { get; set; }
        public long Active { get; set; }
        public DateTime created { get; set; }
        public bool IsNetworkPath { get; set; } = false;
        public string DirectoryFilesDictionary { get; set; } = string.Empty;
        public string DirectoryFoldersDictionary { get; set; } = string.Empty;
        /// <summary>
        /// Filled from the stored record's JSON text when read back; it is an empty string when the
        /// record had none.
        /// </summary>
        public string DirectoryInfo { get; set; }
        public FileType Type { get; set; }
        public NetworkBackUpFolderCredentials NetworkBackUpFolderCredentials { get; set; }
        public bool DiferentialBackup { get; set; } = false;

        public string FolderDiferentialId { get; set; }

        /// <summary>
        /// Shows a file dialog for FileType.File and a folder dialog for any other type. It returns
        /// true only if the last create call gave a non-null result, and a cancelled dialog leaves
        /// it false.
        /// </summary>
        public static async Task<bool> AddNewBackupDirectory(int scheduleId, FileType fileType, bool diferentialFolderBackup = false)
        {
            bool allOk = false;

            DirectoriesService directoryService = new DirectoriesService();

            if (fileType == FileType.File)
            {
                OpenFileDialog ofd = new OpenFileDialog
                {
                    Title = "Seleccionar un archivo para respaldar",
                    FileName = ""
                };

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // Multiselect is not set, so FileNames holds the single chosen file, and allOk
                    // keeps the outcome of the last pass.
                    foreach (var fileName in ofd.FileNames)
                    {
                        // The serialized copy takes its path from GetNetWorkPath of the raw name
                        // and records Type, while the stored record's path comes from filePath
                        // below.
                        var newBackupdirectory = new BackupDirectory() { Active = 1, created = DateTime.Now.ToUniversalTime(), DirectoryPath = Utils.GetNetWorkPath(fileName), IsNetworkPath = Utils.IsNetworkFolder(fileName), NetworkBackUpFolderCredentials = null, Type = fileType, DiferentialBackup = diferentialFolderBackup };
                        var filePath = fileName;
                        // A network file's path becomes the GetNetWorkPath prefix plus everything
                        // from the first backslash; for example, Z:\Data\a.txt contributes
                        // \Data\a.txt.
                        if (Utils.IsNetworkFolder(fileName))
                            filePath = Utils.GetNetWorkPath(fileName) + fileName.Substring(fileName.IndexOf("\\"));

                        allOk = await directoryService.CreateAsync(scheduleId, new DirectoryCreate() { DirectoryPath = filePath, Active = 1, Created =DateTime.Now.ToUniversalTime().ToString(), DirectoryInfo = JsonConvert.SerializeObject(newBackupdirectory) }) != null;
                    }
                }
            }
            else
            {
                using (var fbd = new FolderBrowserDialog())
                {                       
                    DialogResult result = fbd.ShowDialog();


                    NetworkBackUpFolderCredentials networkBackUpFolderCredentials = null;

                    // A cancelled dialog or a blank path saves nothing, and the result stays
                    // false.
                    if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(fbd.SelectedPath))
                    {
                        if (Utils.IsNetworkFolder(fbd.SelectedPath))
                        {
                            // Credentials are requested only for network folders. If the form
                            // reports no connection, the folder is still saved with null
                            // credentials.
                            using (var networkCredentials = new F_NetworkCredentials(Utils.GetNetWorkPath(fbd.SelectedPath)))
                            {

                                networkCredentials.ShowDialog();

                                //network settings
                                if (networkCredentials._connected)
                                {
                                    var user = networkCredentials._user;
                                    var password = networkCredentials._password;

                                    networkBackUpFolderCredentials = new NetworkBackUpFolderCredentials { User = user, Password = password };
                                }

                                networkCredentials.Dispose();

                            }

                        }

                        // Here the serialized copy gets the rebuilt network path, while
                        // DirectoryCreate.DirectoryPath below keeps the path as selected. Type is
                        // not set, so it keeps its default.
                        var newBackupdirectory = new BackupDirectory() { Active = 1, created = DateTime.Now.ToUniversalTime(), DirectoryPath = Utils.IsNetworkFolder(fbd.SelectedPath) ? (Utils.GetNetWorkPath(fbd.SelectedPath) + fbd.SelectedPath.Substring(fbd.SelectedPath.IndexOf("\\"))) : fbd.SelectedPath, IsNetworkPath = Utils.IsNetworkFolder(fbd.SelectedPath), NetworkBackUpFolderCredentials = networkBackUpFolderCredentials, DiferentialBackup = diferentialFolderBackup };
                        var filePath = fbd.SelectedPath;

                        allOk = await directoryService.CreateAsync(scheduleId, new DirectoryCreate() { DirectoryPath = filePath, Active = 1, Created = DateTime.Now.ToUniversalTime().ToString(), DirectoryInfo = JsonConvert.SerializeObject(newBackupdirectory) }) != null;
                    }
                }
            }

            return allOk;
        }

        /// <summary>
        /// Saves a share typed into F_NetworkCredentials. It returns without saving when no path
        /// was chosen, when the path is not a network folder (after an error box), or when the form
        /// reports no connection.
        /// </summary>
        public static void AddNewNetworkDirectory(int scheduleId, FileType fileType, bool diferentialFolderBackup = false)
        {
            NetworkBackUpFolderCredentials networkBackUpFolderCredentials = null;

            var directoryPath = string.Empty;
            DirectoriesService directoryService = new DirectoriesService();

            using (F_NetworkCredentials networkCredentialsForm = new F_NetworkCredentials(""))
            {
                networkCredentialsForm.ShowDialog();
                if (networkCredentialsForm.SelectedPath == string.Empty)
                {
                    return;
                }

                if (!Utils.IsNetworkFolder(networkCredentialsForm.SelectedPath))
                {
                    MessageBox.Show("No es un directorio de red", "ZalviRix", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //network settings
                if (networkCredentialsForm._connected)
                {
                    var user = networkCredentialsForm._user;
                    var password = networkCredentialsForm._password;
                    directoryPath = networkCredentialsForm.SelectedPath;

                    networkBackUpFolderCredentials = new NetworkBackUpFolderCredentials { User = user, Password = password };
                }
                else
                {
                    // A share picked without a successful connection is not saved.
                    return;
                }

                networkCredentialsForm.Dispose();

            }

            var newBackupdirectory = new BackupDirectory() { Active = 1, created = DateTime.Now.ToUniversalTime(), DirectoryPath = directoryPath, IsNetworkPath = Utils.IsNetworkFolder(directoryPath), NetworkBackUpFolderCredentials = networkBackUpFolderCredentials, DiferentialBackup = diferentialFolderBackup };

            // Uses the blocking Create call, unlike CreateAsync above, and its result is not
            // checked.
            directoryService.Create(scheduleId, new DirectoryCreate() { DirectoryPath = directoryPath, Active = 1, Created = DateTime.Now.ToUniversalTime().ToString(), DirectoryInfo = JsonConvert.SerializeObject(newBackupdirectory) });
        }

        /// <summary>
        /// Deletes by id through DirectoriesService, passing 0 as the first argument; any exception
        /// from the service is rethrown with its stack intact.
        /// </summary>
        public static bool RemoveBackupDirectory(long DirectoryId)
        {
            bool result = false;
            try
            {
                DirectoriesService service = new DirectoriesService();
                service.Delete(0, DirectoryId);

            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Only id, path, Active, created and DirectoryInfo are filled, so the network flag,
        /// credentials and type are not restored here.
        /// </summary>
        public static List<BackupDirectory> GetSavedDirectoriesList(int scheduleId)
        {
            List<BackupDirectory> backupDirectoryList = new List<BackupDirectory>();

            var service = new DirectoriesService();
            var directoryList = service.Get(scheduleId);

            foreach (Directory d in directoryList.AsEnumerable())
            {
                DateTime created = DateTime.Now;
                // On failure, TryParse sets created to DateTime.MinValue, which replaces the
                // DateTime.Now starting value.
                DateTime.TryParse(d.Created, out created);
                // A null Active becomes 0, and a null DirectoryInfo becomes an empty string.
                backupDirectoryList.Add(new BackupDirectory { DirectoryId = d.DirectoryId, DirectoryPath = d.DirectoryPath, Active = d.Active.GetValueOrDefault(), created = created, DirectoryInfo = d.DirectoryInfo != null ? d.DirectoryInfo : string.Empty });
            }

            return backupDirectoryList;
        }
    }
}
