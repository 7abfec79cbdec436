/*
 * Runs one backup task from start to finish through ExecuteBackupAsync, which calls one helper per
 * kind of source. MakeSqlServerBackupsZipAndSend handles SQL Server. An inline loop over
 * IBackupResourceService handles other database resources. One method per company type handles
 * companies, and CreateDirectoryBackupAsync handles saved folders and files. Each helper writes
 * into a temp folder for this run, copies the output under the timestamped run folder in the local
 * or network backup path, uploads it through the shared ICloudProvider, and returns an IResult
 * that is appended to one list. Progress, partialProgress, DestinyFolderName and
 * CloudCurrentBackupFolderId are instance state that the helpers read and change, so
 * ExecuteBackupAsync must set them before the stages run. The collected list is saved on the
 * history entry, mailed as an HTML error table, and raised through BackupDoneEvent, while
 * OnProgressUploadFile streams text and byte progress to listeners.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZalviRix.BackupProcess.Interfaces;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Entities.Uploaders;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.Interfaces;
using ZalviRix.Core.NetFramework.EventArg;
using ZalviRix.Data;
using ZalviRix.Data.Interfaces;
using ZalviRix.Local.Api.Client;
using Alphaleonis.Win32;
using Alphaleonis.Win32.Filesystem;
using Alphaleonis.Win32.Vss;
using Ajuste_de_APIS.Utils;
using AlleTia.Backup;
using AlleTia.Commons;
using AlleTia.Contpaq;
using AlleTia.Schemas;
using AlleTia.Schemas.Result;
using Newtonsoft.Json;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using DriveInfo = Alphaleonis.Win32.Filesystem.DriveInfo;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;
using ZalviRix.Process.Services;

namespace AlleTia
{
    /// <summary>
    /// Runs one backup task: SQL Server databases, other database resources,
    /// accounting/payroll/sales companies and chosen folders or files, each copied to the local or
    /// network backup path and uploaded to the cloud provider. Progress, errors and the final
    /// summary are raised through events.
    /// </summary>
    public class AutomatedBackups : OperacionesHistorialRespaldos, IBackupProcess
    {
        #region Consts

        /// <summary>
        /// 4194304 bytes is 4 MiB (4 × 1024 × 1024). Files strictly smaller than this use the
        /// small-file upload calls. Files of exactly this size or larger go through
        /// UploadFileAsync.
        /// </summary>
        private const long smallFileMaxLength = 4194304;

        #endregion

        private string logFileName = "";

        /// <summary>
        /// sendedFiles keeps counting across every directory in the run, while
        /// totalFilesInDirectory is reset for each top-level local directory. The "n/total" text
        /// shown during uploads mixes the two.
        /// </summary>
        private int totalFilesInDirectory, sendedFiles;

        /// <summary>
        /// Loaded once, when the instance is constructed. It supplies the operations drive for temp
        /// folders and free-space checks, the notification switch and recipients, the computer
        /// alias, and the ZipCompanyBackups flag read by every company helper.
        /// </summary>
        private readonly GeneralConfiguration generalConfigs = new GeneralConfigurationsService().Get();

        private readonly IScheduleService _scheduleService = new ScheduleService();
        /// <summary>
        /// Lists the database resources of the task that are not SQL Server and writes a dump file
        /// for each one into a folder the caller gives. Only the second database stage of
        /// ExecuteBackupAsync uses it.
        /// </summary>
        private readonly IBackupResourceService _backupResourcesService = new BackupResourceService();
        /// <summary>
        /// Used by CreateDirectoryBackupAsync to read a saved directory entry and to write its
        /// differential-sync state back, so that the next run can compare against it.
        /// </summary>
        private readonly IDirectoriesService _directoriesService = new DirectoriesService();
        /// <summary>
        /// Holds every company temp folder path that CreateTemporalLocalFolder returned for this
        /// instance. A path already in the list makes the next request for the same name and type
        /// get a suffixed folder. Nothing in this class clears the list.
        /// </summary>
        private readonly List<string> createdCompaniesDirectories = new List<string>();
        /// <summary>
        /// Keys are lowercased (company name, product type) pairs. _contadorCompartido counts how
        /// many times each pair has appeared in this instance's run.
        /// </summary>
        private readonly HashSet<Tuple<string, string>> _registroCompartido = new HashSet<Tuple<string, string>>();
        private readonly Dictionary<Tuple<string, string>, int> _contadorCompartido = new Dictionary<Tuple<string, string>, int>();
        /// <summary>
        /// The amount added to Progress for each item of the stage that is running. Each stage
        /// reassigns it before its loop (34 divided by the resource count, the company share
        /// divided by the company count, or 10 divided by the directory count). Stages run one
        /// after another, so one field serves all of them.
        /// </summary>
        private decimal partialProgress;
        private BackupConfiguration _configs;
        /// <summary>
        /// Decides the behaviour reserved for Automated runs: finding or creating the per-task
        /// cloud folder, creating the timestamped run folder, both prunes, and forwarding
        /// byte-level upload progress.
        /// </summary>
        private readonly BackupTypeEnum _backupType;
        /// <summary>
        /// Set once per ExecuteBackupAsync call, before any stage runs. CopyToLocalBackupPath,
        /// CreateDirectoryBackupAsync, CreateReportsFolderBackup and the company path in
        /// ExecuteBackupAsync all build "&lt;local path&gt;\&lt;this name&gt;" from it.
        /// </summary>
        private string DestinyFolderName { get; set; }
        private ICloudProvider CloudDrive { get; set; }
        /// <summary>
        /// The cloud parent for database, company, report and directory uploads. An Automated run
        /// replaces it with the id of the new run folder. For other run types it keeps its default
        /// empty string unless something sets it through the public setter.
        /// </summary>
        public string CloudCurrentBackupFolderId { get; set; } = "";
        /// <summary>
        /// The overall 0–100 value sent as StepProgress. Helpers add their per-item share to it,
        /// and ExecuteBackupAsync sets it to fixed checkpoints between stages.
        /// </summary>
        public decimal Progress { get; set; }

        /// <summary>
        /// Only stores its arguments; no backup work starts until ExecuteBackupAsync is called.
        /// </summary>
        public AutomatedBackups(BackupConfiguration configurations, BackupTypeEnum backupType, ICloudProvider cloudProvider)
        {
            _configs = configurations;
            _backupType = backupType;
            CloudDrive = cloudProvider;
        }

        /// <summary>
        /// Fixed order of stages: check the cloud session, connect the network backup path, prepare
        /// cloud folders and prune old backups, refresh companies, SQL Server, other database
        /// resources, companies, directories, temp cleanup, second prune, history close, email.
        /// Each stage is skipped once cancellation is requested, but cleanup, history and email
        /// always run.
        /// </summary>
        public async Task<BackupProcessResult> ExecuteBackupAsync(string backupName, CancellationToken cancellationToken)
        {
            // keepLocalBackupCopy and onlyLocalBackup are independent. A run can keep a local copy
            // and also upload, keep only a local copy, or only upload. onlyLocalBackup alone turns
            // off every cloud call below.
            var keepLocalBackupCopy = _configs.EnableLocalBackup;
            // Every run folder and the local pruning live under this per-task path. For example,
            // LocalBackupPath "D:\Respaldos" and backupName "Diario" give "D:\Respaldos\Diario".
            var localBackUpPath = Path.Combine(_configs.LocalBackupPath, backupName);
            // One keep-count serves both the cloud and the local pruning in DeleteObsolteBackups.
            var backupsToKeep = _configs.MaximumBackups;
            bool onlyLocalBackup = _configs.OnlyLocalBackup;
            // The id of the task's cloud folder (or the machine folder). It stays empty for
            // local-only runs and is the parent that both prunes clean.
            var backupNameFolderId = string.Empty;
            // Each run gets its own temp folder: <operations
            // drive>\ZalviRix_Temporales\<backupName>\<first 5 characters of a new GUID>. The
            // parent (per task) is the folder emptied before and after the run.
            var baseTemporalBackupPath = Path.Combine(generalConfigs.LogicalDriveForOperations, "ZalviRix_Temporales", backupName, Guid.NewGuid().ToString().Substring(0, 5));
            // The configured service value, passed to history registration and to pruning. The
            // folder path formats below are chosen by CloudDrive.CloudService instead.
            var cloudService = _configs.CloudDrive;
            // Holds one IResult per stage, plus one per caught failure. This single list is stored
            // as JSON on the history entry, turned into the email error table, raised with
            // BackupDone, and returned.
            List<ZalviRix.Core.Interfaces.IResult> BackUpResult = new List<ZalviRix.Core.Interfaces.IResult>();

            // The history entry is registered before the session check, so a run that fails
            // immediately still has a record.
            var idBackupOperation = await RegisterNewBackupOperation(cloudService, CloudCurrentBackupFolderId, _configs.BackupConfigurationId, onlyLocalBackup ? "Solo respaldo local" : CloudDrive.EmailAccount);
            // Local-only runs skip the session check, so a signed-out provider does not stop them.
            if (!onlyLocalBackup)
            {
                try
                {
                    // Called for its side effect: if the provider throws here, or reports no
                    // account, the run stops with one error result and CompletedSuccessfully =
                    // false.
                    CloudDrive.IsInitialized();
                    if (CloudDrive.EmailAccount == null)
                    {
                        throw new Exception($"La cuenta de almacenamiento externo asociada a la tarea {backupName} ha fallado, deberá volver a iniciar su sesión.");
                    }
                }
                catch (Exception ex)
                {
                    // The failure text is sent to listeners, followed by a note that another
                    // attempt comes in 5 minutes. The retry itself is not scheduled anywhere in
                    // this method.
                    var Message = ex.Message;
                    OnProgressUploadFile(0, 0, "", Message);
                    OnProgressUploadFile(0, 0, "", "Se intentará de nuevo en 5 minutos.");

                    Commons.Logger.WriteInApplicactionLog(Message);
                    Commons.Logger.WriteExceptionInLog(ex);
                    // The exception is serialized with Json.NET into the ErrorItem. SendEmail
                    // later deserializes that text back into an Exception to show only its
                    // Message.
                    BackUpResult.Add(new OperationResult
                    {
                        HadErrors = true,
                        ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem(Message, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup) }
                    });
                    // BackupDone is raised even on this early exit, so listeners always receive
                    // exactly one completion per call.
                    BackupDone(_configs.BackupConfigurationId, backupName, BackUpResult, cancellationToken.IsCancellationRequested);
                    // This exit comes before DestinyFolderName is set and before the first temp
                    // cleanup, so the run leaves nothing on disk and touches nothing there.
                    return new BackupProcessResult() { CompletedSuccessfully = false, ResultsList = BackUpResult };
                }
            }
            // Used both for the run folder name and as the start time in the email. The end time
            // is read separately when the mail body is built.
            DateTime startExecutionTime = DateTime.Now;
            // Stays empty for local-only runs. CreateDirectoryBackupAsync receives it as the
            // parent of the differential "Respaldo de Directorios Actualizables" folder, which is
            // shared across runs.
            var CloudMainFolderMachineId = string.Empty;

            // "Respaldo_" + 19-character timestamp = 28 characters. DeleteBackupsInLocalStorage
            // only considers local folders that match exactly this length and prefix.
            DestinyFolderName = "Respaldo_" + startExecutionTime.ToString("yyyy_MM_dd_HH_mm_ss");
            // These texts, like every progress message, go only to UploadOnProgress listeners.
            // Lines written to the application log are written separately.
            OnProgressUploadFile(0, 0, "", "Inicia proceso de respaldo");
            OnProgressUploadFile(0, 0, "", "Eliminando temporales de respaldo...");
            // Clears leftovers of earlier runs of this task, not only this run's GUID folder.
            DoTemporalFolderCleanings(Directory.GetParent(baseTemporalBackupPath).FullName);

            // A failed network connection is only reported. The run continues, and later copies to
            // that path record their own errors.
            if (_configs.EnableLocalBackup && Utils.IsNetworkFolder(_configs.LocalBackupPath))
            {
                /// Verificar la conexión al directorio de red solo si está marcado en el mismo la opción de realizar respaldo
                /// local y la ruta elegida es de red.
                var connectToNetworkDriveText = "Conectando a directorio de red para respaldo local...";
                OnProgressUploadFile(0, 0, "", connectToNetworkDriveText);
                Commons.Logger.WriteInApplicactionLog(connectToNetworkDriveText);
                // The result only decides which message is shown. Nothing later reads it, and each
                // copy to the share opens its own connection.
                var networkBackUpPathConnection = Utils.ConnectToNetworkDrive(_configs.LocalBackupPath, _configs.NetworkBackUpFolderCredentials.User, _configs.NetworkBackUpFolderCredentials.Password);
                if (networkBackUpPathConnection)
                {
                    var connectedMessage = "Conexión a directorio de red correcta.";
                    OnProgressUploadFile(0, 0, "", connectedMessage);
                    Commons.Logger.WriteInApplicactionLog(connectedMessage);
                }
                else
                {
                    var notConnectedMessage = "No fue posible la conexión de red con el directorio: " + _configs.LocalBackupPath + ".";
                    OnProgressUploadFile(0, 0, "", notConnectedMessage);
                    Commons.Logger.WriteInApplicactionLog("Error: " + notConnectedMessage);
                }
            }

            // Assigned only inside stages that cancellation can skip. DeletingLocalTemporalBackups
            // receives whatever value they hold when cleanup runs.
            var SqlServerBackupstemporalLocalFolder = "";
            var companiesBackupFolder = "";

            #region Process

            // Progress is a 0–100 value. The stages below add fixed shares to it: 34 for SQL
            // Server, 34 for other databases, 36–97 for companies, then it is set to 60, 98, 99
            // and 100.
            Progress = 1;
            // The bar starts at 1 so that listeners see the run begin before any stage adds to it.
            OnProgressUploadFile(0, 0, "", "", Progress);
            /// Check for Connection
            if (!onlyLocalBackup)
            {
                // The resulting cloud tree is "<MachineName>_RespaldosAutomaticos" /
                // "<backupName>" / "Respaldo_<timestamp>". The top-level lookup passes an empty
                // parent.
                try
                {
                    /// Se valida que exita la carpeta Machine.-RespaldosAutomaticos o se crea.-
                    CloudMainFolderMachineId = CloudDrive.GetFolderId(Environment.MachineName + "_RespaldosAutomaticos", string.Empty);

                    if (string.IsNullOrEmpty(CloudMainFolderMachineId))
                    {
                        // CreateFolder returns the new folder's id. That id is the parent for
                        // every later lookup in this block.
                        CloudMainFolderMachineId = await CloudDrive.CreateFolder(Environment.MachineName + "_RespaldosAutomaticos", "");
                    }

                    // Non-automated runs keep the machine folder as their parent, because the task
                    // subfolder is only resolved for Automated runs.
                    backupNameFolderId = CloudMainFolderMachineId;
                    /// Se valida que exista el folder con el nombre de la tarea

                    if (!string.IsNullOrEmpty(backupName) && _backupType == BackupTypeEnum.Automated)
                    {
                        var folderIdPath = backupName;
                        // Each provider expects a different form of path for the lookup: a plain
                        // name, "<parentId>/<name>", "<parentId><name>" with no separator, or
                        // "<MachineName>_RespaldosAutomaticos/<name>".
                        if (CloudDrive.CloudService == CloudService.OneDrive)
                        {
                            folderIdPath = CloudMainFolderMachineId + "/" + backupName;
                        }
                        if (CloudDrive.CloudService == CloudService.AmazonS3)
                        {
                            folderIdPath = CloudMainFolderMachineId + backupName;
                        }
                        if (CloudDrive.CloudService == CloudService.ZalviRixDrive)
                        {
                            folderIdPath = Environment.MachineName + "_RespaldosAutomaticos/" + backupName;
                        }
                        // The machine folder id is passed as the parent in every case, alongside
                        // the path built above for the provider.
                        var folderId = CloudDrive.GetFolderId(folderIdPath, CloudMainFolderMachineId);
                        if (!string.IsNullOrEmpty(folderId))
                        {
                            backupNameFolderId = folderId;
                        }
                        else
                        {
                            // When the task folder is missing it is created under the machine
                            // folder, so the first Automated run of a task builds the full tree.
                            backupNameFolderId = await CloudDrive.CreateFolder(backupName, CloudMainFolderMachineId);
                        }
                    }

                    /// Se borran los backups más antiguos con forme a la configuración hecha por el usuario
                    /// Se borran también de cloud (si es un respaldo del tipo Automatizado)
                    if (_backupType == BackupTypeEnum.Automated)
                    {
                        OnProgressUploadFile(0, 0, "", "Eliminando respaldos obsoletos...");
                        // Pruning runs before this run's folder is created, so the new folder
                        // cannot be counted among the backups to keep or delete.
                        DeleteObsolteBackups(cloudService, keepLocalBackupCopy, localBackUpPath, backupsToKeep, onlyLocalBackup, ref BackUpResult, backupNameFolderId, (int)idBackupOperation, cancellationToken);
                    }

                    if (_backupType == BackupTypeEnum.Automated)
                    {
                        // Only Automated runs create a timestamped run folder. For other types,
                        // CloudCurrentBackupFolderId keeps whatever value the caller assigned.
                        CloudCurrentBackupFolderId = await CloudDrive.CreateFolder(DestinyFolderName, backupNameFolderId);
                    }
                    // Stores the run's cloud folder id on the history entry created at the start;
                    // it is empty when the run is local only.
                    await UpdateBackupOperation(CloudCurrentBackupFolderId, idBackupOperation, "");

                    // Subscribed only after the folders exist, so folder-creation failures above
                    // never produce byte-progress events.
                    CloudDrive.FileUploadOnProgress += Upload_ProgressChanged;
                }
                catch (Exception ex)
                {
                    // Failures in the folder lookups, the folder creation or the history update
                    // end the run here, just as a failed session check does. The temp folder was
                    // already emptied, and the final cleanup and the email do not run on this
                    // path. Pruning failures do not reach this catch, because DeleteObsolteBackups
                    // records its own errors.
                    var Message = "No se generó el respaldo, no fue posible crear los directorios para respaldar en la nube.";
                    OnProgressUploadFile(0, 0, "", Message);
                    OnProgressUploadFile(0, 0, "", "Se intentará de nuevo en 5 minutos.");
                    Commons.Logger.WriteInApplicactionLog(Message);
                    Commons.Logger.WriteExceptionInLog(ex);
                    BackUpResult.Add(new OperationResult
                    {
                        HadErrors = true,
                        ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem(Message, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup) }
                    });
                    BackupDone(_configs.BackupConfigurationId, backupName, BackUpResult, cancellationToken.IsCancellationRequested);
                    return new BackupProcessResult() { CompletedSuccessfully = false, ResultsList = BackUpResult };
                }
            }

            /////Agregar las nuevas empresas antes de hacer el respaldo
            if (_configs.AutomaticAddCompanies)
            {
                OnProgressUploadFile(0, 0, "", "Actualizando empresas...");
                // Connection strings are read before the try, so a failure reading them is not
                // caught here and stops the whole method.
                var connectionStrings = await new ScheduleService().GetConnectionStringInTask(_configs.BackupConfigurationId);
                try
                {
                    // Registers the companies of every product found through the task's connection
                    // strings. A failure is recorded, and the run continues with the company list
                    // as it was.
                    Contpaq.Utils.RegisterAllProductCompanies(_configs.BackupConfigurationId, connectionStrings);
                    OnProgressUploadFile(0, 0, "", "Empresas Actualizadas...");
                }
                catch (Exception ex)
                {
                    var Message = "No fue posible realizar la actualización de la lista de empresas.";
                    OnProgressUploadFile(0, 0, "", Message);
                    Commons.Logger.WriteExceptionInLog(ex, Message);
                    OnProgressUploadFile(0, 0, "Error: ", ex.Message);
                    BackUpResult.Add(new OperationResult
                    {
                        HadErrors = true,
                        ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem(Message, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup) }
                    });
                }
            }

            // taskData supplies the SQL Server databases, directories and companies counted by the
            // stages below.
            var taskData = await _scheduleService.GetByIdAsync(_configs.BackupConfigurationId);

            // The bar is put back to 1 after the setup steps. The database and company helpers
            // then add their shares on top of this value.
            Progress = 1;
            OnProgressUploadFile(0, 0, "", "", Progress);


            /// Check if need make SqlServer Dps
            if (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // The SQL Server work folder is "<run temp>\sqldb".
                    // MakeSqlServerBackupsZipAndSend creates it only when the task has at least
                    // one database.
                    SqlServerBackupstemporalLocalFolder = Path.Combine(baseTemporalBackupPath, "sqldb");

                    // The helper traps its own failures and returns a result. This catch only sees
                    // failures raised before or around the call.
                    var sqlServerBackupsResult = await MakeSqlServerBackupsZipAndSend(SqlServerBackupstemporalLocalFolder, keepLocalBackupCopy, localBackUpPath, taskData.SqlDatabases, onlyLocalBackup, cancellationToken);
                    BackUpResult.Add(sqlServerBackupsResult);
                }
                catch (Exception ex)
                {
                    Commons.Logger.WriteInApplicactionLog(JsonConvert.SerializeObject(ex));
                    OnProgressUploadFile(0, 0, "Error: ", ex.Message);
                    BackUpResult.Add(new OperationResult
                    {
                        HadErrors = true,
                        ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem($"Error en el proceso de llamada de creación de respaldo de bases de datos SQL Server.", JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup) }
                    });
                }
            }

            // Declared outside the stage so that its count can size the company progress share
            // later. If this stage is skipped, or throws before the list loads, it stays empty and
            // counts as zero resources.
            IEnumerable<BackupResource> backaAppsResuorceList = new List<BackupResource>();
            /// Check if nedd make MySQL DBs
            var idFolderParent = "";
            if (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // Dumps for these resources go to "<run temp>\mysqldb". The folder is created
                    // before the list is read, so it exists even when the task has no such
                    // resources; the final task-level cleanup removes it.
                    var mySQLDbtemporalLocalFolder = Path.Combine(baseTemporalBackupPath, "mysqldb");
                    // One result object gathers the errors of every resource in this stage. It is
                    // added to BackUpResult once, after the loop.
                    var mysqlBackupsResult = new Schemas.Result.SqlServerBackupResult();
                    idFolderParent = "";
                    backaAppsResuorceList = new List<BackupResource>();

                    if (!Directory.Exists(mySQLDbtemporalLocalFolder))
                    {
                        Directory.CreateDirectory(mySQLDbtemporalLocalFolder);
                    }

                    backaAppsResuorceList = await _backupResourcesService.GetListByIdAsync(_configs.BackupConfigurationId);

                    if (backaAppsResuorceList.Any())
                    {
                        // The 34-point share is split evenly across resources. For example, 4
                        // resources add 8.5 each.
                        partialProgress = 34M / (backaAppsResuorceList.Count() == 0 ? 1 : backaAppsResuorceList.Count());
                        // itemsTotal is the count across all resource types, so the "(i/n)" prefix
                        // runs over the whole list and does not restart for each type.
                        int itemsTotal = backaAppsResuorceList.Count();
                        int itemsProcessed = 0;

                        // Ordered by type so the "started" header at the top of the loop is shown
                        // once per type, not once per resource.
                        var backupResourcesOrdered = backaAppsResuorceList.OrderBy(c => c.ResourceTypeId).ToList();
                        if (backupResourcesOrdered != null)
                        {
                            string textToShow = "";
                            //Hacer respaldos de bases de datos
                            foreach (var database in backupResourcesOrdered)
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    break;
                                }
                                // The bar moves before the resource is processed, so a resource
                                // that is skipped or fails still uses up its share. With 4
                                // resources, the bar reaches 1 + 34 = 35 by the last one.
                                itemsProcessed++;
                                Progress += partialProgress;
                                OnProgressUploadFile(0, 0, "", "", Progress);
                                string backupPath = string.Empty;
                                // Only announces a type when it differs from the previous one;
                                // this relies on the ordering above.
                                if (textToShow != TextProvider.Get("Process.FullCopy.StartProcessMessage.Default", database.ResourceTypeName))
                                {
                                    textToShow = TextProvider.Get("Process.FullCopy.StartProcessMessage.Default", database.ResourceTypeName);
                                    OnProgressUploadFile(0, 0, "", textToShow);
                                }

                                try
                                {
                                    // For example, the second of five resources is shown with the
                                    // prefix "(2/5)" before the localized start text.
                                    var onProgressToShow = $"({itemsProcessed}/{itemsTotal}) " + TextProvider.Get("Process.FullCopy.DataBases.Started", database.DatabaseName);
                                    OnProgressUploadFile(0, 0, "", onProgressToShow);
                                    // Returns the path of the dump written into the mysqldb
                                    // folder. A null or empty value means that no file was
                                    // produced.
                                    backupPath = await _backupResourcesService.CreateBackUpAsync(database, mySQLDbtemporalLocalFolder);

                                    // A missing path skips this resource. It is recorded as an
                                    // error, and the result is also flagged with
                                    // CanceledByCancelationToken.
                                    if (backupPath == null || backupPath == string.Empty)
                                    {
                                        var errorMessage = TextProvider.Get("Process.FullCopy.DataBases.Errors.CantCreate", database.ResourceTypeName, database.DatabaseName);
                                        mysqlBackupsResult.CanceledByCancelationToken = true;
                                        Commons.Logger.WriteInApplicactionLog(errorMessage);
                                        OnProgressUploadFile(-1, -1, "", errorMessage);
                                        mysqlBackupsResult.HadErrors = true;
                                        mysqlBackupsResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, string.Empty, (int)ErrorTypesEnum.Backup));
                                        continue;
                                    }

                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        break;
                                    }

                                    FileInfo dbProcessResultFile = new FileInfo(backupPath);
                                    // Outputs that are not zip files are compressed and the
                                    // original file is removed. If compression fails, backupPath
                                    // still points to the original file, and that file is what
                                    // gets copied and uploaded.
                                    if (dbProcessResultFile.Extension.ToLower() != ".zip")
                                    {
                                        try
                                        {
                                            // Zip.ZipBackupFile returns the path of the zip it
                                            // created. The original file is deleted only after
                                            // that call returns, so a failed zip keeps the
                                            // original in place.
                                            var comprimingFileMessage = TextProvider.Get("CompressionMessages.InProgress", new System.IO.FileInfo(backupPath).Name);
                                            OnProgressUploadFile(0, 0, "", comprimingFileMessage);
                                            var zipFile = Zip.ZipBackupFile(new System.IO.FileInfo(backupPath));
                                            // Delete txt Original file
                                            if (File.Exists(backupPath))
                                            {
                                                File.Delete(backupPath);
                                            }
                                            backupPath = zipFile;
                                        }
                                        catch (Exception exceptionComprimingFile)
                                        {
                                            // The message names the unzipped path, which is the
                                            // file copied and uploaded next.
                                            var errorMessage = TextProvider.Get("CompressionMessages.Failed", backupPath);
                                            Commons.Logger.WriteInApplicactionLog(errorMessage + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(exceptionComprimingFile));
                                            OnProgressUploadFile(-1, -1, "", errorMessage);
                                            mysqlBackupsResult.HadErrors = true;
                                            mysqlBackupsResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(exceptionComprimingFile), (int)ErrorTypesEnum.Backup));
                                        }
                                    }
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        break;
                                    }

                                    // Built after compression, so it describes the file actually
                                    // sent. After a successful zip, its Name is the zip's name.
                                    var file = new System.IO.FileInfo(backupPath);

                                    // The network connection is held open only for the duration of
                                    // the copy.
                                    if (keepLocalBackupCopy)
                                    {
                                        if (Utils.IsNetworkFolder(localBackUpPath))
                                        {
                                            // The credentials come from the task's network
                                            // backup-path settings, not from the resource.
                                            NetworkCredential networkBackUpFolderCredentials = new NetworkCredential
                                            {
                                                Password = _configs.NetworkBackUpFolderCredentials.Password,
                                                UserName = _configs.NetworkBackUpFolderCredentials.User
                                            };
                                            using (new NetworkConnection(localBackUpPath, networkBackUpFolderCredentials))
                                            {
                                                // The helper adds copy errors to mysqlBackupsResult
                                                // instead of throwing. The file lands in "Respaldos
                                                // de bases de datos" inside the run folder.
                                                CopyToLocalBackupPath(localBackUpPath, ref mysqlBackupsResult, file, mySQLDbtemporalLocalFolder, FileType.Archive);
                                            }
                                        }
                                        else
                                        {
                                            CopyToLocalBackupPath(localBackUpPath, ref mysqlBackupsResult, file, mySQLDbtemporalLocalFolder, FileType.Archive);
                                        }
                                    }



                                    try
                                    {
                                        if (!onlyLocalBackup)
                                        {
                                            if (cancellationToken.IsCancellationRequested)
                                            {
                                                break;
                                            }
                                            // With no run folder (non-automated runs),
                                            // idFolderParent keeps its previous value, which
                                            // starts as an empty string.
                                            if (!string.IsNullOrEmpty(CloudCurrentBackupFolderId))
                                            {
                                                // TextProvider builds the folder name from the
                                                // resource type name, so each database type gets its
                                                // own folder under the run folder.
                                                var dbFolder = TextProvider.Get("Process.FullCopy.CloudDirectoryNames.DatabaseFolder", database.ResourceTypeName);
                                                idFolderParent = CloudDrive.GetFolderId(dbFolder, CloudCurrentBackupFolderId);
                                                if (string.IsNullOrEmpty(idFolderParent))
                                                {
                                                    idFolderParent = await CloudDrive.CreateFolder(dbFolder, CloudCurrentBackupFolderId);
                                                }
                                                // MariaDB and MySQL get an extra subfolder level:
                                                // the host's friendly name for MariaDB, and "Puerto
                                                // <port>" for MySQL. Other types upload directly
                                                // into the database-type folder.
                                                if (database.ResourceTypeId < (int)ResurceKindEnum.Postgres)
                                                {
                                                    var folderName = string.Empty;
                                                    switch (database.ResourceTypeId)
                                                    {
                                                        case (int)ResurceKindEnum.MariaDb:
                                                            folderName = SqlHelper.GetInstanceFriendlyName(database.HostAddress);
                                                            break;
                                                        case (int)ResurceKindEnum.MySql:
                                                            folderName = $"Puerto {database.HostPort}";
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                    var sqlInstanceFolder = CloudDrive.GetFolderId(folderName, idFolderParent);
                                                    if (string.IsNullOrEmpty(sqlInstanceFolder))
                                                    {
                                                        idFolderParent = await CloudDrive.CreateFolder(folderName, idFolderParent);
                                                    }
                                                    else
                                                    {
                                                        idFolderParent = sqlInstanceFolder;
                                                    }
                                                }
                                            }
                                            // Both texts are resolved before the upload; the
                                            // success text is only sent after UploadFileAsync
                                            // returns without throwing.
                                            var sendingToCloudMessage = TextProvider.Get("CloudMessage.SentDatabase.InProgess", file.Name);
                                            OnProgressUploadFile(0, 0, "", sendingToCloudMessage);
                                            var successSentMessage = TextProvider.Get("CloudMessage.SentDatabase.Success", database.ResourceTypeName, file.Name);
                                            // The cancellation token is passed down, so a cancel
                                            // can abort an upload in progress; the exception is
                                            // caught just below as a failed send.
                                            await CloudDrive.UploadFileAsync(backupPath, idFolderParent, null, cancellationToken);
                                            OnProgressUploadFile(0, 0, "", successSentMessage);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        var errorSendingToCloudMessage = TextProvider.Get("CloudMessage.SentDatabase.Failed", database.ResourceTypeName);
                                        OnProgressUploadFile(0, 0, "", errorSendingToCloudMessage);
                                        Commons.Logger.WriteInApplicactionLog(errorSendingToCloudMessage + ", detalle del error: " + JsonConvert.SerializeObject(ex));
                                        mysqlBackupsResult.HadErrors = true;
                                        mysqlBackupsResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorSendingToCloudMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                                    }

                                }
                                catch (Exception ex)
                                {
                                    // Failures outside the inner try blocks, such as
                                    // CreateBackUpAsync throwing, are written to the exception log
                                    // only. They add nothing to mysqlBackupsResult, and the loop
                                    // moves on to the next resource.
                                    Commons.Logger.WriteExceptionInLog(ex, "Error durante el proceso de respaldo.");
                                }
                            }
                        }

                        // Added only when there was at least one resource, so an empty list leaves
                        // no entry in the results.
                        BackUpResult.Add(mysqlBackupsResult);
                    }
                }
                catch (Exception ex)
                {
                    // Covers failures in creating the mysqldb folder and in loading the resource
                    // list. These become a separate error result rather than part of the stage's
                    // result.
                    Commons.Logger.WriteInApplicactionLog(JsonConvert.SerializeObject(ex));
                    OnProgressUploadFile(0, 0, "Error: ", ex.Message);
                    BackUpResult.Add(new OperationResult
                    {
                        HadErrors = true,
                        ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem($"Error en el proceso de llamada de creación de respaldo de bases de datos MySQL.", JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup) }
                    });
                }
            }

            if (!cancellationToken.IsCancellationRequested)
            {
                // The companies temp folder is created even when there are no companies;
                // DeletingLocalTemporalBackups removes it later.
                companiesBackupFolder = Path.Combine(baseTemporalBackupPath, "Empresas");
                //Check if need make company Dps
                Directory.CreateDirectory(companiesBackupFolder);
                try
                {
                    // The number of companies saved on the task, of every product type. It sizes
                    // the per-company share and decides whether the reports folder is backed up.
                    var totalBackups = 0;

                    // The company share of the bar grows when other stages are empty. It is 97
                    // with no databases and no directories, 60 with directories but no databases,
                    // 62 with databases but no directories, and 36 otherwise. For example, 36
                    // across 4 companies adds 9 per company.
                    decimal companiesProgressShare = 36;
                    if (taskData.SqlDatabases.Count == 0 && backaAppsResuorceList.Count() == 0 && taskData.Directories.Count == 0)
                    {
                        companiesProgressShare = 97;
                    }
                    if (taskData.SqlDatabases.Count == 0 && backaAppsResuorceList.Count() == 0 && taskData.Directories.Count > 0)
                    {
                        companiesProgressShare = 60;
                    }
                    // Evaluated last, so when any database exists it overrides the earlier
                    // assignments. With databases and directories both present, the value stays at
                    // 36.
                    if (taskData.SqlDatabases.Count > 0 || backaAppsResuorceList.Count() > 0)
                    {
                        if (taskData.Directories.Count == 0)
                        {
                            companiesProgressShare = 62;
                        }
                    }

                    totalBackups = taskData.Companies.Count();
                    // Dividing by 1 when there are no companies avoids a division by zero; the
                    // share is then simply never used.
                    partialProgress = companiesProgressShare / (totalBackups == 0 ? 1 : totalBackups);

                    if (totalBackups > 0)
                    {
                        OnProgressUploadFile(0, 0, string.Empty, "Creando respaldo de folder de reportes...");
                        // The reports zip is built inside companiesBackupFolder before any company
                        // is processed. Its result is added even when no reports folder exists, in
                        // which case it carries no error.
                        var createReportsFolderResult = await CreateReportsFolderBackup(cloudService, keepLocalBackupCopy, localBackUpPath, onlyLocalBackup, companiesBackupFolder, totalBackups, cancellationToken);
                        BackUpResult.Add(createReportsFolderResult);
                    }

                    // <local backup path>\<run folder>\Respaldo de empresas, passed as each company
                    // helper's localBackUpPath.
                    var companiesLocalBackupPath = localBackUpPath + "\\" + DestinyFolderName + "\\Respaldo de empresas";
                    // Check Contabilidad Datbases
                    var companyBackupResult = await CreateLocalContabilidadBackups(companiesBackupFolder, companiesLocalBackupPath, onlyLocalBackup, keepLocalBackupCopy, _configs.CopyCompacCompanyFolder, cancellationToken);
                    BackUpResult.Add(companyBackupResult);

                    /// Check if need create Nominas backup
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        var nominasBackupResult = await CreateLocalNominasBackups(companiesBackupFolder, companiesLocalBackupPath, onlyLocalBackup, keepLocalBackupCopy, _configs.CopyCompacCompanyFolder, cancellationToken);
                        BackUpResult.Add(nominasBackupResult);
                    }

                    /// Check if need make AdminPaq backup
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        var adminPaqResult = await CreateLocalAdminPaqBackups(companiesBackupFolder, companiesLocalBackupPath, onlyLocalBackup, keepLocalBackupCopy, _configs.CopyCompacCompanyFolder, cancellationToken);
                        BackUpResult.Add(adminPaqResult);
                    }

                    /// Check if need make ComercialPremium Backup
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        var comercialPremiumResult = await CreateLocalComercialPremiumBackups(companiesBackupFolder, companiesLocalBackupPath, onlyLocalBackup, keepLocalBackupCopy, _configs.CopyCompacCompanyFolder, cancellationToken);
                        BackUpResult.Add(comercialPremiumResult);
                    }

                    /// Check if need make ComercialPro Backup
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        var comercialProResult = await CreateComercialProBackup(companiesBackupFolder, companiesLocalBackupPath, onlyLocalBackup, keepLocalBackupCopy, _configs.CopyCompacCompanyFolder, cancellationToken);
                        BackUpResult.Add(comercialProResult);
                    }
                }
                catch (Exception ex)
                {
                    Commons.Logger.WriteInApplicactionLog(JsonConvert.SerializeObject(ex));
                    OnProgressUploadFile(0, 0, "Error: ", ex.Message);
                    BackUpResult.Add(new OperationResult
                    {
                        HadErrors = true,
                        ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem($"Error en el proceso de llamada de creación de respaldo de empresas.", JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup) }
                    });
                }
            }

            /// Check if any Directory creation dps are needed
            Progress = 60;
            OnProgressUploadFile(0, 0, "", "", Progress);
            // Computed even when the directory stage is skipped, so cleanup always receives a real
            // path to check.
            var directoryTemporalBackupPath = Path.Combine(baseTemporalBackupPath, "directorios");
            if (!cancellationToken.IsCancellationRequested)
            {
                // The same temp path is passed both as TemporalBackupFolder and as
                // directoryTemporalBackupPath.
                var directoryResult = await CreateDirectoryBackupAsync(keepLocalBackupCopy, localBackUpPath, directoryTemporalBackupPath, companiesBackupFolder, directoryTemporalBackupPath, cloudService, onlyLocalBackup, _configs.CompressDirectories, CloudMainFolderMachineId, cancellationToken);
                // Every saved folder or file is folded into this one result, including local
                // copies, uploads and unreachable shares.
                BackUpResult.Add(directoryResult);
            }

            if (cancellationToken.IsCancellationRequested)
            {
                var cancelMessage = "Se detuvo el proceso de respaldo a petición del usuario.";
                OnProgressUploadFile(0, 0, "", cancelMessage);
                Commons.Logger.WriteInApplicactionLog(cancelMessage);
            }

            // Temp data is removed before the second prune and before the email, so attachments
            // never come from these folders.
            Progress = 98;
            OnProgressUploadFile(0, 0, "", "", Progress);
            /// Eliminar archivos y carpetas locales temporales
            try
            {
                // Only the sqldb, Empresas and directorios subfolders are deleted here. The
                // mysqldb folder stays until the task-level cleanup near the end of the method.
                DeletingLocalTemporalBackups(SqlServerBackupstemporalLocalFolder, companiesBackupFolder, directoryTemporalBackupPath);
            }
            catch (Exception ex)
            {
                var Message = "Error en el proceso de borrado de archivos temporales creados para respaldar.";
                OnProgressUploadFile(0, 0, "", Message);
                Commons.Logger.WriteInApplicactionLog(Message);
                Commons.Logger.WriteExceptionInLog(ex);
                BackUpResult.Add(new OperationResult
                {
                    HadErrors = true,
                    ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem(Message, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup) }
                });
            }
            // Set to 98 a second time, just before the second prune. It does not advance while
            // pruning runs.
            Progress = 98;
            OnProgressUploadFile(0, 0, "", "", Progress);
            if (_backupType == BackupTypeEnum.Automated)
            {
                // Second prune, after this run's folder exists, so the current backup counts
                // toward backupsToKeep. It runs only for Automated runs.
                DeleteObsolteBackups(cloudService, keepLocalBackupCopy, localBackUpPath, backupsToKeep, onlyLocalBackup, ref BackUpResult, backupNameFolderId, (int)idBackupOperation, cancellationToken);
            }

            // The full result list is stored as JSON on the history entry before the email is
            // sent.
            await CloseCurrentBackupOperation(idBackupOperation, JsonConvert.SerializeObject(BackUpResult));
            OnProgressUploadFile(0, 0, "", "Enviando notificaciones de informe");
            try
            {
                // Email failures are caught below and reported as progress text only. They never
                // reach BackUpResult, which was already saved to history.
                await SendEmail(onlyLocalBackup, BackUpResult, startExecutionTime, backupName, cancellationToken);
            }
            catch (Exception ex)
            {
                var message = "Error al intentar envíar el correo electrónico de notificación.";
                OnProgressUploadFile(0, 0, "", message);
                Commons.Logger.WriteExceptionInLog(ex);
            }
            try
            {
                // The provider is disposed only for runs that used it. The event handler attached
                // during folder setup is never removed from it.
                if (!onlyLocalBackup)
                {
                    // Dispose failures are ignored so that cleanup and the completion event still
                    // run.
                    CloudDrive.Dispose();
                }
            }
            catch { }

            Progress = 99;
            OnProgressUploadFile(0, 0, "", "", Progress);
            OnProgressUploadFile(0, 0, "", "Realizando limpieza de temporales...");
            try
            {
                // The same task-level cleanup as at the start. This time it removes this run's
                // GUID folder together with the mysqldb dumps left in it.
                DoTemporalFolderCleanings(Directory.GetParent(baseTemporalBackupPath).FullName);
            }
            catch (Exception ex)
            {
                var message = "Error durante la limpieza final.";
                OnProgressUploadFile(0, 0, "", message);
                Commons.Logger.WriteExceptionInLog(ex, message);
            }

            OnProgressUploadFile(0, 0, "", "El respaldo ha finalizado.");
            // (decimal)Math.Round(100.00) is simply 100, the final value of the bar.
            OnProgressUploadFile(0, 0, "", "", (decimal)Math.Round(100.00));
            Commons.Logger.WriteInApplicactionLog("La tarea de respaldo '" + backupName + "' ha finalizado.");
            BackupDone(_configs.BackupConfigurationId, backupName, BackUpResult, cancellationToken.IsCancellationRequested);
            // CompletedSuccessfully is true whenever the method gets this far, even if stages
            // recorded errors; callers must inspect ResultsList.
            return new BackupProcessResult() { CompletedSuccessfully = true, ResultsList = BackUpResult };
            #endregion
        }

        /// <summary>
        /// Copies a folder (fileType Folder) or a single file to folderDestiny. When the
        /// destination is a network path, the copy runs inside a connection opened with the
        /// backup-path credentials.
        /// </summary>
        private void CopyToLocalBackupFolder(NetworkBackUpFolderCredentials networkBackUpFolderCredentials, string folderSource, string folderDestiny, FileType fileType = FileType.Folder)
        {
            if (Utils.IsNetworkFolder(folderDestiny))
            {
                string username = networkBackUpFolderCredentials.User;
                string password = networkBackUpFolderCredentials.Password;
                var domain = username.Contains(@"\") ? username.Substring(0, username.IndexOf(@"\")) : "";
                var networkCredentialPath = folderDestiny;
                var networkCredential = new NetworkCredential
                {
                    Domain = domain,
                    Password = password,
                    UserName = username
                };
                // The using block closes the connection object's scope when the copy returns or
                // throws.
                using (new NetworkConnection(networkCredentialPath, networkCredential))
                {
                    // fileType alone decides between CopyFiles.Copy for a folder and
                    // CopyFiles.CopyFile for a single file. The path itself is not inspected.
                    if (fileType == FileType.Folder)
                    {
                        CopyFiles.Copy(folderSource, folderDestiny);
                        return;
                    }
                    CopyFiles.CopyFile(folderSource, folderDestiny);
                    return;
                }
            }
            if (fileType == FileType.Folder)
            {
                CopyFiles.Copy(folderSource, folderDestiny);
                return;
            }
            CopyFiles.CopyFile(folderSource, folderDestiny);
        }

        /// <summary>
        /// Prunes old backups: cloud history and provider folders (unless the run is local only),
        /// then local run folders when local copies are enabled. Each part records its own error
        /// and does not stop the others.
        /// </summary>
        private void DeleteObsolteBackups(CloudService cloudService, bool keepLocalBackupCopy, string localBackUpPath, int backupsToKeep, bool onlyLocalBackup, ref List<ZalviRix.Core.Interfaces.IResult> BackUpResult, string FolderMachineCloudId, int currentIdBackupHistory, CancellationToken cancellationToken)
        {
            /// Check if can Delete Obsoletes Backups
            if (!cancellationToken.IsCancellationRequested && !onlyLocalBackup)
            {
                // The two cloud deletions have separate try blocks, so the provider-level prune
                // still runs when the history-based one fails.
                try
                {
                    // The history-based cloud deletion is skipped for CloudService.ZalviRixDrive, but the
                    // provider's own DeleteObsoleteBackups below still runs for it.
                    if (CloudDrive.CloudService != CloudService.ZalviRixDrive)
                    {
                        // Blocks on the async call; GetAwaiter().GetResult() rethrows the original
                        // exception rather than an AggregateException, so the catch sees the real
                        // error.
                        Task.Run(async () =>
                        {
                            await DeleteBackupsLoadedInCloud(CloudDrive, backupsToKeep, cloudService, _configs.BackupConfigurationId, currentIdBackupHistory);
                        }).GetAwaiter().GetResult();
                    }
                }
                catch (Exception ex)
                {
                    var message = "Error en el proceso de borrado de respaldos obsoletos en la nube.";
                    OnProgressUploadFile(0, 0, "", message);
                    BackUpResult.Add(new OperationResult
                    {
                        HadErrors = true,
                        ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem(message, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup) }
                    });
                }

                try
                {
                    Task.Run(async () =>
                    {
                        // FolderMachineCloudId is the task folder (or machine folder), and the
                        // provider keeps the newest backupsToKeep entries under it.
                        await CloudDrive.DeleteObsoleteBackups(FolderMachineCloudId, backupsToKeep, cancellationToken);
                    }).GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    var message = "Error en el proceso de borrado de respaldos obsoletos en la nube.";
                    OnProgressUploadFile(0, 0, "", message);
                    // Only the message text is kept. The inner exception is rebuilt from
                    // ex.Message, and the ErrorItem stores that plain text rather than JSON.
                    // SendEmail then fails to deserialize it and shows it in its catch branch as
                    // it is.
                    Commons.Logger.WriteExceptionInLog(new Exception(message, new Exception(ex.Message)));
                    BackUpResult.Add(new OperationResult
                    {
                        HadErrors = true,
                        ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem(message, ex.Message, (int)ErrorTypesEnum.Backup) }
                    });
                }
            }

            // Local pruning runs for local-only runs too, and also after either cloud deletion
            // failed.
            if (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    /// Check if can Delete backups stored Localy
                    if (!keepLocalBackupCopy)
                    {
                        // Leaving from inside the try skips local pruning when local copies are
                        // disabled.
                        return;
                    }
                    DeleteBackupsInLocalStorage(localBackUpPath, backupsToKeep);
                }
                catch (Exception ex)
                {
                    var errorMessage = "Error en el proceso de borrado de respaldos locales.";
                    OnProgressUploadFile(0, 0, "", errorMessage);
                    Commons.Logger.WriteInApplicactionLog(errorMessage);
                    Commons.Logger.WriteExceptionInLog(ex);
                    BackUpResult.Add(new OperationResult
                    {
                        HadErrors = true,
                        ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup) }
                    });
                }
            }
        }

        /// <summary>
        /// Builds an HTML table of every recorded error, logs the outcome, then mails the success
        /// or error template to each configured recipient. Send failures are swallowed so the run
        /// still completes.
        /// </summary>
        private async Task SendEmail(bool onlyLocalBackup, List<ZalviRix.Core.Interfaces.IResult> BackUpResult, DateTime startExecutionTime, string TaskName, CancellationToken cancellationToken)
        {
            // Both HTML templates are read from the folder that holds the executing assembly.
            string basePath = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).DirectoryName;
            var emailSender = new EmailSender();
            var errorList = string.Empty;
            var attachments = new List<string>();
            // An inline style attribute added to every error cell. It is stripped again before the
            // error table is written to the application log.
            string classErrorMessage = @"style=""color:#721c24;background-color:#f8d7da;border-color:#c3e6cb;padding:.75rem 1.25rem;margin-bottom:1rem;border:1px solid transparent;border-radius:.25rem;box-sizing:border-box""";

            /// Check If is need to send a email notification
            if (BackUpResult.Count > 0)
            {
                foreach (var result in BackUpResult)
                {
                    foreach (var backupError in result.ErrorsList)
                    {
                        try
                        {
                            // ErrorItem.Exception holds a serialized exception. Only its Message
                            // is shown; an empty stored string shows an empty cell.
                            var exceptionText = backupError.Exception != string.Empty ? JsonConvert.DeserializeObject<Exception>(backupError.Exception).Message : string.Empty;
                            // Each error becomes a two-cell row: the description, then the
                            // exception message. Rows are appended in the order the results were
                            // recorded.
                            errorList = errorList + " <tr> <td " + classErrorMessage + ">" + backupError.Description + "</td> <td " + classErrorMessage + ">" + exceptionText + "</td> </tr> ";
                        }
                        catch (Exception)
                        {
                            // Plain text (not a serialized exception) is shown as it is.
                            var exceptionText = backupError.Exception;
                            errorList = errorList + " <tr> <td " + classErrorMessage + ">" + backupError.Description + "</td> <td " + classErrorMessage + ">" + exceptionText + "</td> </tr> ";
                        }
                    }
                }
            }

            string htmlText = "";

            // A cancelled run uses the error template even when no errors were recorded.
            if (!string.IsNullOrEmpty(errorList) || cancellationToken.IsCancellationRequested)
            {
                var errorsMessage = "Surgieron errores durante el proceso de respaldo, para más información revisar el log de la aplicación.";
                if (cancellationToken.IsCancellationRequested)
                {
                    errorsMessage = "El proceso de respaldo fue cancelado por el usuario.";
                }
                OnProgressUploadFile(0, 0, "", errorsMessage);
                Commons.Logger.WriteInApplicactionLog(errorsMessage);
                Commons.Logger.WriteInApplicactionLog(errorList.Replace(classErrorMessage, ""));
                // The log line and the template choice do not depend on the notification switch,
                // which is checked further down.
                htmlText = File.ReadAllText(Path.Combine(basePath, "EmailNotificationError.html"));
            }
            else
            {
                htmlText = File.ReadAllText(Path.Combine(basePath, "EmailNotificationSuccess.html"));
            }

            // Logging and template reading happen before this check, so the outcome is logged even
            // when notifications are off.
            if (!generalConfigs.EnableSendNotifications || !generalConfigs.EmailNotificationList.Any())
            {
                return;
            }

            try
            {
                /// Update Cloud storage information
                string cloudUsedStorage = "No disponible";


                if (!onlyLocalBackup)
                {
                    // Refreshes the provider's quota fields before StorageQuotaUsagePercent is
                    // read.
                    CloudDrive.UpdateStorageInformation();

                    // A negative value is read as used bytes with the sign flipped and shown in GB
                    // with 3 decimals. For example, -5368709120 shows "5.000 GB"; non-negative
                    // values are shown as a percentage.
                    cloudUsedStorage = CloudDrive.StorageQuotaUsagePercent < 0 ? $"{Math.Round((decimal)CloudDrive.StorageQuotaUsagePercent * -1 / 1024 / 1024 / 1024, 3)} GB" : CloudDrive.StorageQuotaUsagePercent + " %";
                }
                /// Prepare Email
                /// Preparing subject of the message
                string statusSubject = "existoso : " + generalConfigs.ComputerAlias + "/" + Environment.MachineName;

                /// If is necesary preparing attachments for the email
                if (!string.IsNullOrEmpty(errorList))
                {
                    /// Save the log file to attach its to the email
                    var logSavedLocalFile = Commons.Logger.GetLogCopy();
                    if (!string.IsNullOrEmpty(logSavedLocalFile))
                    {
                        attachments.Add(logSavedLocalFile);
                    }
                    statusSubject = "con problemas: " + generalConfigs.ComputerAlias + "/" + Environment.MachineName;
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    /// Save the log file to attach its to the email
                    var logSavedLocalFile = Commons.Logger.GetLogCopy();
                    if (!string.IsNullOrEmpty(logSavedLocalFile))
                    {
                        attachments.Add(logSavedLocalFile);
                    }
                    statusSubject = "cancelado por el usuario. : " + generalConfigs.ComputerAlias + "/" + Environment.MachineName;
                }

                // Each recipient gets a separate send. An exception from one send leaves the loop
                // through the silent catch, so the remaining recipients receive nothing.
                foreach (var recipient in generalConfigs.EmailNotificationList)
                {
                    // The template placeholders (NombreDelEquipo, NombreDelaTarea, FechaDeInicio,
                    // FechaDeFin, ListadeErrores, Used Storage, AliasNoEspecificado,
                    // CurrentVersion) are replaced by plain text substitution.
                    await emailSender.SendEmailAsync(recipient, "Respaldo " + statusSubject + ".", htmlText.Replace("NombreDelEquipo", Environment.MachineName).Replace("NombreDelaTarea", TaskName).Replace("FechaDeInicio", startExecutionTime.ToString()).Replace("FechaDeFin", DateTime.Now.ToString()).Replace("ListadeErrores", errorList).Replace("Used Storage", cloudUsedStorage).Replace("AliasNoEspecificado", generalConfigs.ComputerAlias).Replace("CurrentVersion", Application.ProductVersion), attachments);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps the newest backupsToKeep run folders under localBackUpPath and deletes the rest. A
        /// missing path is a no-op.
        /// </summary>
        private void DeleteBackupsInLocalStorage(string localBackUpPath, int backupsToKeep)
        {
            try
            {
                if (!Directory.Exists(localBackUpPath))
                {
                    return;
                }
                // Only folders named "Respaldo_" + timestamp (28 characters, ending in a digit)
                // are considered, newest first by creation time. For example, with backupsToKeep =
                // 3 and 5 such folders, the 2 oldest are deleted; with 0, all are deleted.
                var orderedByCreationBackupDirectories = new DirectoryInfo(localBackUpPath).EnumerateDirectories().Where(c => c.Name.StartsWith("Respaldo_") && c.Name.Length == 28 && char.IsNumber(c.Name.Substring(c.Name.Length - 1, 1), 0)).OrderByDescending(d => d.CreationTime).Select(d => d.FullName).ToList();

                // The counter starts at 1, so the first backupsToKeep folders in newest-first
                // order pass the check. Every later folder is deleted.
                int backupsCounter = 1;
                foreach (var backupDirectory in orderedByCreationBackupDirectories)
                {
                    if (backupsCounter > backupsToKeep)
                    {
                        try
                        {
                            // A folder that cannot be deleted is skipped silently and still counts
                            // toward the kept total.
                            Directory.Delete(backupDirectory, true, true);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    backupsCounter++;
                }
            }
            catch (Exception)
            {
                // Enumeration failures are rethrown to DeleteObsolteBackups, which records them as
                // a local-pruning error.
                throw;
            }
        }

        /// <summary>
        /// Removes this run's temp subfolders. An empty path for the first two, left unset when a
        /// stage was skipped, is not deleted.
        /// </summary>
        private static void DeletingLocalTemporalBackups(string SqlServerBackupstemporalLocalFolder, string companiesBackupFolder, string directoryBackupTemporalfolder)
        {
            if (Directory.Exists(companiesBackupFolder) && !string.IsNullOrEmpty(companiesBackupFolder))
            {
                Directory.Delete(companiesBackupFolder, true);
            }
            if (Directory.Exists(SqlServerBackupstemporalLocalFolder) && !string.IsNullOrEmpty(SqlServerBackupstemporalLocalFolder))
            {
                Directory.Delete(SqlServerBackupstemporalLocalFolder, true);
            }
            // This path has no empty check. ExecuteBackupAsync assigns it before calling, whether
            // or not the directory stage ran.
            if (Directory.Exists(directoryBackupTemporalfolder))
            {
                Directory.Delete(directoryBackupTemporalfolder, true);
            }
        }

        private async Task<CancellationToken> SendDatabasesAndCompaniesToCloud(CloudService cloudService, bool onlyLocalBackup,
            string SqlServerBackupstemporalLocalFolder, string companiesBackupFolder, CancellationToken cancellationToken)
        {
            if (!cancellationToken.IsCancellationRequested)
            {
                await SendCompaniesBackupsToCloudPerDirectory(cloudService, onlyLocalBackup, companiesBackupFolder, cancellationToken);
            }
            return cancellationToken;
        }

        private async Task<OperationResult> SendDirectoriesToCloud(CloudService cloudService, CancellationToken cancellationToken)
        {
            var finalOperationResult = await Task.Run(async () =>
            {
                OperationResult _localOperationResult = new OperationResult();
                if (BackupDirectory.GetSavedDirectoriesList(_configs.BackupConfigurationId).Count > 0)
                {
                    partialProgress = 10M / BackupDirectory.GetSavedDirectoriesList(_configs.BackupConfigurationId).Count;
                    /// Crear el Folder de respaldo actual en CloudDrive
                    string directoryBackupFolder;
                    try
                    {
                        directoryBackupFolder = await CloudDrive.CreateFolder("Respaldo de directorios", CloudCurrentBackupFolderId);
                    }
                    catch (Exception ex)
                    {
                        Commons.Logger.WriteExceptionInLog(ex);
                        OnProgressUploadFile(0, 0, "", "Error al crear el directorio en la nube :" + Path.GetFileName("Respaldo de directorios"));
                        _localOperationResult.HadErrors = true;
                        _localOperationResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem("Error al crear el directorio en la nube para enviar los directorios.", JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                        return _localOperationResult;
                    }

                    /// Send Directories
                    foreach (var directory in BackupDirectory.GetSavedDirectoriesList(_configs.BackupConfigurationId))
                    {
                        SendDirectoryToCloud(directory, directoryBackupFolder, cloudService, cancellationToken);
                        Progress += partialProgress;
                        OnProgressUploadFile(0, 0, "", "", Progress);
                    }
                }
                return _localOperationResult;
            }, cancellationToken).ConfigureAwait(false);

            finalOperationResult.ProcessCompleted = true;
            return finalOperationResult;
        }

        /// <summary>
        /// Uploads one saved directory entry as a tree under DirectoryCloudIdFolder through
        /// ProcessDirectoryRecursive. When the path is a share, the walk is wrapped in a connection
        /// built from the entry's own credentials. Errors from every level are flattened into one
        /// OperationResult, and HadErrors is set when any level reported one. A missing path
        /// produces a single error, and a cancel before the walk returns a result marked
        /// CanceledByCancelationToken.
        /// </summary>
        private async Task<OperationResult> SendDirectoryToCloud(BackupDirectory itemDirectory, string DirectoryCloudIdFolder, CloudService cloudService, CancellationToken cancellationToken)
        {
            var localOperationResult = new OperationResult();
            if (Utils.IsNetworkFolder(itemDirectory.DirectoryPath))
            {
                Commons.Logger.WriteInApplicactionLog("El directorio '" + itemDirectory.DirectoryPath + "' es una ruta de red.");

                var directory = itemDirectory;
                // Domain is the text before the first backslash in the entry's user name; a name
                // without a backslash gets an empty domain.
                var domain = directory.NetworkBackUpFolderCredentials.User.Contains(@"\") ? directory.NetworkBackUpFolderCredentials.User.Substring(0, directory.NetworkBackUpFolderCredentials.User.IndexOf(@"\")) : "";
                var username = directory.NetworkBackUpFolderCredentials.User;
                var password = directory.NetworkBackUpFolderCredentials.Password;
                NetworkCredential networkConnectionCredentials = new NetworkCredential
                {
                    Domain = domain,
                    Password = password,
                    UserName = username
                };
                using (new NetworkConnection(directory.DirectoryPath, networkConnectionCredentials))
                {

                    Commons.Logger.WriteInApplicactionLog("Se creo la conexión al directorio con las credenciales específicas.");

                    if (Directory.Exists(directory.DirectoryPath))
                    {
                        Commons.Logger.WriteInApplicactionLog("Se valida que el directorio existe");

                        if (cancellationToken.IsCancellationRequested)
                        {
                            localOperationResult.CanceledByCancelationToken = true;
                            return localOperationResult;
                        }

                        Commons.Logger.WriteInApplicactionLog("Se inicia el envío a la nube");

                        /// Loop to Upload all items (files and folders)
                        List<OperationResult> operationResult = await ProcessDirectoryRecursive(directory.DirectoryPath, DirectoryCloudIdFolder, cloudService, cancellationToken);
                        // Each level's errors are concatenated in the order the walk returned
                        // them, so the list follows the folder visiting order.
                        operationResult.ForEach(c =>
                        {
                            localOperationResult.ErrorsList = localOperationResult.ErrorsList.Concat(c.ErrorsList).ToList();
                        });
                        // A single failing level is enough to set HadErrors, so the loop stops at
                        // the first one found.
                        foreach (var errorResult in operationResult)
                        {
                            if (errorResult.HadErrors)
                            {
                                localOperationResult.HadErrors = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        var message = "El directorio de red: " + itemDirectory.DirectoryPath + " no existe.";
                        Commons.Logger.WriteInApplicactionLog(message);
                        OnProgressUploadFile(0, 0, "", message);
                        localOperationResult.HadErrors = true;
                        localOperationResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(message, "", (int)ErrorTypesEnum.Backup));
                    }
                }
            }
            else
            {
                Commons.Logger.WriteInApplicactionLog("El directorio '" + itemDirectory.DirectoryPath + "' es local.");

                if (Directory.Exists(itemDirectory.DirectoryPath))
                {
                    /// Loop to Upload all items (files and folders)
                    totalFilesInDirectory = Directory.GetFiles(itemDirectory.DirectoryPath, "*.*", SearchOption.AllDirectories).Length;
                    var directory = itemDirectory.DirectoryPath;

                    Commons.Logger.WriteInApplicactionLog("Creando instantánea para directorio: " + itemDirectory.DirectoryPath);
                    OnProgressUploadFile(0, 0, "", "Creando instantánea para directorio: " + itemDirectory.DirectoryPath, 0);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        localOperationResult.CanceledByCancelationToken = true;
                        return localOperationResult;
                    }

                    List<OperationResult> operationResult = await ProcessDirectoryRecursive(directory, DirectoryCloudIdFolder, cloudService, cancellationToken);
                    operationResult.ForEach(c =>
                    {
                        localOperationResult.ErrorsList = localOperationResult.ErrorsList.Concat(c.ErrorsList).ToList();
                    });
                    foreach (var errorResult in operationResult)
                    {
                        if (errorResult.HadErrors)
                        {
                            localOperationResult.HadErrors = true;
                            break;
                        }
                    }

                    Commons.Logger.WriteInApplicactionLog("Eliminando instantánea...");
                    OnProgressUploadFile(0, 0, "", "Eliminando instantánea...");

                    Commons.Logger.WriteInApplicactionLog("Instantánea eliminada");
                    OnProgressUploadFile(0, 0, "", "Instantánea eliminada");
                }
                else
                {
                    var message = "El directorio: " + itemDirectory.DirectoryPath + " no existe.";
                    Commons.Logger.WriteInApplicactionLog(message);
                    OnProgressUploadFile(0, 0, "", message);
                    localOperationResult.HadErrors = true;
                    localOperationResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(message, "", (int)ErrorTypesEnum.Backup));
                }
            }
            return localOperationResult;
        }

        /// <summary>
        /// Backs up each SQL Server database to temporalFolder, zips it, optionally copies it to
        /// the local backup path, uploads it to "&lt;database folder&gt;\&lt;instance&gt;", and
        /// then deletes the temp zip. Each database adds an equal part of 34 progress points.
        /// </summary>
        private async Task<SqlServerBackupResult> MakeSqlServerBackupsZipAndSend(string temporalFolder
            , bool copyToLocalBackUp, string localBackPath
            , ICollection<ZalviRix.Core.DTOs.SqlDatabase> sqlDatabasesList, bool onlyLocalBackup, CancellationToken cancellationToken)
        {
            var sqlServerBackupsResult = new SqlServerBackupResult();
            try
            {
                OnProgressUploadFile(0, 0, "", "", Math.Round(1.0M));
                if (sqlDatabasesList.Count > 0)
                {
                    /// Se valida que exita la carpeta del respaldo o se crea
                    partialProgress = 34M / (sqlDatabasesList.Count == 0 ? 1 : sqlDatabasesList.Count);

                    if (!Directory.Exists(temporalFolder))
                    {
                        Commons.Logger.WriteInApplicactionLog("Crea folder de respaldo de sql server");
                        Directory.CreateDirectory(temporalFolder);
                    }

                    var idFolderParent = "";

                    // Without a run folder, idFolderParent stays empty, and each instance folder
                    // is looked up and created with an empty parent.
                    if (!string.IsNullOrEmpty(CloudCurrentBackupFolderId))
                    {
                        var dbFolder = TextProvider.Get("Process.FullCopy.CloudDirectoryNames.DatabaseFolder", "SQLServer");
                        idFolderParent = CloudDrive.GetFolderId(dbFolder, CloudCurrentBackupFolderId);
                        if (string.IsNullOrEmpty(idFolderParent))
                        {
                            idFolderParent = await CloudDrive.CreateFolder(dbFolder, CloudCurrentBackupFolderId);
                        }
                    }

                    int progressCount = 0;
                    foreach (var row in sqlDatabasesList)
                    {
                        progressCount++;
                        if (cancellationToken.IsCancellationRequested)
                        {
                            // Thrown so the outer catch stops the remaining databases. The result
                            // then records one error, and ProcessCompleted stays false.
                            throw new Exception("Se cancela el proceso de respaldo de bases de datos a petición del usuario.");
                        }
                        // The "{0}/{1}" text counts databases in list order, including those that
                        // later turn out to be missing.
                        OnProgressUploadFile(-1, -1, "", String.Format("{0}/{1} Generado respaldo de: {2}", progressCount, sqlDatabasesList.Count, row.DatabaseName));
                        var databaseExists = false;
                        try
                        {
                            databaseExists = Commons.SqlServerFunctions.CheckDatabaseExists(row.InstanceName, row.UserInstance, row.PasswordInstance, row.DatabaseName);
                        }
                        catch (Exception exceptionGetDb)
                        {
                            var errorMessage = "Error en la validación de la base de datos: " + row.DatabaseName;
                            Commons.Logger.WriteInApplicactionLog(errorMessage + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(exceptionGetDb));
                            OnProgressUploadFile(-1, -1, "", errorMessage);
                            sqlServerBackupsResult.HadErrors = true;
                            sqlServerBackupsResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(exceptionGetDb), (int)ErrorTypesEnum.Backup));
                        }
                        // When the existence check itself throws, databaseExists stays false, so
                        // the database is reported both as a validation error and as missing.
                        if (!databaseExists)
                        {
                            var errorMessage = $"La base de datos: {row.DatabaseName} no existe/está sin conexión en la instancia {row.InstanceName}.";
                            OnProgressUploadFile(-1, -1, "", errorMessage);
                            sqlServerBackupsResult.HadErrors = true;
                            sqlServerBackupsResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, "", (int)ErrorTypesEnum.Backup));
                            // Existsdb and Lastupdate are set on the items of the list passed in;
                            // this method does not save them anywhere.
                            row.Existsdb = 0;
                            // A missing database still advances the bar by its share, so the
                            // stage's total still reaches 34.
                            Progress += partialProgress;
                            OnProgressUploadFile(0, 0, "", "", Progress);
                            continue;
                        }
                        try
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                var cancelMessage = "El respaldo fue cancelado durante la validación de la base de datos: " + row.DatabaseName;
                                sqlServerBackupsResult.CanceledByCancelationToken = true;
                                Commons.Logger.WriteInApplicactionLog(cancelMessage);
                                OnProgressUploadFile(-1, -1, "", cancelMessage);
                                sqlServerBackupsResult.HadErrors = true;
                                sqlServerBackupsResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(cancelMessage, string.Empty, (int)ErrorTypesEnum.Backup));
                                return sqlServerBackupsResult;
                            }
                            Commons.Logger.WriteInApplicactionLog($"Creando respaldo {progressCount} de {sqlDatabasesList.Count}: {row.DatabaseName}");
                            // GetBackUpAsync writes the backup into temporalFolder and returns its
                            // path in FilePathResult; zipping then works on that file.
                            var sqlServerResult = await Commons.SqlServerFunctions.GetBackUpAsync(row.InstanceName, row.DatabaseName, row.UserInstance, row.PasswordInstance, temporalFolder);
                            System.IO.FileInfo dbProcessResultFile = new System.IO.FileInfo(sqlServerResult.FilePathResult);
                            OnProgressUploadFile(-1, -1, "", $"Comprimiendo respaldo {dbProcessResultFile.Name}");
                            var zipResultFilePath = string.Empty;
                            try
                            {
                                /// Comprimiendo archivo generado por Sql Server
                                zipResultFilePath = Zip.ZipBackupFile(dbProcessResultFile);
                                // delete non zip database
                                var previusFile = dbProcessResultFile.FullName;
                                dbProcessResultFile = new System.IO.FileInfo(zipResultFilePath);
                                // The original file is deleted only when zipping produced a
                                // different path, so the only copy is never removed.
                                if (!string.Equals(previusFile, zipResultFilePath, StringComparison.OrdinalIgnoreCase) && File.Exists(previusFile))
                                {
                                    File.Delete(previusFile);
                                }
                            }
                            catch (Exception exceptionComprimingFile)
                            {
                                var errorMessage = "Error al comprimir los respaldos de las bases de datos: " + dbProcessResultFile.Name;
                                Commons.Logger.WriteInApplicactionLog(errorMessage + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(exceptionComprimingFile));
                                OnProgressUploadFile(-1, -1, "", errorMessage);
                                sqlServerBackupsResult.HadErrors = true;
                                sqlServerBackupsResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(exceptionComprimingFile), (int)ErrorTypesEnum.Backup));
                            }
                            // If compression failed, the unzipped .bak path is used for the copy
                            // and the upload.
                            if (string.IsNullOrEmpty(zipResultFilePath))
                            {
                                zipResultFilePath = dbProcessResultFile.FullName;
                            }
                            if (copyToLocalBackUp)
                            {
                                /// Copie to Local Backup dir

                                if (Utils.IsNetworkFolder(localBackPath))
                                {
                                    NetworkCredential networkBackUpFolderCredentials = new NetworkCredential
                                    {
                                        Password = _configs.NetworkBackUpFolderCredentials.Password,
                                        UserName = _configs.NetworkBackUpFolderCredentials.User
                                    };
                                    using (new NetworkConnection(localBackPath, networkBackUpFolderCredentials))
                                    {
                                        // The copy goes into "Respaldos de bases de datos" inside
                                        // the run folder. The helper adds copy failures to
                                        // sqlServerBackupsResult instead of throwing.
                                        CopyToLocalBackupPath(localBackPath, ref sqlServerBackupsResult, dbProcessResultFile, temporalFolder, FileType.Archive);
                                    }
                                }
                                else
                                {
                                    CopyToLocalBackupPath(localBackPath, ref sqlServerBackupsResult, dbProcessResultFile, temporalFolder, FileType.Archive);
                                }
                            }

                            try
                            {
                                if (!onlyLocalBackup)
                                {
                                    // Each instance gets its own subfolder, named by
                                    // SqlHelper.GetInstanceFriendlyName, under the SQL Server
                                    // folder. The lookup runs for every database, so databases of
                                    // one instance share that folder.
                                    var sqlInstanceName = SqlHelper.GetInstanceFriendlyName(row.InstanceName);
                                    var sqlInstanceFolder = CloudDrive.GetFolderId(sqlInstanceName, idFolderParent);
                                    if (string.IsNullOrEmpty(sqlInstanceFolder))
                                    {
                                        sqlInstanceFolder = await CloudDrive.CreateFolder(sqlInstanceName, idFolderParent);
                                    }
                                    OnProgressUploadFile(0, 0, "", "Enviando " + dbProcessResultFile.Name + " a la nube.");
                                    await CloudDrive.UploadFileAsync(zipResultFilePath, sqlInstanceFolder, null, cancellationToken);
                                    OnProgressUploadFile(0, 0, "", "Base de datos " + dbProcessResultFile.Name + " enviada a la nube.");
                                }
                            }
                            catch (Exception ex)
                            {
                                var errorMessage = "Error en el envío del respaldo de bases de datos al la nube.";
                                OnProgressUploadFile(0, 0, "", errorMessage);
                                Commons.Logger.WriteInApplicactionLog(errorMessage + ", detalle del error: " + JsonConvert.SerializeObject(ex));
                                sqlServerBackupsResult.HadErrors = true;
                                sqlServerBackupsResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                            }

                            // The temp file is removed after copy and upload whatever their
                            // outcome; the local copy, if any, is the only one kept.
                            if (File.Exists(zipResultFilePath))
                            {
                                File.Delete(zipResultFilePath);
                            }
                            // Lastupdate uses the pattern yyyy-MM-dd_HH-mm-ss. It is written only
                            // after the backup, copy and upload steps did not throw out of this
                            // block.
                            row.Lastupdate = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                            row.Existsdb = 1;
                        }
                        catch (Exception ex)
                        {
                            var errorMessage = "Error al intentar generar respaldo de base de datos: " + row.DatabaseName + " de SQL Server.";
                            Commons.Logger.WriteInApplicactionLog(errorMessage);
                            Commons.Logger.WriteExceptionInLog(ex);
                            OnProgressUploadFile(-1, -1, "", string.Format("No se respaldo la base de datos: {0} de la instancia {1}.", row.DatabaseName, row.InstanceName));
                            sqlServerBackupsResult.HadErrors = true;
                            sqlServerBackupsResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                        }
                        // Reached after a success, and after failures caught in this block. Only
                        // missing databases advance earlier and skip this.
                        Progress += partialProgress;
                        OnProgressUploadFile(0, 0, "", "", Progress);
                    }
                }
                // ProcessCompleted is true even when single databases failed. It stays false only
                // when the outer catch aborted the loop, for example on cancellation.
                sqlServerBackupsResult.ProcessCompleted = true;
            }
            catch (Exception ex)
            {
                var errorMessage = "Error al intentar generar el respaldo de las bases de datos de SQL Server.";
                Commons.Logger.WriteInApplicactionLog(errorMessage);
                Commons.Logger.WriteExceptionInLog(ex);

                OnProgressUploadFile(-1, -1, "", errorMessage);
                sqlServerBackupsResult.HadErrors = true;
                sqlServerBackupsResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
            }
            return sqlServerBackupsResult;
        }

        /// <summary>
        /// Copies one file into "&lt;localBackPath&gt;\&lt;run folder&gt;\Respaldos de bases de
        /// datos". Errors are added to the passed result instead of being thrown.
        /// </summary>
        private void CopyToLocalBackupPath(string localBackPath, ref SqlServerBackupResult sqlServerBackupsResult, System.IO.FileInfo file, string temporalFolder, FileType fileType)
        {
            if (string.IsNullOrEmpty(localBackPath))
            {
                var localBackPathError = "Error: No se especificó una ruta de respaldo local";
                OnProgressUploadFile(-1, -1, "", localBackPathError);
                sqlServerBackupsResult.HadErrors = true;
                sqlServerBackupsResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(localBackPathError, localBackPathError, (int)ErrorTypesEnum.Backup));
                return;
            }
            try
            {
                // The run folder is "<localBackPath>\<DestinyFolderName>". For example,
                // "D:\Respaldos\Diario" plus the run name gives
                // "D:\Respaldos\Diario\Respaldo_<timestamp>".
                string runFolderPath = localBackPath + "\\" + DestinyFolderName;

                OnProgressUploadFile(0, 0, "", "Copiando " + file.Name + " a respaldo local");
                if (!Directory.Exists(runFolderPath)) Directory.CreateDirectory(runFolderPath);
                // The empty BlackBoxControlFile.txt is written once per run folder.
                if (!File.Exists(runFolderPath + "\\BlackBoxControlFile.txt")) File.WriteAllText(runFolderPath + "\\BlackBoxControlFile.txt", "");

                // The copy happens only while the temp folder still exists; an empty or missing
                // folder skips it without an error.
                if (temporalFolder != "" && Directory.Exists(temporalFolder))
                {
                    try
                    {
                        if (!File.Exists(file.FullName))
                        {
                            throw new FileNotFoundException("No existe el archivo a copiar al respaldo local: " + file.FullName, file.FullName);
                        }
                        string folderDestiny = Path.Combine(runFolderPath, "Respaldos de bases de datos");
                        // The credentials always come from the task's network settings.
                        // CopyToLocalBackupFolder uses them only when the destination is a share.
                        CopyToLocalBackupFolder(_configs.NetworkBackUpFolderCredentials, file.FullName, folderDestiny, fileType);

                    }
                    catch (Exception ex)
                    {
                        var errorMessage = "Error al intentar copiar el respaldo de bases de datos al respaldo local.";
                        Commons.Logger.WriteInApplicactionLog(errorMessage + ", detalle del error: " + JsonConvert.SerializeObject(ex));
                        sqlServerBackupsResult.HadErrors = true;
                        sqlServerBackupsResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers failures that happen before the copy, such as creating the run folder or
                // writing the control file on an unreachable destination.
                var errorMessage = "Error al intentar copiar el respaldo de bases de datos al respaldo local.";
                Commons.Logger.WriteInApplicactionLog(errorMessage + ", detalle del error: " + JsonConvert.SerializeObject(ex));
                sqlServerBackupsResult.HadErrors = true;
                sqlServerBackupsResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
            }
        }

        private async Task<SendSqlServerBackupsToCloudResult> SendSqlServerBackupsToCloudAsync(CancellationToken cancellationToken, CloudService cloudService

            , string temporalFolder, string parentFolderId)
        {
            var sendSqlServerBackupsToCloudResult = new SendSqlServerBackupsToCloudResult();
            string idFolderDestiny = "";
            if (!Directory.Exists(temporalFolder))
            {
                sendSqlServerBackupsToCloudResult.ProcessCompleted = true;
                return sendSqlServerBackupsToCloudResult;
            }
            try
            {
                OnProgressUploadFile(-1, -1, "", "Creando directorio de respaldos de bases de datos");
                idFolderDestiny = await CloudDrive.CreateFolder("Respaldos de bases de datos", parentFolderId);
                if (string.IsNullOrEmpty(idFolderDestiny))
                {
                    OnProgressUploadFile(-1, -1, "", "Error: No se creo en la nube el directorio: DbBackups");
                }

                await CloudDrive.UploadDirectoryLargeFile(cancellationToken, temporalFolder, idFolderDestiny).ConfigureAwait(true);
                OnProgressUploadFile(-1, -1, "", "Finalizó el envío de respaldos de bases de datos a la nube.");
                sendSqlServerBackupsToCloudResult.ProcessCompleted = true;

            }
            catch (Exception ex)
            {
                var errorMessage = "Error en el envío de respaldos a la nube.";
                Commons.Logger.WriteInApplicactionLog(errorMessage + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(ex));
                OnProgressUploadFile(-1, -1, "", errorMessage);
                sendSqlServerBackupsToCloudResult.ProcessCompleted = false;
                sendSqlServerBackupsToCloudResult.HadErrors = true;
                sendSqlServerBackupsToCloudResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
            }
            return sendSqlServerBackupsToCloudResult;
        }

        /// <summary>
        /// Byte-level upload progress is forwarded only for Automated runs.
        /// </summary>
        private void Upload_ProgressChanged(object sender, UploadersEventArgs args)
        {
            if (_backupType != BackupTypeEnum.Automated)
            {
                return;
            }
            // BytesSent and FileLength come from the provider event, and the message is empty, so
            // listeners treat the event as byte progress for that file.
            OnProgressUploadFile(args.BytesSent, args.FileLength, args.FileName, "");
        }
        private void RegisteringOperationLogs(string LogFileName, string messageToLog)
        {
            try
            {
                var logFilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Blackbox\\OperationLogs";
                if (!Directory.Exists(logFilePath))
                {
                    Directory.CreateDirectory(logFilePath);
                }

                using (var writer = new StreamWriter(Path.Combine(logFilePath, LogFileName), true))
                {
                    writer.WriteLine(DateTime.Now.ToString() + "," + messageToLog);
                    writer.Flush();
                    writer.Close();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Uploads one directory tree. It creates a cloud folder named after the directory, uploads
        /// its files (small ones in parallel batches, large ones with retries), then recurses into
        /// subdirectories under that new folder. Returns one result per failure.
        /// </summary>
        private async Task<List<OperationResult>> ProcessDirectoryRecursive(string directoryPath, string DirectoryCloudIdFolder, CloudService cloudService, CancellationToken cancellationToken)
        {
            var directoryResults = new List<OperationResult>();
            // A missing path returns one error result marked completed, without creating any cloud
            // folder.
            if (!Directory.Exists(directoryPath))
            {
                try { Commons.Logger.WriteInApplicactionLog("Error: No existe el directorio: " + directoryPath + " que se intenta respaldar"); }
                catch { }
                directoryResults.Add(new OperationResult
                {
                    HadErrors = true,
                    ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem("No existe el directorio: " + directoryPath + " que se intenta respaldar", "", (int)ErrorTypesEnum.Backup) },
                    ProcessCompleted = true
                });
                return directoryResults;
            }

            var mainDirectoryName = new DirectoryInfo(directoryPath).Name;
            OnProgressUploadFile(0, 0, "", "Creando directorio: " + mainDirectoryName);
            // The new cloud folder takes the local folder's name, so the cloud tree mirrors the
            // local tree one level at a time.
            string folderId = await CloudDrive.CreateFolder(Path.GetFileName(mainDirectoryName), DirectoryCloudIdFolder);
            // An empty id, or the provider's error text, is only logged; the uploads below still
            // run with that folder id.
            if (string.Equals(folderId, "") || string.Equals(folderId, "Error al intentar crear el folder en la nube para respaldar los reportes."))
            {
                OnProgressUploadFile(0, 0, "", "Error: No se creo en la nube el directorio: " + Path.GetFileName(directoryPath));
                Commons.Logger.WriteInApplicactionLog("Error: No se creo en la nube el directorio: " + Path.GetFileName(directoryPath));
            }

            OnProgressUploadFile(0, 0, "", "Cargando archivos de directorio: " + mainDirectoryName);

            // This shared temp folder under the user's temp path is removed on every call,
            // including each recursive call.
            var baseTemporalPath = Path.GetTempPath() + "\\BlackboxBackups\\";
            if (Directory.Exists(baseTemporalPath))
            {
                Directory.Delete(baseTemporalPath, true);
            }
            try
            {
                /// Upload the directory files to the cloudDrive
                var uploadTasks = new List<Task<string>>();

                // This loop handles only the files directly in this folder. Subfolders are handled
                // afterwards by the recursive calls.
                foreach (var file in Directory.GetFiles(directoryPath))
                {
                    // sendedFiles goes up for every file seen, including files that then fail to
                    // upload or are found missing.
                    sendedFiles++;
                    string idFile = "";
                    var uploandingFile = new FileInfo(file);
                    if (uploandingFile.Exists)
                    {
                        try
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                directoryResults.Add(new OperationResult
                                {
                                    HadErrors = false,
                                    CanceledByCancelationToken = true,
                                    ProcessCompleted = false
                                });
                                return directoryResults;
                            }

                            try
                            {
                                // Small files are queued. When the number queued reaches
                                // MaximunParallelUploads, the batch is awaited and checked, then a
                                // new batch starts.
                                if (uploandingFile.Length < smallFileMaxLength)
                                {
                                    uploadTasks.Add(CloudDrive.UpLoadSmallFileAsync(file: uploandingFile, IdFolderParent: folderId, cancellationToken: cancellationToken));
                                    // For example, with MaximunParallelUploads = 4, the fourth
                                    // queued small file triggers a wait on all four before the
                                    // fifth file is queued.
                                    if (uploadTasks.Count >= CloudDrive.MaximunParallelUploads)
                                    {
                                        OnProgressUploadFile(0, 0, uploandingFile.Name, string.Format("{0}/{1}", sendedFiles, totalFilesInDirectory) + "  Cargando: " + uploandingFile.Name);
                                        // If any queued task faulted, WaitAll throws an
                                        // AggregateException. The catch for the current file then
                                        // drops the faulted tasks and logs the current file's
                                        // name.
                                        Task.WaitAll(uploadTasks.ToArray());
                                        foreach (var result in uploadTasks)
                                        {
                                            var idFileResult = result.Result;
                                            // The provider reports failures as an empty id or one
                                            // of these two fixed texts, not as exceptions; the
                                            // same check appears at every upload site.
                                            if (string.IsNullOrEmpty(idFileResult) || string.Equals(idFileResult, "# error a leer el archivos: ") || string.Equals(idFileResult, "Error al cargar archivo"))
                                            {
                                                idFileResult = Task.Run(() => result).Result;
                                                if (string.IsNullOrEmpty(idFileResult) || string.Equals(idFileResult, "# error a leer el archivos: ") || string.Equals(idFileResult, "Error al cargar archivo"))
                                                {
                                                    OnProgressUploadFile(0, 0, "", "No se respaldo el archivo en la nube: ");
                                                    Commons.Logger.WriteInApplicactionLog("No se respaldo el archivo en la nube: ");
                                                }
                                            }
                                        }
                                        uploadTasks = new List<Task<string>>();
                                    }
                                    // A single space marks a queued small file as sent, so the
                                    // per-file check below does not log it as a failure before its
                                    // batch finishes.
                                    idFile = " ";
                                }
                                else
                                {
                                    int retryCount = 0;
                                    int totalRetries = 5;

                                    string uploadStatus;
                                    Exception ex = null;
                                    // Large files get up to 5 attempts with no delay between them.
                                    // The loop stops at the first non-empty id, and the last
                                    // exception is rethrown after the fifth failure.
                                    do
                                    {
                                        retryCount++;
                                        OnProgressUploadFile(0, 0, uploandingFile.Name, string.Format("{0}/{1}", sendedFiles, totalFilesInDirectory) + "  Cargando: " + uploandingFile.Name);
                                        try
                                        {
                                            var response = await CloudDrive.UploadFileAsync(uploandingFile.FullName, folderId, null, cancellationToken);
                                            // CloudKeyId is the provider's id for the uploaded
                                            // file. An empty value counts as a failed attempt and
                                            // is retried.
                                            idFile = response.CloudKeyId;
                                            uploadStatus = string.Empty;
                                            ex = null;
                                        }
                                        catch (Exception exce)
                                        {
                                            Commons.Logger.WriteExceptionInLog(exce, "Error en el envío de archivo " + uploandingFile.FullName);
                                            uploadStatus = "uploadError";
                                            ex = exce;
                                        }
                                        if (!string.IsNullOrEmpty(idFile) && !string.Equals(uploadStatus, "uploadError", StringComparison.Ordinal))
                                        {
                                            break;
                                        }
                                    }
                                    while (retryCount < totalRetries);
                                    // If the last attempt returned an empty id without throwing,
                                    // ex is null and nothing is rethrown; the empty id is only
                                    // logged by the check after the catch.
                                    if (ex != null && retryCount == totalRetries)
                                    {
                                        throw ex;
                                    }
                                }


                            }
                            catch (Exception exUploading)
                            {
                                // Failed small-file uploads are dropped; those still running are
                                // awaited with the next batch.
                                uploadTasks = uploadTasks.Where(t => !t.IsFaulted).ToList();
                                idFile = string.Empty;
                                var message = "Error al respaldar el archivo: " + uploandingFile.Name;
                                OnProgressUploadFile(0, 0, "", message);
                                Commons.Logger.WriteInApplicactionLog(message);
                                Commons.Logger.WriteExceptionInLog(exUploading);
                            }

                            // Queued small files hold a single space here, so this check sees only
                            // large-file outcomes and failures caught just above.
                            if (string.IsNullOrEmpty(idFile) || string.Equals(idFile, "# error a leer el archivos: ") || string.Equals(idFile, "Error al cargar archivo"))
                            {
                                Commons.Logger.WriteInApplicactionLog("Error: No se respaldó el archivo en la nube: " + uploandingFile.Name);
                            }
                        }
                        catch (Exception ex)
                        {
                            var message = "Error al respaldar el archivo: " + uploandingFile.Name;
                            OnProgressUploadFile(0, 0, "", message);
                            Commons.Logger.WriteInApplicactionLog(message);
                            Commons.Logger.WriteExceptionInLog(ex);
                            directoryResults.Add(new OperationResult
                            {
                                HadErrors = true,
                                ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem(message + " del " + directoryPath + " que se intenta respaldar", JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup) },
                                ProcessCompleted = false
                            });
                        }
                    }
                    else
                    {
                        OnProgressUploadFile(0, 0, "", "Error: No se encontró el archivo: " + uploandingFile.Name);
                        Commons.Logger.WriteInApplicactionLog("Error: No se encontró el archivo: " + uploandingFile.Name);
                    }
                }

                // Waits for the last, partial batch of small files.
                Task.WaitAll(uploadTasks.ToArray());
                foreach (var result in uploadTasks)
                {
                    try
                    {
                        var idFileResult = result.Result;
                        if (string.IsNullOrEmpty(idFileResult) || string.Equals(idFileResult, "# error a leer el archivos: ") || string.Equals(idFileResult, "Error al cargar archivo"))
                        {
                            OnProgressUploadFile(0, 0, "", "No se respaldó el archivo en la nube: ");
                            Commons.Logger.WriteInApplicactionLog("No se respaldo el archivo en la nube: ");
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                var message = "Error al respaldar archivos del directorio: " + directoryPath;
                OnProgressUploadFile(0, 0, "", message);
                Commons.Logger.WriteInApplicactionLog(message + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(ex));
                directoryResults.Add(new OperationResult
                {
                    HadErrors = true,
                    ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem(message, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup) },
                    ProcessCompleted = false
                });
            }

            var directorios = new string[] { };
            try
            {
                // A listing failure leaves the empty array, so no subfolders are visited. The
                // failure is recorded as its own result.
                directorios = Directory.GetDirectories(directoryPath);
            }
            catch (Exception exception)
            {
                var message = "Error al obtener directorios dentro de la ruta: " + directoryPath;
                OnProgressUploadFile(0, 0, "", message);
                Commons.Logger.WriteInApplicactionLog(message + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(exception.Message));
                directoryResults.Add(new OperationResult
                {
                    HadErrors = true,
                    ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem(message, JsonConvert.SerializeObject(exception), (int)ErrorTypesEnum.Backup) },
                    ProcessCompleted = false
                });
            }

            if (directorios != null)
            {
                try
                {
                    /// Loop throught folders
                    foreach (var childDirectory in directorios)
                    {
                        // A cancel between subfolders returns the results collected so far, plus a
                        // cancellation marker.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            directoryResults.Add(new OperationResult
                            {
                                HadErrors = false,
                                CanceledByCancelationToken = true,
                                ProcessCompleted = false
                            });
                            return directoryResults;
                        }
                        var parentDirectories = directoryResults;
                        // Children are uploaded under this directory's cloud folder, which mirrors
                        // the local tree. Their results are appended to this level's results.
                        var childDirectories = await ProcessDirectoryRecursive(childDirectory, folderId, cloudService, cancellationToken);
                        // Each child's results are appended, so the list returned from the top
                        // call holds every failure found in the whole subtree, in the order the
                        // folders were visited.
                        directoryResults = parentDirectories.Concat(childDirectories).ToList();
                    }
                }
                catch (Exception exception)
                {
                    var message = "Error al obtener directorios dentro de la ruta: " + directoryPath;
                    OnProgressUploadFile(0, 0, "", message);
                    Commons.Logger.WriteInApplicactionLog(message + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(exception.Message));
                    directoryResults.Add(new OperationResult
                    {
                        HadErrors = true,
                        ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem(message, JsonConvert.SerializeObject(exception), (int)ErrorTypesEnum.Backup) },
                        ProcessCompleted = false
                    });
                }
            }

            return directoryResults;
        }

        /// <summary>
        /// Returns the attributes with the given flags cleared; other flags are left as they are.
        /// </summary>
        public static System.IO.FileAttributes RemoveAttribute(System.IO.FileAttributes attributes, System.IO.FileAttributes attributesToRemove)
        {
            // For example, ReadOnly | Hidden with ReadOnly removed gives Hidden. Removing a flag
            // that is not set leaves the value unchanged.
            return attributes & ~attributesToRemove;
        }

        /// <summary>
        /// Uploads the files directly inside directoryPath (not subfolders) to folderId. Each file
        /// gets up to 5 attempts, 30 seconds apart. A missing directory throws.
        /// </summary>
        private async Task<OperationResult> LoadFilesOfSingleDirectoryToCloud(CancellationToken cancellationToken, string directoryPath, string folderId)
        {
            var operationResult = new OperationResult();
            if (!Directory.Exists(directoryPath))
            {
                throw new Exception("No exíste la ruta de respaldos temporales: " + directoryPath);
            }

            // Files are sent one at a time, in the order Directory.GetFiles returns them.
            foreach (var filePath in Directory.GetFiles(directoryPath))
            {
                int retryCount = 0;
                int totalRetries = 5;
                do
                {
                    retryCount++;
                    try
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            // A cancel returns the result as it stands; files not yet reached are
                            // not reported.
                            return operationResult;
                        }
                        var uploadingFile = new FileInfo(filePath);
                        if (uploadingFile.Exists)
                        {
                            string idFile;
                            if (uploadingFile.Length < smallFileMaxLength)
                            {
                                OnProgressUploadFile(0, 0, uploadingFile.Name, "Cargando: " + uploadingFile.Name);
                                // Small files go through the synchronous UpLoadSmallFile, one at a
                                // time, and not through the batched async calls used by
                                // ProcessDirectoryRecursive.
                                idFile = CloudDrive.UpLoadSmallFile(uploadingFile, folderId);
                            }
                            else
                            {
                                idFile = (await CloudDrive.UploadFileAsync(uploadingFile.FullName, folderId, null, cancellationToken)).CloudKeyId;
                            }
                            if (string.IsNullOrEmpty(idFile) || string.Equals(idFile, "# error a leer el archivos: ") || string.Equals(idFile, "Error al cargar archivo"))
                            {
                                var message = "No se respaldo el archivo en la nube: " + uploadingFile.Name;
                                OnProgressUploadFile(0, 0, "", message);
                                operationResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(message, "Error en el método upload del proveedor de almacenamiento en la nube", (int)ErrorTypesEnum.Backup));
                                operationResult.HadErrors = true;
                            }
                        }
                        else
                        {
                            OnProgressUploadFile(0, 0, "", "No se encontró el archivo: " + uploadingFile.Name);
                        }
                        // Any completed attempt, including one that reported a provider error,
                        // ends the retry loop for this file.
                        retryCount = totalRetries;
                    }
                    catch (Exception ex)
                    {
                        // The attempt number appears in the text, for example "(intento: 2/5)".
                        // The message names the directory rather than the file.
                        var message = "Error al enviar el archivo: '" + directoryPath + $"' a la nube. (intento: {retryCount}/5)";
                        OnProgressUploadFile(0, 0, "", message);
                        OnProgressUploadFile(0, 0, "", "Se realizará un reintento de envío en 30 segundos...");
                        Commons.Logger.WriteExceptionInLog(ex, message);
                        operationResult.HadErrors = true;
                        // ErrorsList is replaced, not appended to, so only the latest exception
                        // failure is kept.
                        operationResult.ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem(message, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup) };
                        operationResult.ProcessCompleted = false;
                        // No sleep follows the fifth failure, so one file can wait at most four
                        // 30-second pauses, 2 minutes in all, on top of its upload attempts.
                        if (retryCount < totalRetries)
                        {
                            // Thread.Sleep blocks the calling thread for the whole 30 seconds.
                            Thread.Sleep(30000);
                        }
                    }
                }
                while (retryCount < totalRetries);
            }
            return operationResult;
        }

        /// <summary>
        /// Removes every subfolder and file under the given folder. If the folder does not exist,
        /// nothing happens.
        /// </summary>
        private void DoTemporalFolderCleanings(string folderPath)
        {
            // Path.Combine returns its second argument when that argument is rooted, so with a
            // full path this checks that path itself.
            if (!Directory.Exists(Path.Combine(generalConfigs.LogicalDriveForOperations, folderPath)))
            {
                return;
            }
            foreach (var directory in Directory.EnumerateDirectories(folderPath, DirectoryEnumerationOptions.Files))
            {
                Directory.Delete(directory, true);
            }
            foreach (var file in Directory.EnumerateFiles(folderPath, DirectoryEnumerationOptions.Folders))
            {
                // The AlphaFS File.Delete overload with true as its second argument also removes
                // read-only files.
                File.Delete(file, true);
            }
        }

        /// <summary>
        /// Backs up AdminPAQ companies from a VSS snapshot. If a snapshot set is already in
        /// progress, the whole pass waits 60 seconds and retries, up to 11 attempts in total.
        /// </summary>
        private async Task<CompanyBackupResult> CreateLocalAdminPaqBackups(string companiesBackupFolder, string localBackUpPath, bool onlyLocalBackup, bool keepLocalBackup, bool copyCompacCompanyFolder, CancellationToken cancellationToken)
        {
            var backupResult = new CompanyBackupResult();
            byte retrySnapshot = 0;
            do
            {
                try
                {
                    // The saved list is reloaded and filtered by type on every pass, so a retried
                    // pass sees the companies as they are at that moment.
                    var listaempresas = AlleTia.Schemas.Companies.GetSavedCompanies(_configs.BackupConfigurationId).Where(c => c.Type == "AdminPaq");
                    if (listaempresas.Any())
                    {
                        OnProgressUploadFile(0, 0, "", "Se inicia el respaldo de empresas de AdminPaq");
                        var idfolderEmpresas = "";

                        if (!onlyLocalBackup)
                        {
                            var cloudFolderName = "Respaldo Empresas de AdminPAQ-Factura Electronica";
                            // Called on every pass, so a retried pass asks CreateFolder again for
                            // the same folder name under the run folder.
                            idfolderEmpresas = await CloudDrive.CreateFolder(cloudFolderName, CloudCurrentBackupFolderId);
                        }

                        if (!Directory.Exists(companiesBackupFolder))
                        {
                            Directory.CreateDirectory(companiesBackupFolder);
                        }

                        /// Check if needed to make more AdminPac Backups
                        /// Create the Snapshot
                        OnProgressUploadFile(0, 0, "", "Se inicializa instantánea VSS");
                        Commons.Logger.WriteInApplicactionLog("Se inicializa instantánea VSS");

                        #region snapshot

                        // Disposed at the end of this block, before the log line that follows it
                        // runs.
                        using (var vss = new VSS.VssBackup())
                        {
                            var companyPath = listaempresas.First().User;
                            // The snapshot volume is taken from the first company's path. A UNC
                            // path is first mapped to the server's local path so that a drive root
                            // can be derived.
                            if (companyPath.StartsWith(@"\"))
                            {
                                var newUnc = GetPath(companyPath);
                                var domainFromUnc = companyPath.Substring(0, companyPath.IndexOf(@"\", 2));
                                companyPath = newUnc;
                            }
                            // Setup receives a single volume root, taken from the first company's
                            // path. Every company in the list is then read through this one
                            // snapshot setup.
                            vss.Setup(Path.GetPathRoot(companyPath));

                            foreach (var empresa in listaempresas)
                            {
                                var empresaPath = empresa.User;
                                if (empresaPath.StartsWith(@"\"))
                                {
                                    try
                                    {
                                        // GetPath reports failures as bracketed text rather than
                                        // throwing. A failed mapping is therefore caught by the
                                        // existence check below, not by this catch.
                                        empresaPath = GetPath(empresaPath);
                                    }
                                    catch { }
                                }
                                // Fallback location: C:\Compacw\Empresas plus the last path
                                // segment (which includes its leading backslash). If neither path
                                // exists, the company is recorded as an error and skipped.
                                if (!Directory.Exists(empresaPath))
                                {
                                    // For example, a path ending in "\EMPRESA1" gives
                                    // "C:\Compacw\Empresas\EMPRESA1".
                                    var empresaFolderName = empresaPath.Substring(empresaPath.LastIndexOf(@"\"));
                                    empresaFolderName = @"C:\Compacw\Empresas" + empresaFolderName;
                                    if (Directory.Exists(empresaFolderName))
                                    {
                                        empresaPath = empresaFolderName;
                                    }
                                    else
                                    {
                                        var message = "Error al crear el respaldo de la empresa " + empresa.CompanyName + " de AdminPAQ/Factura.";
                                        OnProgressUploadFile(0, 0, "", message);
                                        Commons.Logger.WriteInApplicactionLog(message + "No se encontró la ruta de la empresa en :" + empresaPath);
                                        backupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(message, "No se encontró la ruta de la empresa en :" + empresaPath, (int)ErrorTypesEnum.Backup));
                                        backupResult.HadErrors = true;
                                        continue;
                                    }
                                }
                                // Reads go through the snapshot path so that files open in the
                                // application are copied in a consistent state.
                                var snap_path = vss.GetSnapshotPath(empresaPath);

                                if (empresa.Type == "AdminPaq")
                                {
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        backupResult.CanceledByCancelationToken = true;
                                        backupResult.BackupFolderIdResult = string.Empty;
                                        return backupResult;
                                    }
                                    OnProgressUploadFile(0, 0, "", "Inicia creación de respaldo de empresa: " + empresa.CompanyName + " de AdminPAQ");
                                    Commons.Logger.WriteInApplicactionLog("Inicia creación de respaldo de empresa: " + empresa.CompanyName + " de AdminPAQen la ruta: " + snap_path);

                                    if (Directory.Exists(empresaPath))
                                    {
                                        var backupPath = "";
                                        /// delete unwanted characters
                                        var invalids = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                                        for (int i = 0; i < invalids.Length; i++)
                                        {
                                            char invalidChar = invalids[i];
                                            empresa.CompanyName = empresa.CompanyName.Replace(invalidChar.ToString(), "-");
                                        }

                                        var idfolderEmpresaActual = string.Empty;
                                        if (!onlyLocalBackup)
                                        {
                                            try
                                            {
                                                // If folder creation fails, idfolderEmpresaActual
                                                // stays empty and the company is still backed up.
                                                // Its upload then uses that empty id as the
                                                // destination.
                                                idfolderEmpresaActual = await CloudDrive.CreateFolder(empresa.CompanyName, idfolderEmpresas);
                                            }
                                            catch (Exception ex)
                                            {
                                                var messagText = "Error al crear la carpeta en la nube para la empresa " + empresa.CompanyName + " -  Respaldos de empresa de Factura Electrónica.";
                                                OnProgressUploadFile(0, 0, "", ex.Message);
                                                Commons.Logger.WriteInApplicactionLog(messagText);
                                                Commons.Logger.WriteExceptionInLog(ex);
                                                backupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(messagText, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                                                backupResult.HadErrors = true;
                                            }

                                        }
                                        backupPath = CreateTemporalLocalFolder(companiesBackupFolder, empresa.CompanyName, empresa.Type, (int)empresa.CompanyId);

                                        try
                                        {
                                            /// Create the Backup on Temporal Backup Folder
                                            var companyResult = await Contpaq.AdminPAQ.GetBackup(int.Parse(empresa.Instance), backupPath, snap_path, empresa.CompanyName, empresa.User, copyCompacCompanyFolder, cancellationToken);
                                            companyResult.BackupFolderIdResult = backupPath;
                                            companyResult = await CreateLocalBackupAndSendTocloud(localBackUpPath, onlyLocalBackup, keepLocalBackup, companyResult, backupPath, idfolderEmpresaActual, empresa, companyResult.BackupFolderIdResult, cancellationToken);
                                            // Each company's errors join those of the earlier ones.
                                            backupResult.HadErrors |= companyResult.HadErrors;
                                            backupResult.ErrorsList.AddRange(companyResult.ErrorsList);
                                        }
                                        catch (Exception ex)
                                        {
                                            backupResult.HadErrors = true;
                                            backupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem("Error al crear respaldo de empresa AdminPAQ: " + empresa.CompanyName, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                                        }

                                        OnProgressUploadFile(0, 0, "", "Respaldo de empresa: " + empresa.CompanyName + " creado");
                                        Commons.Logger.WriteInApplicactionLog("Respaldo de empresa: " + empresa.CompanyName + " creado");
                                        // A company skipped because its path was not found adds
                                        // nothing here, so the bar falls short of the full share
                                        // when companies are missing.
                                        Progress += partialProgress;
                                        OnProgressUploadFile(0, 0, "", "", Progress);
                                    }
                                    else
                                    {
                                        OnProgressUploadFile(0, 0, "", "Error: No existe la empresa: " + empresa.CompanyName + " de AdminPAQ/Factura");
                                    }
                                }
                            }
                        }
                        #endregion snapshot
                        Commons.Logger.WriteInApplicactionLog("Se desechó la instantánea VSS de forma correcta.");
                    }
                    // Marks completion for this pass, including a pass where some companies
                    // recorded errors.
                    backupResult.ProcessCompleted = true;
                    // 11 is past the loop limit of 10, so success ends the retry loop. The generic
                    // catch does the same.
                    retrySnapshot = 11;
                }
                catch (VssSnapshotSetInProgressException)
                {
                    // Only an in-progress snapshot set is retried; each retry restarts the pass
                    // from the first company.
                    Thread.Sleep(60000);
                    // After 11 in-progress failures the loop ends. No error is added for them, and
                    // ProcessCompleted keeps its initial value.
                    retrySnapshot++;
                }
                catch (Exception ex)
                {
                    var message = "Error al crear los respaldos de empresa de AdminPAQ/Factura.";
                    OnProgressUploadFile(0, 0, "", ex.Message);
                    Commons.Logger.WriteInApplicactionLog(message);
                    Commons.Logger.WriteExceptionInLog(ex);
                    backupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(message, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                    backupResult.HadErrors = true;
                    message = null;
                    retrySnapshot = 11;
                }
            }
            while (retrySnapshot <= 10);
            return backupResult;
        }

        /// <summary>
        /// Maps "\\server\share\rest" to the server-side local path through WMI Win32_Share on that
        /// server. For example, share "datos" at D:\Datos turns \\srv\datos\emp1 into
        /// D:\Datos\emp1. Failures come back as bracketed text, not as exceptions.
        /// </summary>
        public static string GetPath(string uncPath)
        {
            try
            {
                // Removes every double backslash, so paths[0] is the server and paths[1] is the
                // share name.
                uncPath = uncPath.Replace(@"\\", "");
                string[] paths = uncPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                if (paths.Length < 2)
                {
                    return @"[UNRESOLVED UNC PATH: " + uncPath + "]";
                }

                // WMI is queried on the server named in the path, using the current process's
                // credentials.
                ManagementScope scope = new ManagementScope(@"\\" + paths[0] + @"\root\cimv2");
                // Single quotes in the share name are escaped for the WQL string literal.
                SelectQuery query = new SelectQuery(@"Select * From Win32_Share Where Name = '" + paths[1].Replace("'", @"\'") + @"'");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
                string localPath = string.Empty;
                foreach (ManagementObject mo in searcher.Get())
                {
                    // If several shares match, the last one wins; if none match, localPath stays
                    // empty, and only the remaining segments are appended.
                    localPath = mo["path"].ToString();
                }

                if (paths.Length > 2)
                {
                    for (int i = 2; i < paths.Length; i++)
                    {
                        // No separator is added when the share path already ends with one. For
                        // example, a share at "D:\" plus "emp1" gives "D:\emp1".
                        localPath = localPath.EndsWith(@"\") ? localPath + paths[i] : localPath + @"\" + paths[i];
                    }
                }

                return localPath;

            }
            catch (Exception ex)
            {
                return "[ERROR RESOLVING UNC PATH: " + uncPath + ": " + ex.Message + "]";
            }
        }

        /// <summary>
        /// Backs up each Comercial Premium company into its own temp folder, optionally zips it,
        /// then copies it locally and uploads it through CreateLocalBackupAndSendTocloud.
        /// </summary>
        private async Task<CompanyBackupResult> CreateLocalComercialPremiumBackups(string companiesBackupFolder, string localBackUpPath, bool onlyLocalBackup, bool keepLocalBackup, bool copyCompacCompanyFolder, CancellationToken cancellationToken)
        {
            var companyBackupResult = new CompanyBackupResult();
            var backupPath = string.Empty;
            try
            {

                /// Get Liga list
                var listaempresas = Schemas.Companies.GetSavedCompanies(_configs.BackupConfigurationId).Where(c => c.Type == "ComercialPremium");
                if (listaempresas.Any())
                {
                    OnProgressUploadFile(0, 0, "", "Se inicia el respaldo de empresas de Comercial Premium");
                    var idfolderEmpresas = "";
                    if (!onlyLocalBackup)
                    {
                        idfolderEmpresas = await CloudDrive.CreateFolder("Respaldo Empresas de Comercial Premium", CloudCurrentBackupFolderId);
                    }

                    // The product result's BackupFolderIdResult holds the companies temp folder.
                    // Each company's own folder is passed on separately.
                    companyBackupResult.BackupFolderIdResult = companiesBackupFolder;
                    /// Empresas
                    if (!Directory.Exists(companiesBackupFolder))
                    {
                        Directory.CreateDirectory(companiesBackupFolder);
                    }

                    /// Loop throught list of companies
                    foreach (var empresa in listaempresas)
                    {
                        if (empresa.Type == "ComercialPremium")
                        {
                            OnProgressUploadFile(0, 0, "", "Inicia creación de respaldo de empresa: " + empresa.CompanyName);
                            Commons.Logger.WriteInApplicactionLog("Inicia creación de respaldo de empresa: " + empresa.CompanyName);

                            try
                            {
                                /// delete unwanted characters
                                var invalids = (new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars()));
                                for (int i = 0; i < invalids.Length; i++)
                                {
                                    char invalidChar = invalids[i];
                                    empresa.CompanyName = empresa.CompanyName.Replace(invalidChar.ToString(), "-");
                                }

                                /// Create folder destiny
                                backupPath = CreateTemporalLocalFolder(companiesBackupFolder, empresa.CompanyName, empresa.Type, (int)empresa.CompanyId);
                                // The backup object writes into this company's own temp folder
                                // under companiesBackupFolder.
                                var comercialPremiumBackup = new Contpaq.ComercialPremium(empresa.Instance, empresa.CompanyName, empresa.User, empresa.Password, backupPath);

                                /// Checking if company name is duplicate inside the task and setting an alternative connect if exists
                                var ocurrencia = RegistrarYObtenerOcurrencia(empresa.CompanyName, "ComercialPremium");
                                // The first company with a given name returns 1. A second company
                                // with the same name returns 2, and GetNextCompanyWithSameName(2)
                                // is called so that this object targets the next match.
                                if (ocurrencia > 1)
                                {
                                    await comercialPremiumBackup.GetNextCompanyWithSameName(ocurrencia);
                                }

                                var companyResult = await comercialPremiumBackup.CreateBackupAsync(copyCompacCompanyFolder).ConfigureAwait(false);
                                companyResult.BackupFolderIdResult = backupPath;

                                if (generalConfigs.ZipCompanyBackups)
                                {
                                    // Zip errors are added to the shared result for the product
                                    // type.
                                    ZipFoldersInternal(backupPath, ref companyBackupResult, cancellationToken);
                                }

                                // The company backup's errors are copied into the product result,
                                // and HadErrors is set only when there is at least one error.
                                if (companyResult.ErrorsList.Count > 0)
                                {
                                    companyBackupResult.HadErrors = true;
                                    foreach (var error in companyResult.ErrorsList)
                                    {
                                        companyBackupResult.ErrorsList.Add(error);
                                    }
                                }

                                // The product result is passed in and returned updated, so copy
                                // and upload errors gather in the same object across all
                                // companies.
                                companyBackupResult = await CreateLocalBackupAndSendTocloud(localBackUpPath, onlyLocalBackup, keepLocalBackup, companyBackupResult, backupPath, idfolderEmpresas, empresa, companyResult.BackupFolderIdResult, cancellationToken);

                                OnProgressUploadFile(0, 0, "", "Respaldo de empresa: " + empresa.CompanyName + " creado");
                                Commons.Logger.WriteInApplicactionLog("Respaldo de empresa: " + empresa.CompanyName + " creado");
                                Progress += partialProgress;
                                OnProgressUploadFile(0, 0, "", "", Progress);
                            }
                            catch (Exception ex)
                            {
                                var errorMessage = "No se respaldo la empresa: \"" + empresa.CompanyName + "\" de Comercial Premium.";
                                OnProgressUploadFile(0, 0, "", errorMessage);
                                Commons.Logger.WriteInApplicactionLog("Error al intentar generar el respaldo de la base de datos de Comercial Premium " + empresa.CompanyName + ", parametros: " + empresa.Instance + "," + empresa.CompanyName + "," + empresa.User + ".");
                                Commons.Logger.WriteExceptionInLog(ex);
                                companyBackupResult.HadErrors = true;
                                companyBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                            }
                        }
                    }
                }
                companyBackupResult.ProcessCompleted = true;
            }
            catch (Exception ex)
            {
                var errorMessage = "Crear respaldo de empresa de Comercial Premium.";
                OnProgressUploadFile(0, 0, "", "Error: " + errorMessage);
                Commons.Logger.WriteInApplicactionLog("Error: " + errorMessage);
                Commons.Logger.WriteExceptionInLog(ex);
                companyBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                companyBackupResult.HadErrors = true;
                companyBackupResult.ProcessCompleted = false;
            }
            return companyBackupResult;
        }

        /// <summary>
        /// Backs up Contabilidad companies. One company name can map to several databases, and each
        /// database gets its own temp folder, backup and upload.
        /// </summary>
        public async Task<CompanyBackupResult> CreateLocalContabilidadBackups(string companiesBackupFolder, string localBackUpPath, bool onlyLocalBackup, bool keepLocalBackup, bool copyCompacCompanyFolder, CancellationToken cancellationToken)
        {
            var companyBackupResult = new CompanyBackupResult();
            var backupPath = string.Empty;
            try
            {
                /// Get Liga list
                var listaempresas = AlleTia.Schemas.Companies.GetSavedCompanies(_configs.BackupConfigurationId).Where(c => c.Type == "Contabilidad");

                if (listaempresas.Any())
                {
                    OnProgressUploadFile(0, 0, "", "Se inicia el respaldo de empresas contables");
                    var idfolderEmpresas = "";

                    if (!onlyLocalBackup)
                    {
                        var cloudFolderName = "Respaldo Empresas de Contabilidad";
                        idfolderEmpresas = await CloudDrive.CreateFolder(cloudFolderName, CloudCurrentBackupFolderId);
                    }

                    if (!Directory.Exists(companiesBackupFolder))
                    {
                        Directory.CreateDirectory(companiesBackupFolder);
                    }
                    // Only an entry whose name equals the one just processed is skipped, since
                    // GetCompanyDbName already returns every database for that name. The same name
                    // appearing later, after a different one, is processed again.
                    var lastCompanyName = "";

                    /// Loop throught list of companies
                    foreach (var empresa in listaempresas)
                    {
                        if (empresa.Type == "Contabilidad")
                        {
                            /// Check if needed to create more Contabilidad Backups
                            if (lastCompanyName != empresa.CompanyName)
                            {
                                lastCompanyName = empresa.CompanyName;
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    companyBackupResult.CanceledByCancelationToken = true;
                                    companyBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem("Se detuvo el proceso de respaldo de empresa de contabilidad a petición del usuario", string.Empty, (int)ErrorTypesEnum.Backup));
                                    return companyBackupResult;
                                }

                                OnProgressUploadFile(0, 0, "", "Inicia creación de respaldo de empresa: " + empresa.CompanyName);
                                Commons.Logger.WriteInApplicactionLog("Inicia creación de respaldo de empresa: " + empresa.CompanyName);
                                // Returns every database registered for this company name. Each
                                // one is backed up into its own temp folder and uploaded in turn.
                                var companiesList = Contpaq.Contabilidad.GetCompanyDbName(empresa.Instance, empresa.CompanyName, empresa.User, empresa.Password);
                                foreach (var nameDB in companiesList)
                                {
                                    var contabilidadDBName = nameDB;
                                    /// Create folder destiny
                                    var invalids = (new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars()));
                                    // Unlike the other products, invalid characters are removed
                                    // here, not replaced, and the name is cut to 40 characters.
                                    empresa.CompanyName = Regex.Replace(empresa.CompanyName, "[" + Regex.Escape(invalids) + "]", "");
                                    // The name is cut to 40 characters. For example, a
                                    // 55-character name keeps its first 40, and a shorter name is
                                    // unchanged.
                                    empresa.CompanyName = empresa.CompanyName.Substring(0, empresa.CompanyName.Length < 40 ? empresa.CompanyName.Length : 40);
                                    // A second database of the same company gets a
                                    // "_duplicada_<id>" folder through CreateTemporalLocalFolder.
                                    backupPath = CreateTemporalLocalFolder(companiesBackupFolder, empresa.CompanyName, "Contabilidad", (int)empresa.CompanyId);

                                    // The backup runs on a thread-pool task. An exception inside
                                    // it is recorded directly on the product result, and an empty
                                    // currentResult is returned in that case.
                                    var companyResult = await System.Threading.Tasks.Task.Run(async () =>
                                    {
                                        CompanyBackupResult currentResult = new CompanyBackupResult();
                                        try
                                        {
                                            AlleTia.Contpaq.Contabilidad backupContabilidad = new AlleTia.Contpaq.Contabilidad(empresa.Instance, contabilidadDBName, empresa.User, empresa.Password, empresa.CompanyName);
                                            currentResult = await backupContabilidad.CreateContabilidadBackup(backupPath, copyCompacCompanyFolder);
                                            if (generalConfigs.ZipCompanyBackups)
                                            {
                                                ZipFoldersInternal(backupPath, ref companyBackupResult, cancellationToken);
                                                // BackupFolderIdResult is set here only when zipping
                                                // is on. Otherwise it keeps whatever
                                                // CreateContabilidadBackup returned.
                                                currentResult.BackupFolderIdResult = backupPath;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            var errorMessage = "Error al crear respaldo de empresa " + empresa.CompanyName + " de contabilidad.";
                                            OnProgressUploadFile(0, 0, "", "Error: " + errorMessage);
                                            Commons.Logger.WriteInApplicactionLog("Error: " + errorMessage);
                                            Commons.Logger.WriteExceptionInLog(ex);
                                            companyBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                                            companyBackupResult.HadErrors = true;
                                            companyBackupResult.ProcessCompleted = false;
                                        }
                                        return currentResult;
                                    }, cancellationToken);
                                    // Errors from the inner task are merged into the product-level
                                    // result before the copy and upload.
                                    if (companyResult.HadErrors)
                                    {
                                        companyBackupResult.HadErrors = true;
                                        foreach (var error in companyResult.ErrorsList)
                                        {
                                            companyBackupResult.ErrorsList.Add(error);
                                        }
                                    }

                                    // companyResult.BackupFolderIdResult decides whether anything
                                    // is copied or uploaded, because
                                    // CreateLocalBackupAndSendTocloud first checks that this
                                    // folder exists.
                                    companyBackupResult = await CreateLocalBackupAndSendTocloud(localBackUpPath, onlyLocalBackup, keepLocalBackup, companyBackupResult, backupPath, idfolderEmpresas, empresa, companyResult.BackupFolderIdResult, cancellationToken);

                                    OnProgressUploadFile(0, 0, "", "Respaldo de empresa: " + empresa.CompanyName + " completado.");
                                    Commons.Logger.WriteInApplicactionLog("Respaldo de empresa: " + empresa.CompanyName + " completado.");
                                    Progress += partialProgress;
                                    OnProgressUploadFile(0, 0, "", "", Progress);
                                }
                            }
                        }
                    }

                    // The instance-level complement folder is copied, uploaded, then deleted, so
                    // it is sent once per run and not with every company.
                    if (Directory.Exists(@companiesBackupFolder + "\\Complementos de respaldo Instancia COMPAC_Contabilidad"))
                    {

                        if (keepLocalBackup)
                        {
                            // The copy goes to "<companies local path>\Contabilidad\Complementos
                            // de respaldo Instancia COMPAC_Contabilidad", and true allows existing
                            // files to be overwritten.
                            Directory.Copy(@companiesBackupFolder + "\\Complementos de respaldo Instancia COMPAC_Contabilidad", localBackUpPath + "\\Contabilidad\\Complementos de respaldo Instancia COMPAC_Contabilidad", true);
                        }
                        if (!onlyLocalBackup)
                        {
                            OnProgressUploadFile(0, 0, "", "Enviando respaldo complementario de contabilidad a la nube.");
                            var remoteCompanyBackupFolder = await CloudDrive.CreateFolder("Complementos de respaldo Instancia COMPAC_Contabilidad", idfolderEmpresas);
                            var enviado = await LoadFilesOfSingleDirectoryToCloud(cancellationToken, companiesBackupFolder + "\\Complementos de respaldo Instancia COMPAC_Contabilidad", remoteCompanyBackupFolder);
                            companyBackupResult.HadErrors |= enviado.HadErrors;
                            companyBackupResult.ErrorsList.AddRange(enviado.ErrorsList);
                        }
                        Directory.Delete(@companiesBackupFolder + "\\Complementos de respaldo Instancia COMPAC_Contabilidad", true, true);

                    }
                }
                companyBackupResult.ProcessCompleted = true;
            }
            catch (Exception ex)
            {
                var errorMessage = "Error al crear respaldo de empresa de contabilidad.";
                OnProgressUploadFile(0, 0, "", "Error: " + errorMessage);
                Commons.Logger.WriteInApplicactionLog("Error: " + errorMessage);
                Commons.Logger.WriteExceptionInLog(ex);
                companyBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                companyBackupResult.HadErrors = true;
                companyBackupResult.ProcessCompleted = false;
            }
            return companyBackupResult;
        }

        /// <summary>
        /// Creates "&lt;companies folder&gt;\&lt;name&gt;_&lt;type&gt;", trimmed and lowercased. A
        /// name already created in this run gets "_duplicada_&lt;companyId&gt;" appended so that
        /// two companies never share a folder.
        /// </summary>
        private string CreateTemporalLocalFolder(string companiesBackupFolder, string companyName, string companyType, int companyId)
        {
            // The path is trimmed and lowercased. For example, "C:\T\Empresas", "Acme SA" and
            // "Nominas" give "c:\t\empresas\acme sa_nominas".
            var tempLocalFolder = (companiesBackupFolder + "\\" + companyName + "_" + companyType).Trim().ToLower();

            if (!createdCompaniesDirectories.Contains(tempLocalFolder))
            {
                tempLocalFolder = Directory.CreateDirectory(tempLocalFolder).FullName;
            }
            else
            {
                // For example, a second "acme sa" Nominas company with id 7 gets
                // "c:\t\empresas\acme sa_nominas_duplicada_7".
                tempLocalFolder = Directory.CreateDirectory(tempLocalFolder + "_duplicada_" + companyId).FullName;
            }
            // The stored value is the full name that was created, which later calls compare
            // against.
            createdCompaniesDirectories.Add(tempLocalFolder);
            return tempLocalFolder;
        }

        /// <summary>
        /// Backs up Nominas companies the same way as the other products, plus one backup per run
        /// of the shared payroll databases.
        /// </summary>
        private async Task<CompanyBackupResult> CreateLocalNominasBackups(string companiesBackupFolder, string localBackUpPath, bool onlyLocalBackup, bool keepLocalBackup, bool createCompacCompanyFolder, CancellationToken cancellationToken)
        {
            var companyBackupResult = new CompanyBackupResult();
            var backupPath = string.Empty;

            try
            {
                /// Get Liga list
                var listaempresas = AlleTia.Schemas.Companies.GetSavedCompanies(_configs.BackupConfigurationId).Where(c => c.Type == "Nominas");

                if (listaempresas.Any())
                {
                    OnProgressUploadFile(0, 0, "", "Se inicia el respaldo de empresas de nóminas");
                    String idfolderEmpresas = "";
                    string basesComplementarias = string.Empty;

                    if (!onlyLocalBackup)
                    {
                        var cloudFolderName = "Respaldo Empresas de Nominas";
                        idfolderEmpresas = await CloudDrive.CreateFolder(cloudFolderName, CloudCurrentBackupFolderId);
                    }
                    companyBackupResult.BackupFolderIdResult = companiesBackupFolder;
                    /// Empresas
                    if (!Directory.Exists(companiesBackupFolder))
                    {
                        Directory.CreateDirectory(companiesBackupFolder);
                    }

                    /// Loop throught list of companies
                    foreach (var empresa in listaempresas)
                    {
                        if (empresa.Type == "Nominas")
                        {
                            OnProgressUploadFile(0, 0, "", "Inicia creación de respaldo de empresa: " + empresa.CompanyName);
                            Commons.Logger.WriteInApplicactionLog("Inicia creación de respaldo de empresa: " + empresa.CompanyName + "de Nóminas.");

                            try
                            {
                                /// delete unwanted characters
                                var invalids = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                                for (int i = 0; i < invalids.Length; i++)
                                {
                                    char invalidChar = invalids[i];
                                    empresa.CompanyName = empresa.CompanyName.Replace(invalidChar.ToString(), "-");
                                }

                                /// Create folder destiny
                                backupPath = CreateTemporalLocalFolder(companiesBackupFolder, empresa.CompanyName, empresa.Type, (int)empresa.CompanyId);

                                ///// Do backup Nominas process
                                var nominasBackups = new Contpaq.Nominas(empresa.Instance, empresa.CompanyName, empresa.User, empresa.Password, backupPath);
                                // The backup writes into this company's temp folder;
                                // createCompacCompanyFolder is passed through unchanged.
                                var companyResult = await nominasBackups.CreateBackupAsync(createCompacCompanyFolder);
                                companyResult.BackupFolderIdResult = backupPath;

                                if (generalConfigs.ZipCompanyBackups)
                                {
                                    ZipFoldersInternal(backupPath, ref companyBackupResult, cancellationToken);
                                }

                                if (companyResult.ErrorsList.Count > 0)
                                {
                                    companyBackupResult.HadErrors = true;
                                    foreach (var error in companyResult.ErrorsList)
                                    {
                                        companyBackupResult.ErrorsList.Add(error);
                                    }
                                }
                                companyBackupResult = await CreateLocalBackupAndSendTocloud(localBackUpPath, onlyLocalBackup, keepLocalBackup, companyBackupResult, backupPath, idfolderEmpresas, empresa, companyResult.BackupFolderIdResult, cancellationToken);

                                OnProgressUploadFile(0, 0, "", "Respaldo de empresa: " + empresa.CompanyName + " completado correctamente.");
                                Commons.Logger.WriteInApplicactionLog("Respaldo de empresa: " + empresa.CompanyName + " completado correctamente.");
                                Progress += partialProgress;
                                OnProgressUploadFile(0, 0, "", "", Progress);

                                // basesComplementarias stays empty until the first successful
                                // complement backup, so the shared databases are backed up once
                                // per run and not once per company.
                                if (basesComplementarias == string.Empty)
                                {
                                    try
                                    {
                                        // Returns the path of the shared-database backup. A folder
                                        // path is copied and uploaded as a folder, and a file path
                                        // as a single file.
                                        basesComplementarias = await nominasBackups.CreateNominasComplementBackup();
                                        if (keepLocalBackup)
                                        {

                                            // empresa.Type is "Nominas" here because of the filter
                                            // above, so the switch leaves it unchanged and the
                                            // copy goes to "<companies local path>\Nominas".
                                            var companyType = empresa.Type;
                                            switch (companyType)
                                            {
                                                case "AdminPaq":
                                                    companyType = "AdminPAQ-Factura Electronica";
                                                    break;
                                                case "ComercialPremium":
                                                    companyType = "Comercial Premium";
                                                    break;
                                            }

                                            // On a network path, SendBackupToLocalDestiny may
                                            // create a numbered sibling folder instead of reusing
                                            // an existing one.
                                            await SendBackupToLocalDestiny(basesComplementarias, Path.Combine(localBackUpPath, companyType));
                                        }
                                        if (!onlyLocalBackup)
                                        {
                                            var enviado = await SendBackupToCloudDestiny(basesComplementarias, idfolderEmpresas, cancellationToken);
                                            companyBackupResult.HadErrors |= enviado.HadErrors;
                                            companyBackupResult.ErrorsList.AddRange(enviado.ErrorsList);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        var message = "No fue posible crear los respaldos de las bases de datos de Control de Nominas (nomGenerales,ADD_Catalogos,DB_Directory)";
                                        Commons.Logger.WriteInApplicactionLog(message);
                                        Commons.Logger.WriteExceptionInLog(ex);
                                        companyBackupResult.HadErrors = true;
                                        companyBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(message, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                                    }
                                }


                            }
                            catch (Exception ex)
                            {
                                var errorMessage = "No se respaldo la empresa: \"" + empresa.CompanyName + "\" de nóminas.";
                                OnProgressUploadFile(0, 0, "", errorMessage);
                                Commons.Logger.WriteInApplicactionLog("Error al intentar generar el respaldo de la base de datos de nóminas " + empresa.CompanyName + ", parametros: " + empresa.Instance + "," + empresa.CompanyName + "," + empresa.User + ".");
                                Commons.Logger.WriteExceptionInLog(ex);
                                companyBackupResult.HadErrors = true;
                                companyBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                            }
                        }
                    }
                }
                companyBackupResult.ProcessCompleted = true;
            }
            catch (Exception ex)
            {
                var errorMessage = "Crear respaldo de empresa de nómina.";
                OnProgressUploadFile(0, 0, "", "Error: " + errorMessage);
                Commons.Logger.WriteInApplicactionLog("Error: " + errorMessage);
                Commons.Logger.WriteExceptionInLog(ex);
                companyBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                companyBackupResult.HadErrors = true;
                companyBackupResult.ProcessCompleted = false;
            }
            return companyBackupResult;
        }

        /// <summary>
        /// Zips backupPath to "&lt;backupPath&gt;.zip", then replaces the folder's contents with
        /// that zip. The folder path stays a directory that now holds only "&lt;name&gt;.zip".
        /// </summary>
        private void ZipFoldersInternal(string backupPath, ref CompanyBackupResult companyBackupResult, CancellationToken cancellationToken)
        {
            try
            {
                Zip z = new Zip();
                z.ZippingFileProgress += ZipProcess_FileUploadOnProgress;
                // The zip is written next to the folder, not inside it, so the folder can be
                // deleted and recreated afterwards.
                z.ZipFolder(backupPath, backupPath + ".zip", cancellationToken);
                // Busy-waits until the Zip object reports that it has finished.
                do
                {
                    Console.WriteLine("is in process...");
                }
                while (z.IsZipping == true);
            }
            catch (Exception ex)
            {
                companyBackupResult.HadErrors = true;
                companyBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem("Error en el proceso de compresión de respaldos de empresa.", JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                Commons.Logger.WriteInApplicactionLog("Error en el proceso de compresión del respaldo de la empresa.");
                Commons.Logger.WriteExceptionInLog(ex);
                return;
            }

            // Up to 5 attempts, 60 seconds apart, to delete the unzipped folder and move the zip
            // into the recreated folder. Success sets tries to 5 to stop the loop.
            var tries = 0;

            //Borrar directorio sin zip luego renombrar el zip
            do
            {
                try
                {
                    if (File.Exists(backupPath + ".zip"))
                    {
                        Directory.Delete(backupPath, true);
                        Directory.CreateDirectory(backupPath);
                        FileInfo fi = new FileInfo(backupPath + ".zip");
                        // For example, "c:\t\empresas\acme_nominas.zip" is moved to
                        // "c:\t\empresas\acme_nominas\acme_nominas.zip".
                        File.Move(backupPath + ".zip", backupPath + @"\" + fi.Name);
                        tries = 5;
                    }
                }
                catch (Exception ex)
                {
                    OnProgressUploadFile(0, 0, "", "No fue posible eliminar el directorio: '" + backupPath + "'");
                    OnProgressUploadFile(0, 0, "", "Se intentará de nuevo en 60 segundos...");
                    Commons.Logger.WriteExceptionInLog(ex, "Error al intentar eliminar el directorio " + backupPath);
                    tries++;
                    Thread.Sleep(60000);
                }
            }
            while (tries < 5);
        }

        /// <summary>
        /// Forwards zip progress. Byte counts are sent when both values are positive; otherwise the
        /// file name is sent with the zip's own message.
        /// </summary>
        private void ZipProcess_FileUploadOnProgress(object sender, ZipFileEventArgs e)
        {
            if (e.BytesTransferred > 0 && e.TotalBytesToTransfer > 0)
            {
                OnProgressUploadFile(e.BytesTransferred, e.TotalBytesToTransfer, e.FileName, "");
            }
            else
            {
                OnProgressUploadFile(0, 0, e.FileName, e.Message);
            }
        }

        /// <summary>
        /// Backs up Comercial Pro companies. It checks for cancellation before each company and
        /// returns early with a note when a cancel is requested.
        /// </summary>
        public async Task<CompanyBackupResult> CreateComercialProBackup(string companiesBackupFolder, string localBackUpPath, bool onlyLocalBackup, bool keepLocalBackup, bool copyCompacCompanyFolder, CancellationToken cancellationToken)
        {
            var companyBackupResult = new CompanyBackupResult();
            var backupPath = string.Empty;
            try
            {
                /// Get Liga list
                var listaempresas = AlleTia.Schemas.Companies.GetSavedCompanies(_configs.BackupConfigurationId).Where(c => c.Type == "Comercial Pro");

                /// Check if contains ComercialPro
                if (listaempresas.Any())
                {
                    OnProgressUploadFile(0, 0, "", "Se inicia el respaldo de empresas de Comercial Pro");
                    var idfolderEmpresas = "";
                    if (!onlyLocalBackup)
                    {
                        var cloudFolderName = "Respaldo Empresas de Comercial Pro";
                        idfolderEmpresas = await CloudDrive.CreateFolder(cloudFolderName, CloudCurrentBackupFolderId);
                    }
                    /// Empresas
                    if (!Directory.Exists(companiesBackupFolder))
                    {
                        Directory.CreateDirectory(companiesBackupFolder);
                    }

                    /// Loop throught list of companies
                    foreach (var empresa in listaempresas)
                    {
                        if (empresa.Type == "Comercial Pro")
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                companyBackupResult.CanceledByCancelationToken = true;
                                companyBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem("Se detuvo el proceso de respaldo de empresa de Comercial Pro a petición del usuario", string.Empty, (int)ErrorTypesEnum.Backup));
                                return companyBackupResult;
                            }

                            OnProgressUploadFile(0, 0, "", "Inicia creación de respaldo de empresa: " + empresa.CompanyName);
                            Commons.Logger.WriteInApplicactionLog("Inicia creación de respaldo de empresa: " + empresa.CompanyName);

                            /// Create folder destiny
                            backupPath = CreateTemporalLocalFolder(companiesBackupFolder, empresa.CompanyName, empresa.Type, (int)empresa.CompanyId);
                            // The backup runs on a thread-pool task. Its failures are recorded
                            // directly on the product result, and an empty currentResult is
                            // returned in that case.
                            var companyResult = await System.Threading.Tasks.Task.Run(async () =>
                            {
                                CompanyBackupResult currentResult = new CompanyBackupResult();
                                try
                                {
                                    currentResult = await AlleTia.Contpaq.ComercialPro.CreateBackupAsync(empresa.CompanyName, empresa.Instance, empresa.User, empresa.Password, backupPath, copyCompacCompanyFolder, cancellationToken).ConfigureAwait(false);
                                    if (generalConfigs.ZipCompanyBackups)
                                    {
                                        // The zip replaces the folder contents, and
                                        // BackupFolderIdResult is set to the folder that now holds
                                        // only the zip.
                                        ZipFoldersInternal(backupPath, ref companyBackupResult, cancellationToken);
                                        currentResult.BackupFolderIdResult = backupPath;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    var errorMessage = "Error al crear respaldo de empresa " + empresa.CompanyName + " de Comercial Pro.";
                                    OnProgressUploadFile(0, 0, "", "Error: " + errorMessage);
                                    Commons.Logger.WriteInApplicactionLog("Error: " + errorMessage);
                                    Commons.Logger.WriteExceptionInLog(ex);
                                    companyBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                                    companyBackupResult.HadErrors = true;
                                    companyBackupResult.ProcessCompleted = false;
                                }
                                return currentResult;
                            }, cancellationToken).ConfigureAwait(false);
                            if (companyResult.HadErrors)
                            {
                                companyBackupResult.HadErrors = true;
                                foreach (var error in companyResult.ErrorsList)
                                {
                                    companyBackupResult.ErrorsList.Add(error);
                                }
                            }

                            companyBackupResult = await CreateLocalBackupAndSendTocloud(localBackUpPath, onlyLocalBackup, keepLocalBackup, companyBackupResult, backupPath, idfolderEmpresas, empresa, companyResult.BackupFolderIdResult, cancellationToken);


                            OnProgressUploadFile(0, 0, "", "Respaldo de empresa: " + empresa.CompanyName + " completado.");
                            Commons.Logger.WriteInApplicactionLog("Respaldo de empresa: " + empresa.CompanyName + " completado.");
                            Progress += partialProgress;
                            OnProgressUploadFile(0, 0, "", "", Progress);
                        }
                    }
                }
                companyBackupResult.ProcessCompleted = true;
            }
            catch (Exception ex)
            {
                var errorMessage = "Error al crear respaldo de empresa de Comercial Pro.";
                OnProgressUploadFile(0, 0, "", "Error: " + errorMessage);
                Commons.Logger.WriteInApplicactionLog("Error: " + errorMessage);
                Commons.Logger.WriteExceptionInLog(ex);
                companyBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                companyBackupResult.HadErrors = true;
                companyBackupResult.ProcessCompleted = false;
            }
            return companyBackupResult;
        }

        /// <summary>
        /// Copies a file or folder into a local or network destination. An existing network
        /// destination gets a numbered sibling through CrearEstructuraDeDirectoriosLocal.
        /// </summary>
        private async Task<bool> SendBackupToLocalDestiny(string sourcePath, string destinyLocalPath)
        {
            // The possibly renamed path returned here is the one the copy uses.
            destinyLocalPath = CrearEstructuraDeDirectoriosLocal(destinyLocalPath);
            /// Copy backups to local folder
            CopyToLocalBackupFolder(_configs.NetworkBackUpFolderCredentials, sourcePath, destinyLocalPath, File.GetAttributes(sourcePath) == FileAttributes.Directory ? FileType.Folder : FileType.Archive);
            return true;
        }

        /// <summary>
        /// Uploads a folder's files, or a single file. A missing file returns an empty result that
        /// is not marked completed.
        /// </summary>
        private async Task<ZalviRix.Core.Interfaces.IResult> SendBackupToCloudDestiny(string sourcePath, string DestinyCloudfolderId, CancellationToken cancellationToken)
        {
            ZalviRix.Core.Interfaces.IResult operationResult = new OperationResult();
            if (File.GetAttributes(sourcePath) == FileAttributes.Directory)
            {
                // A folder is uploaded file by file, with no subfolders, into the destination id.
                operationResult = await LoadFilesOfSingleDirectoryToCloud(cancellationToken, sourcePath, DestinyCloudfolderId);
            }
            else
            {
                FileInfo file = new FileInfo(sourcePath);
                if (file.Exists)
                {
                    FileSended fileSended = await CloudDrive.UploadFileAsync(file.FullName, DestinyCloudfolderId, null, cancellationToken);
                    operationResult.CanceledByCancelationToken = cancellationToken.IsCancellationRequested;
                    operationResult.ProcessCompleted = true;
                    // The provider signals a failed upload with an empty CloudKeyId.
                    operationResult.HadErrors = fileSended.CloudKeyId == string.Empty;
                }
            }
            return operationResult;
        }

        /// <summary>
        /// For one company's temp folder, copies it under "&lt;local path&gt;\&lt;product
        /// folder&gt;" when local copies are enabled, uploads its files to idfolderEmpresas unless
        /// the run is local only, and then deletes the temp folder.
        /// </summary>
        private async Task<CompanyBackupResult> CreateLocalBackupAndSendTocloud(string localBackUpPath, bool onlyLocalBackup, bool keepLocalBackup, CompanyBackupResult companyBackupResult, string backupPath, string idfolderEmpresas, Companies empresa, string BackupFolderIdResult, CancellationToken cancellationToken)
        {
            var typeOfCompanyFolderName = empresa.Type;

            // Maps internal type codes to the display folder names used locally. Other types use
            // their code as the folder name.
            switch (empresa.Type)
            {
                case "AdminPaq":
                    typeOfCompanyFolderName = "AdminPAQ-Factura Electronica";
                    break;
                case "ComercialPremium":
                    typeOfCompanyFolderName = "Comercial Premium";
                    break;
                default:
                    break;
            }

            // Nothing is copied or uploaded when the folder reported by the backup does not exist,
            // for example when zipping failed and left no path.
            if (Directory.Exists(BackupFolderIdResult))
            {
                if (keepLocalBackup == true)
                {
                    try
                    {
                        OnProgressUploadFile(0, 0, "", "Creando respaldo local de empresa: " + empresa.CompanyName + " de " + typeOfCompanyFolderName + ".");

                        var path = localBackUpPath + "\\" + typeOfCompanyFolderName;

                        // Avoids nesting a folder inside another folder with the same name.
                        if (Path.GetFileName(path) != Path.GetFileName(backupPath))
                        {
                            // For example, "X\Respaldo de empresas" with type "Nominas" and temp
                            // folder "c:\t\empresas\acme_nominas" gives "X\Respaldo de
                            // empresas\Nominas\acme_nominas".
                            path = Path.Combine(path, Path.GetFileName(backupPath));
                        }

                        await SendBackupToLocalDestiny(backupPath, path);

                    }
                    catch (Exception ex)
                    {
                        var Message = "Error al enviar el respaldo de empresa " + empresa.CompanyName + " de contabilidad al directorio local.";
                        ProcesarExcepcion(companyBackupResult, ex, Message);
                    }
                }
                if (!onlyLocalBackup)
                {
                    #region cloud
                    try
                    {
                        OnProgressUploadFile(0, 0, "", "Enviando respaldo de empresa: " + empresa.CompanyName + " de " + empresa.Type + " a la nube.");
                        var folderDestiny = idfolderEmpresas;
                        // Only the files directly inside backupPath are uploaded into
                        // idfolderEmpresas. When zipping is on, that is the single "<name>.zip".
                        var enviado = await LoadFilesOfSingleDirectoryToCloud(cancellationToken, backupPath, folderDestiny);
                        companyBackupResult.HadErrors |= enviado.HadErrors;
                        companyBackupResult.ErrorsList.AddRange(enviado.ErrorsList);
                    }
                    catch (Exception ex)
                    {
                        var Message = "Error al enviar el respaldo de empresa " + empresa.CompanyName + " de contabilidad a la nube.";
                        ProcesarExcepcion(companyBackupResult, ex, Message);
                    }
                    #endregion
                }
                // est sirve para esperar a que el snapshot se borre y orillar a los archivos en uso a guardar todo antes de eliminar el folder.
                int retries = 0;
                // Waits up to 31 × 20 ms (about 0.6 s) for the temp folder to empty, then deletes
                // it regardless.
                while (Directory.CountFileSystemObjects(backupPath, DirectoryEnumerationOptions.FilesAndFolders) > 0)
                {
                    await Task.Delay(20);
                    retries++;
                    if (retries > 30)
                    {
                        break;
                    }
                }

                try
                {
                    // Deleted recursively, read-only files included. A failed delete is ignored,
                    // and the task-level cleanup at the end of the run removes whatever remains.
                    Directory.Delete(backupPath, true, true);
                }
                catch { }
            }

            return companyBackupResult;
        }

        /// <summary>
        /// Ensures the destination exists. On a network path an existing folder is not reused; the
        /// first free "-1", "-2", and so on is created and returned instead. A local path is reused
        /// as is.
        /// </summary>
        private string CrearEstructuraDeDirectoriosLocal(string localCompanyBackupPath)
        {
            if (Utils.IsNetworkFolder(localCompanyBackupPath))
            {
                string username = _configs.NetworkBackUpFolderCredentials.User;
                string password = _configs.NetworkBackUpFolderCredentials.Password;
                var networkCredentialPath = localCompanyBackupPath;
                var networkCredential = new NetworkCredential
                {
                    Domain = (username.Contains(@"\"))
                            ? username.Substring(0, username.IndexOf(@"\"))
                            : "",
                    Password = password,
                    UserName = username
                };
                using (new NetworkConnection(networkCredentialPath, networkCredential))
                {
                    if (!Directory.Exists(localCompanyBackupPath))
                    {
                        Directory.CreateDirectory(localCompanyBackupPath);
                    }
                    else
                    {
                        // For example, if "X\Nominas" exists the method tries "X\Nominas-1", and
                        // if that exists too, "X\Nominas-2", creating the first free name.
                        int counter = 1;
                        bool found = false;
                        do
                        {
                            if (!Directory.Exists(localCompanyBackupPath + "-" + counter.ToString()))
                            {
                                localCompanyBackupPath = localCompanyBackupPath + "-" + counter.ToString();
                                Directory.CreateDirectory(localCompanyBackupPath);
                                found = true;
                            }
                            counter++;
                        }
                        while (found == false);
                    }
                }
            }
            else
            {
                if (!Directory.Exists(localCompanyBackupPath))
                {
                    Directory.CreateDirectory(localCompanyBackupPath);
                }
            }
            return localCompanyBackupPath;
        }

        /// <summary>
        /// Records the failure on the result and marks it not completed; it always returns null.
        /// </summary>
        private string ProcesarExcepcion(ZalviRix.Core.Interfaces.IResult companyBackupResult, Exception ex, string errorMessage)
        {
            OnProgressUploadFile(0, 0, "", "Error: " + errorMessage);
            Commons.Logger.WriteInApplicactionLog("Error: " + errorMessage);
            Commons.Logger.WriteExceptionInLog(ex);
            companyBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
            companyBackupResult.HadErrors = true;
            companyBackupResult.ProcessCompleted = false;
            errorMessage = null;
            return errorMessage;
        }

        /// <summary>
        /// Uploads each company temp folder under "Respaldo Empresas de &lt;type&gt;". The type and
        /// name are parsed from the folder name, and each type's cloud folder is created once.
        /// </summary>
        private async Task SendCompaniesBackupsToCloudPerDirectory(CloudService cloudService, bool onlyLocalBackup, string companiesBackupFolder, CancellationToken cancellationToken)
        {
            var directories = Directory.GetDirectories(companiesBackupFolder).ToList();
            Dictionary<string, string> companyTypeList = new Dictionary<string, string>();

            partialProgress = (10.00M / (directories.Count() == 0 ? 1 : directories.Count()));
            await System.Threading.Tasks.Task.Run(async () =>
            {
                foreach (var directory in directories)
                {
                    // The type is the text after the last "_" and the name is the text between the
                    // last "\" and that "_". For example, "...\acme_nominas" gives type "nominas"
                    // and name "acme". Folder names are lowercase, see CreateTemporalLocalFolder.
                    var companyType = directory.Substring(directory.LastIndexOf("_") + 1, (directory.Length - 1) - directory.LastIndexOf("_"));
                    var companyName = directory.Substring(directory.LastIndexOf("\\") + 1, (directory.LastIndexOf("_") - 1) - directory.LastIndexOf("\\"));

                    if (directory.Contains(companyType))
                    {
                        if (!companyTypeList.ContainsKey(companyType))
                        {
                            var currentDirectoryName = "Respaldo Empresas de " + companyType;
                            var currentDirectoryFolderId = await CloudDrive.CreateFolder(currentDirectoryName, CloudCurrentBackupFolderId);
                            companyTypeList.Add(companyType, currentDirectoryFolderId);
                        }
                    }
                    OnProgressUploadFile(0, 0, "", "Inicia el envío de respaldos de la empresa " + companyName + " de tipo " + companyType + " a la nube");
                    Commons.Logger.WriteInApplicactionLog("Inicia el envío de respaldos de la empresa " + companyName + " de tipo " + companyType + " a la nube");

                    try
                    {
                        var id = await CloudDrive.CreateFolder(companyName, companyTypeList[companyType]);
                        await LoadFilesOfSingleDirectoryToCloud(cancellationToken, directory, id);
                        OnProgressUploadFile(0, 0, "", "Terminó el envío de respaldos de la empresa " + companyName + " a la nube");
                        Commons.Logger.WriteInApplicactionLog("Terminó el envío de respaldos de la empresa " + companyName + " a la nube");
                    }
                    catch (Exception ex)
                    {
                        OnProgressUploadFile(0, 0, "", "Se encontró un error al intentar cargar el respaldo de " + companyName + " a la nube");
                        Commons.Logger.WriteExceptionInLog(ex);
                    }

                    Progress += partialProgress;
                    OnProgressUploadFile(0, 0, "", "", Progress);
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Backs up each saved folder or file: VSS snapshot for local paths, optional local copy or
        /// zip, then either a zip upload, a differential sync, or a full tree upload. In-progress
        /// snapshots are retried up to 5 times, 60 seconds apart.
        /// </summary>
        public async Task<OperationResult> CreateDirectoryBackupAsync(bool keepLocalBackupCopy, string localBackUpPath, string TemporalBackupFolder, string companiesBackUpFolder, string directoryTemporalBackupPath, CloudService cloudService, bool onlyLocalBackup, bool compressDirectories, string CloudMainFolderMachineId, CancellationToken cancellationToken)
        {
            var localBackupResult = new OperationResult();
            var operationResult = new List<OperationResult>();
            string DirectoryCloudIdFolder = "";
            string ArchiveCloudIdFolder = "";
            var directoryCloudIdExist = false;
            var archiveDirectoryCloudIdExist = false;
            var cantidaddirectorios = AlleTia.Schemas.BackupDirectory.GetSavedDirectoriesList(_configs.BackupConfigurationId).Count;
            // 10 points are spread over the directories; a count of zero becomes 1 to avoid
            // dividing by zero.
            cantidaddirectorios = cantidaddirectorios == 0 ? 1 : cantidaddirectorios;
            partialProgress = 10M / cantidaddirectorios;
            // For example, "D:\Respaldos\Diario" plus the run name gives
            // "D:\Respaldos\Diario\Respaldo_<timestamp>". Folder and file copies go into
            // subfolders of it.
            string localBackupDirectory = localBackUpPath + "\\" + DestinyFolderName;

            foreach (var directory in AlleTia.Schemas.BackupDirectory.GetSavedDirectoriesList(_configs.BackupConfigurationId))
            {
                var directoryToCopy = directory;
                FileType fileType = FileType.Folder;
                int retrySnapshot = 0;
                do
                {
                    try
                    {
                        // The stored JSON overrides the list entry, including type and
                        // differential state, but keeps the list's DirectoryId. A parse failure
                        // leaves the plain entry in use.
                        if (directoryToCopy.DirectoryInfo != null && directoryToCopy.DirectoryInfo != string.Empty)
                        {
                            var deserializedDirectory = JsonConvert.DeserializeObject<AlleTia.Schemas.BackupDirectory>(directoryToCopy.DirectoryInfo);
                            directoryToCopy = deserializedDirectory;
                            // The saved JSON sets the entry's type, so a stored file entry is
                            // handled as an Archive from the start of the pass.
                            fileType = directoryToCopy.Type;
                            directoryToCopy.DirectoryId = directory.DirectoryId;
                            deserializedDirectory = null;
                        }
                    }
                    catch { }
                    try
                    {
                        if (!onlyLocalBackup)
                        {
                            if (fileType == FileType.Folder)
                            {
                                // Differential folders live under the machine folder, not the run
                                // folder, so the same cloud folder is reused on every run.
                                if (directoryToCopy.DiferentialBackup)
                                {
                                    // When the shared differential folder does not exist yet, it
                                    // is created and the entry's own folder is created directly
                                    // under it, without a lookup.
                                    DirectoryCloudIdFolder = CloudDrive.GetFolderId("Respaldo de Directorios Actualizables", CloudMainFolderMachineId);
                                    if (string.IsNullOrEmpty(DirectoryCloudIdFolder))
                                    {
                                        DirectoryCloudIdFolder = await CloudDrive.CreateFolder("Respaldo de Directorios Actualizables", CloudMainFolderMachineId);
                                        DirectoryCloudIdFolder = await CloudDrive.CreateFolder(new DirectoryInfo(directoryToCopy.DirectoryPath).Name, DirectoryCloudIdFolder);
                                    }
                                    else
                                    {
                                        var id = CloudDrive.GetFolderId(new DirectoryInfo(directoryToCopy.DirectoryPath).Name, DirectoryCloudIdFolder);
                                        if (!string.IsNullOrEmpty(id))
                                        {
                                            DirectoryCloudIdFolder = id;
                                        }
                                        else
                                        {
                                            DirectoryCloudIdFolder = await CloudDrive.CreateFolder(new DirectoryInfo(directoryToCopy.DirectoryPath).Name, DirectoryCloudIdFolder);
                                        }

                                    }
                                }
                                else
                                {

                                    // The per-run "Respaldo de Directorios" and "Respaldo de
                                    // Archivos" folders are created at most once per call and
                                    // shared by all entries.
                                    if (!directoryCloudIdExist)
                                    {
                                        DirectoryCloudIdFolder = await CloudDrive.CreateFolder("Respaldo de Directorios", CloudCurrentBackupFolderId);
                                        directoryCloudIdExist = true;
                                    }
                                }
                            }
                            else //Archivo
                            {
                                if (!archiveDirectoryCloudIdExist)
                                {
                                    ArchiveCloudIdFolder = await CloudDrive.CreateFolder("Respaldo de Archivos", CloudCurrentBackupFolderId);
                                    archiveDirectoryCloudIdExist = true;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Commons.Logger.WriteExceptionInLog(ex);
                        OnProgressUploadFile(0, 0, "", "Error al crear el directorio en la nube :" + Path.GetFileName("Respaldo de directorios"));
                        localBackupResult.HadErrors = true;
                        localBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem("Error al crear el directorio en la nube para enviar los directorios.", JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                        // break leaves this entry's retry loop, so the entry is skipped and the
                        // next saved entry starts.
                        break;
                    }
                    try
                    {
                        #region snapshot
                        using (var vss = new VSS.VssBackup())
                        {
                            var directoryBackupSourcePath = directoryToCopy.DirectoryPath;
                            var canCompressFile = false;
                            double availableFreeSpace = 0;
                            long backupFileSizeInBytes = 0;
                            // For a network source this keeps the share's root. For a local source
                            // it is replaced below by the snapshot path of the volume root.
                            string rootPathVSS = Path.GetPathRoot(directoryToCopy.DirectoryPath);

                            // Local sources are read from a snapshot of their volume; network
                            // sources are read directly.
                            if (!Utils.IsNetworkFolder(directoryToCopy.DirectoryPath))
                            {
                                /// Create VSS with defined path

                                OnProgressUploadFile(0, 0, "", "Se inicializa instantánea VSS");
                                Commons.Logger.WriteInApplicactionLog("Se inicializa instantánea VSS");
                                vss.Setup(Path.GetPathRoot(directoryToCopy.DirectoryPath));
                                // From here on, directoryBackupSourcePath names the same folder
                                // inside the snapshot, and every later read uses it.
                                directoryBackupSourcePath = vss.GetSnapshotPath(directoryToCopy.DirectoryPath);
                                // The snapshot path of the volume root, passed to the differential
                                // sync along with the entry.
                                rootPathVSS = vss.GetSnapshotPath(Path.GetPathRoot(directoryToCopy.DirectoryPath));
                            }

                            if (Utils.IsNetworkFolder(directoryBackupSourcePath))
                            {
                                var credentials = directoryToCopy.NetworkBackUpFolderCredentials;
                                var username = string.Empty;
                                var password = string.Empty;
                                if (credentials != null)
                                {
                                    username = credentials.User;
                                    password = credentials.Password;
                                }
                                // An entry without saved credentials tries the connection with an
                                // empty user and password.
                                if (Utils.ConnectToNetworkDrive(directoryBackupSourcePath, username, password))
                                {
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        // A cancel here returns localBackupResult as it stands,
                                        // without folding in the results collected in
                                        // operationResult.
                                        return localBackupResult;
                                    }
                                    // Probes access by listing the share and creating and deleting
                                    // "TestDirectory". An exception here goes to the generic catch
                                    // for this entry.
                                    System.IO.Directory.GetDirectories(directoryBackupSourcePath);
                                    Directory.CreateDirectory(Path.Combine(directoryBackupSourcePath, "TestDirectory"));
                                    Directory.Delete(Path.Combine(directoryBackupSourcePath, "TestDirectory"));
                                }
                                else
                                {
                                    var errorMessage = new ZalviRix.Core.Entities.ErrorItem("No fue posible conectar al directorio remoto: " + directoryBackupSourcePath + ", no está disponible ó las credenciales son incorrectas", string.Empty, (int)ErrorTypesEnum.Backup);
                                    operationResult.Add(new OperationResult
                                    {
                                        HadErrors = true,
                                        ErrorsList = { errorMessage }
                                    });
                                    Commons.Logger.WriteInApplicactionLog("Error: No fue posible conectar a la directorio remoto: " + directoryBackupSourcePath + ", no está disponible ó las credenciales son incorrectas");
                                    OnProgressUploadFile(0, 0, "", "Error, No fue posible conectar a la directorio remoto: " + directoryBackupSourcePath + ", no está disponible ó las credenciales son incorrectas");
                                    // Leaves the retry loop for this entry only; the next
                                    // directory is still processed.
                                    break;
                                }
                            }

                            /// Logic for get the exaclty size of current backup
                            if ((File.GetAttributes(directoryBackupSourcePath) & FileAttributes.Directory) != FileAttributes.Directory)
                            {
                                fileType = FileType.Archive;
                            }

                            var directoryBackupPath = localBackupDirectory + "\\Respaldo de Directorios";
                            if (fileType == FileType.Archive)
                            {
                                directoryBackupPath = localBackupDirectory + "\\Respaldo de Archivos";
                            }

                            if (fileType == FileType.Folder)
                            {
                                /// Get size of folder
                                foreach (var file in Directory.EnumerateFiles(directoryBackupSourcePath, DirectoryEnumerationOptions.Recursive))
                                {
                                    try
                                    {
                                        var fileFullName = file;
                                        backupFileSizeInBytes += new FileInfo(fileFullName).Length;
                                    }
                                    catch (UnauthorizedAccessException)
                                    {
                                        Console.WriteLine("Acceso denegado al archivo: " + file);
                                    }
                                    catch (Exception ex)
                                    {
                                        Console.WriteLine("Error al acceder al archivo: " + file + ". Detalle: " + ex.Message);
                                    }
                                }
                            }
                            else
                            {
                                backupFileSizeInBytes = new FileInfo(directoryBackupSourcePath).Length;
                            }

                            // Free space is measured on the operations drive, not on the backup
                            // destination.
                            var driveInformation = new DriveInfo(generalConfigs.LogicalDriveForOperations);
                            // When the drive is not ready, availableFreeSpace stays 0, so any
                            // non-empty source triggers the warning below.
                            if (driveInformation.IsReady)
                            {
                                availableFreeSpace = driveInformation.AvailableFreeSpace;
                            }

                            // Only a warning; the copy is still attempted.
                            if (backupFileSizeInBytes > availableFreeSpace)
                            {
                                var message = "Advertencia: El espacio libre en la unidad de destino es inferior al del directorio que se está copiando. Directorio:  " + directoryToCopy.DirectoryPath;
                                OnProgressUploadFile(0, 0, "", message);
                                Commons.Logger.WriteInApplicactionLog(message);
                            }

                            canCompressFile = true;
                            if (keepLocalBackupCopy)
                            {
                                OnProgressUploadFile(0, 0, "", "Creando directorio para respaldo local: " + localBackupDirectory);

                                if (string.IsNullOrEmpty(localBackUpPath))
                                {
                                    var errorMessage = "Error: No se especificó una ruta de respaldo local";
                                    OnProgressUploadFile(-1, -1, "", errorMessage);
                                    localBackupResult.HadErrors = true;
                                    localBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, errorMessage, (int)ErrorTypesEnum.Backup));
                                    operationResult.Add(localBackupResult);
                                }
                                else
                                {
                                    if (Utils.IsNetworkFolder(localBackupDirectory))
                                    {
                                        string username = _configs.NetworkBackUpFolderCredentials.User;
                                        string password = _configs.NetworkBackUpFolderCredentials.Password;
                                        var networkCredentialPath = localBackupDirectory;
                                        var networkCredential = new NetworkCredential
                                        {
                                            Domain = (username.Contains(@"\"))
                                                    ? username.Substring(0, username.IndexOf(@"\"))
                                                    : "",
                                            Password = password,
                                            UserName = username
                                        };
                                        using (new NetworkConnection(networkCredentialPath, networkCredential))
                                        {
                                            if (!Directory.Exists(localBackupDirectory))
                                            {
                                                Directory.CreateDirectory(localBackupDirectory);
                                            }
                                            // The control file is written again for every entry,
                                            // creating the run folder on first use.
                                            File.WriteAllText(localBackupDirectory + "\\BlackBoxControlFile.txt", "");
                                        }
                                    }
                                    else
                                    {
                                        if (!Directory.Exists(localBackupDirectory))
                                        {
                                            Directory.CreateDirectory(localBackupDirectory);
                                        }
                                        File.WriteAllText(localBackupDirectory + "\\BlackBoxControlFile.txt", "");
                                    }

                                    var compress = (canCompressFile && compressDirectories);

                                    /// Call for copy directory content to LocalStorage
                                    operationResult.Add(await CreateBackupDirectory(directoryBackupSourcePath, directoryBackupPath, _configs.NetworkBackUpFolderCredentials, compress, generalConfigs.LogicalDriveForOperations, fileType, cancellationToken));
                                }
                            }
                            if (!onlyLocalBackup)
                            {
                                /// Cloud
                                FileInfo directoryResultToUpload = null;
                                // With a local copy, the upload reuses the zip written to the
                                // local backup folder. Without one, a zip is built in the temp
                                // folder when compression is enabled.
                                if (keepLocalBackupCopy)
                                {
                                    // For example, a source folder named "Docs" gives "<run
                                    // folder>\Respaldo de Directorios\Docs.zip", the name that
                                    // CompressDirectoryAndCopy writes.
                                    var zipFolderLocalDirectory = Path.Combine(localBackupDirectory + "\\Respaldo de Directorios\\", new DirectoryInfo(directoryBackupSourcePath).Name + ".zip");
                                    if (Utils.IsNetworkFolder(directoryBackupSourcePath))
                                    {
                                        zipFolderLocalDirectory = Path.Combine(localBackupDirectory + "\\Respaldo de Directorios\\", Utils.GetNetWorkPath(directoryBackupSourcePath).Substring(Utils.GetNetWorkPath(directoryBackupSourcePath).LastIndexOf(@"\")));
                                    }

                                    if (fileType == FileType.Archive)
                                    {
                                        // For example, "Libro.xlsx" gives "<run folder>\Respaldo
                                        // de Archivos\Libro.zip", which matches the name used by
                                        // CompressDirectoryAndCopy for files.
                                        zipFolderLocalDirectory = Path.Combine(localBackupDirectory, "Respaldo de Archivos", new DirectoryInfo(directoryBackupSourcePath).Name.Replace(new DirectoryInfo(directoryBackupSourcePath).Extension, "") + ".zip");
                                    }

                                    // If the zip is not there, for example because compression was
                                    // off, nothing is set. The upload then falls to the
                                    // plain-folder or plain-file branches below.
                                    if (File.Exists(zipFolderLocalDirectory))
                                    {
                                        directoryResultToUpload = new FileInfo(zipFolderLocalDirectory);
                                    }
                                }
                                else if (compressDirectories && canCompressFile)
                                {
                                    if (!Directory.Exists(TemporalBackupFolder))
                                    {
                                        Directory.CreateDirectory(TemporalBackupFolder);
                                    }
                                    /// Create a compress File to Upload
                                    OnProgressUploadFile(0, 0, "", "Comprimiendo : " + directoryToCopy.DirectoryPath);
                                    if (fileType == FileType.Folder)
                                    {
                                        // Adding ".Zip" to the FileInfo concatenates its path
                                        // text, so the zip becomes "<temp folder>\<name>.Zip".
                                        directoryResultToUpload = new FileInfo(new Zip().ZipFolder(directoryBackupSourcePath, new FileInfo(Path.Combine(TemporalBackupFolder, new DirectoryInfo(directoryBackupSourcePath).Name)) + ".Zip", cancellationToken));
                                    }
                                    else
                                    {
                                        directoryResultToUpload = new FileInfo(Zip.ZipUpdate(new FileInfo(Path.Combine(TemporalBackupFolder, new DirectoryInfo(directoryBackupSourcePath).Name)) + ".Zip", directoryBackupSourcePath, string.Empty));
                                    }
                                }

                                if (compressDirectories && canCompressFile && directoryResultToUpload != null)
                                {
                                    if (!Directory.Exists(TemporalBackupFolder))
                                    {
                                        Directory.CreateDirectory(TemporalBackupFolder);
                                    }

                                    // Zips below 4 MiB use the synchronous small-file call. Others
                                    // go through UploadFileAsync, awaited with Wait().
                                    if (directoryResultToUpload.Length < smallFileMaxLength)
                                    {
                                        if (fileType == FileType.Folder)
                                        {
                                            CloudDrive.UpLoadSmallFile(directoryResultToUpload, DirectoryCloudIdFolder);
                                        }
                                        else
                                        {
                                            CloudDrive.UpLoadSmallFile(directoryResultToUpload, ArchiveCloudIdFolder);
                                        }
                                    }
                                    else
                                    {
                                        if (fileType == FileType.Folder)
                                        {
                                            try
                                            {
                                                // Wait() blocks until the upload finishes. A failure
                                                // surfaces as an AggregateException and is recorded
                                                // by the generic catch for this entry.
                                                CloudDrive.UploadFileAsync(directoryResultToUpload.FullName, DirectoryCloudIdFolder, null, cancellationToken).Wait();
                                            }
                                            catch (Exception)
                                            {
                                                throw;
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                var taskUploading = CloudDrive.UploadFileAsync(directoryResultToUpload.FullName, ArchiveCloudIdFolder, null, cancellationToken);
                                                taskUploading.Wait();
                                                var errorsUploading = taskUploading.Exception;
                                            }
                                            catch (Exception)
                                            {
                                                throw;
                                            }
                                        }
                                    }
                                    /// Delete the directory created if keepLocalBackupCopy wasnt true
                                    if (!keepLocalBackupCopy)
                                    {
                                        // The temp zip is removed only when no local copy was
                                        // kept, because otherwise it is the local copy itself.
                                        File.Delete(directoryResultToUpload.FullName, true);
                                    }
                                }
                                else if (fileType == FileType.Folder)
                                {
                                    if (directoryToCopy.DiferentialBackup)
                                    {
                                        try
                                        {
                                            // On the first differential run, the cloud folder id
                                            // is saved to the entry before uploading, so later
                                            // runs find it.
                                            if (directoryToCopy.DirectoryFilesDictionary == string.Empty)
                                            {
                                                directoryToCopy.FolderDiferentialId = DirectoryCloudIdFolder;
                                                /// update backup list
                                                var currentBackUpResource = await _directoriesService.GetDirectoryItemByIdAsync(_configs.BackupConfigurationId, directoryToCopy.DirectoryId);
                                                if (currentBackUpResource != null)
                                                {
                                                    currentBackUpResource.Active = 1;
                                                    currentBackUpResource.DirectoryInfo = JsonConvert.SerializeObject(directoryToCopy);
                                                    await _directoriesService.UpdateAsync(_configs.BackupConfigurationId, currentBackUpResource);
                                                }
                                            }

                                            // Progress messages from the sync are forwarded to
                                            // listeners through DiferentialCopy_UploadProgress.
                                            DiferentialCopy diferentialCopy = new DiferentialCopy(CloudDrive, 1);
                                            diferentialCopy.UploadProgress += DiferentialCopy_UploadProgress;
                                            DiferentialProcessResult diferencialResult = await diferentialCopy.SendDirectoryDiferentialToCloud(directoryToCopy, DirectoryCloudIdFolder, rootPathVSS, cancellationToken).ConfigureAwait(false);
                                            var FilesdictionaryResult = diferencialResult.DirectoryResult;
                                            var FoldersDictionaryResult = diferencialResult.FolderResult;
                                            // The file and folder dictionaries returned by the
                                            // sync are saved on the entry, so the next run can
                                            // compare against them.
                                            directoryToCopy.DirectoryFilesDictionary = JsonConvert.SerializeObject(FilesdictionaryResult, Formatting.Indented);
                                            directoryToCopy.DirectoryFoldersDictionary = JsonConvert.SerializeObject(FoldersDictionaryResult, Formatting.Indented);
                                            /// update backup list
                                            var diferentialCurrentBackUpResource = await _directoriesService.GetDirectoryItemByIdAsync(_configs.BackupConfigurationId, directoryToCopy.DirectoryId);
                                            if (diferentialCurrentBackUpResource != null)
                                            {
                                                diferentialCurrentBackUpResource.Active = 1;
                                                diferentialCurrentBackUpResource.DirectoryInfo = JsonConvert.SerializeObject(directoryToCopy);
                                                await _directoriesService.UpdateAsync(_configs.BackupConfigurationId, diferentialCurrentBackUpResource);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Commons.Logger.WriteExceptionInLog(ex);
                                            OnProgressUploadFile(0, 0, "", ex.Message);
                                            localBackupResult.HadErrors = true;
                                            localBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem("Sincronización de carpetas: " + ex.Message, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                                        }
                                    }
                                    else
                                    {
                                        // The full upload reads from the snapshot path, not from
                                        // the original path.
                                        directoryToCopy.DirectoryPath = directoryBackupSourcePath;
                                        var directoryBackupResult = await SendDirectoryToCloud(directoryToCopy, DirectoryCloudIdFolder, cloudService, cancellationToken);
                                        operationResult.Add(directoryBackupResult);
                                    }
                                }
                                else
                                {
                                    // Single files without compression are uploaded from the
                                    // original path, not from the snapshot path.
                                    if (new FileInfo(directoryToCopy.DirectoryPath).Length < smallFileMaxLength)
                                    {
                                        CloudDrive.UpLoadSmallFile(new FileInfo(directoryToCopy.DirectoryPath), ArchiveCloudIdFolder);
                                    }
                                    else
                                    {
                                        CloudDrive.UploadFileAsync(directoryToCopy.DirectoryPath, ArchiveCloudIdFolder, null, cancellationToken).Wait();
                                    }
                                }
                            }
                            // Reached only when the snapshot block completes. Entries that break
                            // out or throw do not add to Progress.
                            Progress += partialProgress;
                            OnProgressUploadFile(0, 0, "", "", Progress);
                        }
                        retrySnapshot = 11;
                        #endregion
                    }
                    catch (VssSnapshotSetInProgressException)
                    {
                        System.Threading.Thread.Sleep(60000);
                        retrySnapshot++;
                    }
                    catch (Exception ex)
                    {
                        localBackupResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem("Error al crear el respaldo del archivo/directorio: " + directory.DirectoryPath + " en la ruta: " + localBackUpPath, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
                        Commons.Logger.WriteExceptionInLog(ex, "Error al crear el respaldo de directorio");
                        OnProgressUploadFile(0, 0, "", "Error al crear el respaldo de directorio");
                        // 11 ends the loop (which runs while the count is below 5); only an
                        // in-progress snapshot set is retried.
                        retrySnapshot = 11;
                    }
                }

                while (retrySnapshot < 5);
                directoryToCopy = null;
            }
            // The local copies' and uploads' results, and unreachable shares, join the returned one.
            foreach (var result in operationResult.Where(r => r != localBackupResult))
            {
                localBackupResult.HadErrors |= result.HadErrors;
                localBackupResult.ErrorsList.AddRange(result.ErrorsList);
            }
            return localBackupResult;
        }

        /// <summary>
        /// Forwards the sync's file name and message as a text-only progress event.
        /// </summary>
        private void DiferentialCopy_UploadProgress(object sender, DiferentialCopyEventArgs args)
        {
            OnProgressUploadFile(0, 0, args.FileName, args.Message);
        }

        public static BackupOperationResult CreateSnapShot(Func<string, string, int> function)
        {
            string empresaCopyPath = "";
            using (VSS.VssBackup vss = new VSS.VssBackup())
            {
                VSS.Snapshot2 snap = new VSS.Snapshot2();
                if (!Utils.IsNetworkFolder(empresaCopyPath))
                {
                    vss.Setup(Path.GetPathRoot(empresaCopyPath));
                    vss.GetSnapshotPath(empresaCopyPath);
                }
                function.Invoke("", "");
            }

            return new BackupOperationResult();
        }

        /// <summary>
        /// True when the name is an existing folder or an existing file.
        /// </summary>
        internal static bool FileOrDirectoryExists(string name)
        {
            return Directory.Exists(name) || File.Exists(name);
        }

        /// <summary>
        /// Copies one folder or file into destinyFolderBackupPath, either as a zip or as a plain
        /// copy. Failures are returned as an error result, not thrown.
        /// </summary>
        public async Task<OperationResult> CreateBackupDirectory(string directoryBackupPath, string destinyFolderBackupPath, NetworkBackUpFolderCredentials networkBackUpFolderCredentials, bool compressDirectories, string LogicalDriveForBackupOperations, FileType fileType, CancellationToken cancellationToken)
        {
            var localOperationResult = new OperationResult();
            var directoryBackupSourcePath = directoryBackupPath;
            var folderDestiny = destinyFolderBackupPath;

            // A cancel before starting returns an empty result that is neither completed nor
            // marked as an error.
            if (cancellationToken.IsCancellationRequested)
            {
                return localOperationResult;
            }
            try
            {
                if (!FileOrDirectoryExists(directoryBackupSourcePath))
                {
                    throw new Exception("No existe el directorio ó archivo que se intenta respaldar.");
                }

                // Uncompressed folders are copied into a subfolder named after the source. Zips
                // and single files go straight into the destination.
                if (fileType == FileType.Folder && !compressDirectories)
                {
                    // For example, copying "C:\Docs" into "<run>\Respaldo de Directorios" without
                    // compression targets "<run>\Respaldo de Directorios\Docs".
                    folderDestiny = Path.Combine(destinyFolderBackupPath, new DirectoryInfo(directoryBackupSourcePath).Name);
                }

                if (!Directory.Exists(folderDestiny))
                {
                    Directory.CreateDirectory(folderDestiny);
                }
                OnProgressUploadFile(0, 0, "", "Copiando directorio/archivo " + directoryBackupSourcePath + "...");

                if (compressDirectories)
                {
                    // The compressed path returns without setting ProcessCompleted. A zip failure
                    // throws into the catch below and becomes an error result.
                    CompressDirectoryAndCopy(directoryBackupSourcePath, folderDestiny, fileType);
                    return localOperationResult;
                }

                // The copy runs on a thread-pool task so that the wait below can watch the
                // cancellation token.
                var copyTask = System.Threading.Tasks.Task.Run(() =>
                {
                    CopyToLocalBackupFolder(networkBackUpFolderCredentials, directoryBackupSourcePath, folderDestiny, fileType);
                });
                // Wait(token) throws OperationCanceledException on cancel. That is caught below as
                // a copy error while the copy task keeps running.
                copyTask.Wait(cancellationToken);
                localOperationResult.ProcessCompleted = true;
            }
            catch (Exception ex)
            {
                /// Log Backup results
                var errorMessage = "Error al intentar copiar el directorio: \"" + directoryBackupSourcePath + "\"";
                OnProgressUploadFile(0, 0, "", errorMessage);
                Commons.Logger.WriteInApplicactionLog(errorMessage + ", detalle del error: " + JsonConvert.SerializeObject(ex));

                localOperationResult.HadErrors = true;
                localOperationResult.ErrorsList.Add(new ZalviRix.Core.Entities.ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup));
            }
            return localOperationResult;
        }

        /// <summary>
        /// Writes "&lt;destination&gt;\&lt;name&gt;.zip", with the file extension removed for
        /// single files. Exceptions reach the caller, which records them.
        /// </summary>
        private OperationResult CompressDirectoryAndCopy(string directoryPath, string folderDestiny, FileType fileType)
        {
            // For example, folder "C:\Docs" and destination "D:\R" give "D:\R\Docs.zip".
            var folderDestinyZipFile = folderDestiny + @"\" + new DirectoryInfo(directoryPath).Name + ".zip";
            try
            {
                if (!Directory.Exists(folderDestiny))
                {
                    Directory.CreateDirectory(folderDestiny);
                }

                if (fileType == FileType.Folder)
                {
                    var zipFile = new Zip();
                    zipFile.ZippingFileProgress += ZipFolder_ZippingFileProgress;
                    // CancellationToken.None is passed, so a cancel cannot stop this zip once it
                    // has started.
                    zipFile.ZipFolder(directoryPath, folderDestinyZipFile, CancellationToken.None);
                }
                else
                {
                    folderDestinyZipFile = folderDestiny + @"\" + new FileInfo(directoryPath).Name.Replace(new FileInfo(directoryPath).Extension, "") + ".zip";
                    Zip.ZipUpdate(folderDestinyZipFile, directoryPath, string.Empty);
                }
            }
            catch (Exception)
            {
                throw;
            }
            return new OperationResult();
        }

        private void ZipFolder_ZippingFileProgress(object sender, ZipFileEventArgs e)
        {
            // Passes 0 as the overall progress, so listeners receive only the byte counts for the
            // file being zipped.
            OnProgressUploadFile(e.BytesTransferred, e.TotalBytesToTransfer, e.FileName, "", 0);
        }

        public delegate void BackupStartedEventHandler(object sender, EventArgs args);

        public delegate void UploadInProgressEventHandler(object sender, BackUpUploadEventArgs args);

        public delegate void UploadedEventHandler(object sender, EventArgs args);

        public delegate void CloudFolderCreatedEventHandler(object sender, EventArgs args);

        public event BackupStartedEventHandler StartedEventHandler;

        public event UploadedEventHandler Uploaded;

        /// <summary>
        /// Every progress message and byte count from this class is raised through this event by
        /// OnProgressUploadFile.
        /// </summary>
        public event EventHandler<BackUpUploadEventArgs> UploadOnProgress;

        /// <summary>
        /// Raised once for each ExecuteBackupAsync call that returns, through BackupDone.
        /// </summary>
        public event EventHandler<BackupDoneEventArgs> BackupDoneEvent;

        public event CloudFolderCreatedEventHandler CloudFolderCreatedEvent;

        /// <summary>
        /// BytesSent and FileLength describe the current file. StepProgress carries the overall
        /// 0–100 value, and 0 means "no change" for most callers.
        /// </summary>
        protected virtual void OnProgressUploadFile(long progress, long fileLength, string fileName, string message, decimal globalProgress = 0.00M)
        {
            // With no subscribers the call does nothing, so helpers can report progress without
            // checking first.
            if (UploadOnProgress != null)
            {
                UploadOnProgress(this, new BackUpUploadEventArgs
                {
                    Message = message,
                    BytesSent = progress,
                    FileLength = fileLength,
                    FileName = fileName,
                    StepProgress = globalProgress
                });
            }
        }

        /// <summary>
        /// Raises BackupDoneEvent with the task id, the name, every result and whether a cancel was
        /// requested. It does nothing when there are no subscribers.
        /// </summary>
        protected virtual void BackupDone(int scheduleId, String taskName, List<ZalviRix.Core.Interfaces.IResult> backupResult, bool Canceled)
        {
            if (BackupDoneEvent == null)
            {
                return;
            }
            BackupDoneEvent(this, new BackupDoneEventArgs
            {
                TaskCanceled = Canceled,
                TaskName = taskName,
                BackUpResult = backupResult,
                ScheduleId = scheduleId
            });
        }

        protected virtual void CloudFolderCreated()
        {
            if (CloudFolderCreatedEvent == null)
            {
                return;
            }
            CloudFolderCreatedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Zips the fixed folder c:\compac\empresas\reportes into the companies temp folder,
        /// optionally copies the whole companies temp folder locally, uploads the zip, then deletes
        /// it. Nothing happens when either folder is missing.
        /// </summary>
        private async Task<OperationResult> CreateReportsFolderBackup(global::ZalviRix.Core.Enumerations.CloudService cloudService, bool keepLocalBackupCopy, string localBackUpPath, bool onlyLocalBackup, string companiesBackupFolder, int totalCompanies, CancellationToken cancellationToken)
        {
            var operationResult = new OperationResult();
            if (!cancellationToken.IsCancellationRequested)
            {
                if (totalCompanies > 0)
                {
                    try
                    {
                        if (Directory.Exists(@"c:\compac\empresas\reportes") && Directory.Exists(companiesBackupFolder))
                        {
                            var folderReportForZip = Path.Combine(companiesBackupFolder, "Folder Reportes en Compac-Empresas");
                            Directory.CreateDirectory(folderReportForZip);
                            var z = new Zip();
                            z.ZippingFileProgress += ZipProcess_FileUploadOnProgress;
                            // The zip is written inside the companies temp folder, so the local
                            // copy and the cloud upload below both pick it up.
                            z.ZipFolder(@"c:\compac\empresas\reportes", Path.Combine(folderReportForZip, "Reportes.zip"), cancellationToken);

                            if (keepLocalBackupCopy)
                            {
                                var copyToLocalTask = System.Threading.Tasks.Task.Run(() =>
                                {
                                    // Copies the companies temp folder, which at this point holds
                                    // only the reports folder, into the run folder.
                                    CopyToLocalBackupFolder(_configs.NetworkBackUpFolderCredentials, companiesBackupFolder, Path.Combine(localBackUpPath, DestinyFolderName), FileType.Folder);
                                });
                                // Waiting with the token can throw OperationCanceledException,
                                // which the catch below records as this step's error.
                                copyToLocalTask.Wait(cancellationToken);
                                var errorCopyingToLocalBackupFolder = copyToLocalTask.Exception;
                            }

                            if (!onlyLocalBackup)
                            {
                                string idFolderDestiny = await CloudDrive.CreateFolder("Folder Reportes en Compac-Empresas", CloudCurrentBackupFolderId);
                                // ProcessDirectoryRecursive creates a cloud folder named after the
                                // local folder, so the zip ends up one level deeper, inside a
                                // second "Folder Reportes en Compac-Empresas".
                                await ProcessDirectoryRecursive(folderReportForZip, idFolderDestiny, cloudService, cancellationToken);
                            }

                            Directory.Delete(folderReportForZip, true, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The inner exception's message is preferred when there is one, because
                        // the failures of a waited task arrive wrapped.
                        var message = (ex.InnerException ?? ex).Message;
                        OnProgressUploadFile(0, 0, "", message);
                        Commons.Logger.WriteExceptionInLog(ex, message);
                        operationResult.HadErrors = true;
                        operationResult.ErrorsList = new List<ZalviRix.Core.Entities.ErrorItem> { new ZalviRix.Core.Entities.ErrorItem(message, JsonConvert.SerializeObject(ex), (int)ErrorTypesEnum.Backup) };
                        operationResult.ProcessCompleted = false;
                    }
                }
            }
            return operationResult;
        }

        /// <summary>
        /// Returns how many times this (name, type) pair has been registered in this instance,
        /// counting this call. Case is ignored and null counts as empty. For example, the first
        /// call returns 1 and a repeat returns 2.
        /// </summary>
        public int RegistrarYObtenerOcurrencia(string companyName, string productType)
        {
            // Crear una tupla con los dos campos
            var tupla = Tuple.Create((companyName ?? string.Empty).ToLowerInvariant(), (productType ?? string.Empty).ToLowerInvariant());

            int actual;
            _contadorCompartido.TryGetValue(tupla, out actual); // "actual" será 0 si no existía

            // Incrementar
            int nuevo = actual + 1;
            // The stored count is raised before it is returned, so each call for the same pair
            // sees a value one higher than the last.
            _contadorCompartido[tupla] = nuevo;

            // Devolver la nueva ocurrencia
            return nuevo;
        }


    }
}
