/*
 * Runs one SQL Server backup job from start to end. It prepares a temporary work folder, connects
 * to a network share if needed, and records the run in the backup history. It then creates the
 * machine, task and dated folders in the cloud provider, and backs up, zips, uploads and locally
 * copies each configured database. ExecuteBackupAsync drives this sequence, and for Programming
 * runs it prunes obsolete cloud and local backups both before and after the database step.
 * Listeners get status messages and the shared Progress value (1 up to 100) through
 * UploadOnProgress, and BackupDoneEvent fires at the end. Most step errors become result entries
 * instead of stopping the run; these entries are stored in the history, summarised in a
 * notification email and returned.
 */
using Alphaleonis.Win32.Filesystem;
using ZalviRix.BackupProcess.Interfaces;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.Interfaces;
using ZalviRix.Local.Api.Client;
using ZalviRix.Process.Services;
using AlleTia.Backup;
using AlleTia.BackupProcess;
using AlleTia.Commons;
using AlleTia.Schemas;
using AlleTia.Schemas.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static AlleTia.Commons.SqlServerFunctions;
using static AlleTia.Utils;
using Environment = System.Environment;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;


namespace AlleTia
{
    /// <summary>
    /// An instance keeps per-run state that ExecuteBackupAsync sets and the helper methods read:
    /// Progress, partialProgress, DestinyFolderName and CloudCurrentBackupFolderId. Two runs
    /// started at once on the same instance would share and overwrite these values. History records
    /// come from RegisterNewBackupOperation, UpdateBackupOperation and CloseCurrentBackupOperation.
    /// </summary>
    public class SoftRestaurantBackup : OperacionesHistorialRespaldos, IBackupProcess
    {
        #region Events Definitions
        public delegate void BackupStartedEventHandler(object sender, EventArgs args);
        public delegate void CloudFolderCreatedEventHandler(object sender, EventArgs args);
        public delegate void UploadInProgressEventHandler(object sender, BackUpUploadEventArgs args);
        public delegate void UploadedEventHandler(object sender, EventArgs args);
        public event BackupStartedEventHandler StartedEventHandler;
        public event UploadedEventHandler Uploaded;
        /// <summary>
        /// Carries both kinds of feedback: byte counts from cloud uploads and plain step messages
        /// with the overall percentage. Every notification in this class goes through
        /// OnProgressUploadFile.
        /// </summary>
        public event EventHandler<BackUpUploadEventArgs> UploadOnProgress;
        /// <summary>
        /// Raised once, at the very end of ExecuteBackupAsync. A run that returns early because the
        /// cloud folders could not be created never raises it.
        /// </summary>
        public event EventHandler<BackupDoneEventArgs> BackupDoneEvent;
        public event CloudFolderCreatedEventHandler CloudFolderCreatedEvent;
        #endregion

        /// <summary>
        /// Internal Params
        /// </summary>
        private string logFileName = "";
        private int maxitemsPerPeriod = 2000;
        /// <summary>
        /// Loaded once, when the instance is built, so later configuration changes are not seen by
        /// this instance. It supplies the drive for temporary files, the notification switch, the
        /// recipient list and the computer alias used in email subjects.
        /// </summary>
        private GeneralConfiguration generalConfigs = new GeneralConfigurationsService().Get();

        private int totalFilesInDirectory = 0;
        private int sendedFiles = 0;
        /// <summary>
        /// The share of the 95-point database range given to each database, set in
        /// MakeSqlServerBackupsZipAndSend before its loop starts.
        /// </summary>
        private decimal partialProgress = 0;
        /// <summary>
        /// Task settings: local and network paths, credentials, cloud service, number of backups to
        /// keep, and the id used to reload the database list.
        /// </summary>
        private BackupConfiguration _configs;
        private readonly BackupTypeEnum _backupType;
        private readonly ICloudProvider _cloudProvider;
        /// <summary>
        /// Reloads the task by BackupConfigurationId when the database step starts, so the list of
        /// databases comes from this service, not from _configs.
        /// </summary>
        private readonly ZalviRix.Data.Interfaces.IScheduleService _scheduleService = new ScheduleService();
        /// <summary>
        /// Proveedor de la nube a donde se enviara el respaldo.
        /// </summary>
        private ICloudProvider CloudDrive { get; set; }
        /// <summary>
        /// Nombre de la carpeta creada en el Almacenamiento núbe respaldo raiz de respaldo.
        /// </summary>
        private string DestinyFolderName { get; set; }
        /// <summary>
        /// Carpeta de la copia actual en la nube.
        /// </summary>
        public string CloudCurrentBackupFolderId { get; set; } = "";
        /// <summary>
        /// Overall percentage reported to listeners. It is 1 after registration, rises by 95/N for
        /// each of N databases, then becomes 98 after the database step, 99 after the provider is
        /// disposed and 100 at the end. With 4 databases each adds 23.75, so the database step ends
        /// at 1 + 95 = 96.
        /// </summary>
        public decimal Progress { get; set; }
        /// <summary>
        /// Only stores the settings, the run type and the provider; nothing connects here. The
        /// provider goes into CloudDrive, the property through which every cloud call in this class
        /// is made.
        /// </summary>
        public SoftRestaurantBackup(BackupConfiguration configurations, BackupTypeEnum backupType, ICloudProvider cloudProvider)
        {
            _configs = configurations;
            _backupType = backupType;
            CloudDrive = cloudProvider;
        }

        /// <summary>
        /// Método principal que realiza la generación del respaldo, borra los antiguos y envía notificaciones de ejecución.
        /// </summary>
        public async Task<BackupProcessResult> ExecuteBackupAsync(string backupName, CancellationToken cancellationToken)
        {

            #region Local variables
            /// <summary>
            /// Informacion del error producido al ejecutar esta tarea de respaldos
            /// </summary>
            List<ZalviRix.Core.Interfaces.IResult> BackUpResult = new List<ZalviRix.Core.Interfaces.IResult>();
            bool keepLocalBackupCopy = _configs.EnableLocalBackup;
            // The task folder inside the configured local backup path. Each run copies its files
            // into a dated subfolder of this folder, and local pruning counts only the subfolders
            // found here.
            string localBackUpPath = Path.Combine(_configs.LocalBackupPath, backupName);
            string MySqlBackupFile = String.Empty;
            var startExecutionTime = DateTime.Now;
            // Used by both cloud and local pruning. Locally, a value of 0 or less deletes every
            // matching dated folder.
            int backupsToKeep = _configs.MaximumBackups;
            bool onlyLocalBackup = _configs.OnlyLocalBackup;
            string backupNameFolderId = String.Empty;
            // Shape: <operations drive>\ZalviRix_Temporales\<backupName>\<first five characters of
            // a new Guid>, a fresh folder for each run. Cleaning works on the parent of this path,
            // so leftovers from earlier runs of the same task are removed as well.
            string baseTemporalBackupPath = Path.Combine(generalConfigs.LogicalDriveForOperations, @"ZalviRix_Temporales", backupName, Guid.NewGuid().ToString().Substring(0, 5));
            CloudService cloudService = _configs.CloudDrive;
            #endregion

            #region Borrado de temporales

            // "Respaldo_" (9 characters) plus yyyy_MM_dd_HH_mm_ss (19 characters) gives 28
            // characters ending in a digit. DeleteBackupsInLocalStorage recognises local backup
            // folders by exactly this shape.
            DestinyFolderName = "Respaldo_" + startExecutionTime.ToString("yyyy_MM_dd_HH_mm_ss");
            OnProgressUploadFile(0, 0, string.Empty, $"Inicia proceso de respaldo", 0);
            OnProgressUploadFile(0, 0, string.Empty, $"Eliminando temporales de respaldo...", 0);
            // This call is not inside a try. A locked file or folder here ends ExecuteBackupAsync
            // with an exception before any history record is written.
            DoTemporalFolderCleanings(Directory.GetParent(baseTemporalBackupPath).FullName);

            #endregion

            #region Conexiones de red para respaldo local

            // Tried only when local copies are on and the path is a network folder. A failed
            // connection is only reported and the run goes on; each later copy opens its own
            // connection in CopyToLocalBackupFolder anyway.
            if (_configs.EnableLocalBackup && Utils.IsNetworkFolder(_configs.LocalBackupPath))
            {
                var message = "Conectando a directorio de red para respaldo local...";
                OnProgressUploadFile(0, 0, string.Empty, message, 0);
                Logger.WriteInApplicactionLog(message);

                if (ConnectToNetworkDrive(_configs.LocalBackupPath, _configs.NetworkBackUpFolderCredentials.User, _configs.NetworkBackUpFolderCredentials.Password))
                {
                    message = "Conexión a directorio de red correcta.";
                    OnProgressUploadFile(0, 0, string.Empty, message, 0);
                    Logger.WriteInApplicactionLog(message);
                }
                else
                {
                    message = $"No fue posible la conexión de red con el directorio: {_configs.LocalBackupPath}.";
                    OnProgressUploadFile(0, 0, string.Empty, message, 0);
                    Logger.WriteInApplicactionLog("Error: " + message);
                }

            }
            #endregion

            #region Creacion de registros en el historial

            // Creates the history entry and returns its id. That id later serves
            // UpdateBackupOperation, CloseCurrentBackupOperation and, cast to int, the cloud
            // pruning. Local-only runs store a fixed text in place of the account email.
            long idBackupOperation = await RegisterNewBackupOperation(cloudService, CloudCurrentBackupFolderId,
                _configs.BackupConfigurationId, onlyLocalBackup ? "Solo respaldo local" : CloudDrive.EmailAccount);
            MySqlBackupFile = "";
            Progress = 1;
            OnProgressUploadFile(0, 0, "", "", Progress);
            #endregion

            #region Creación de carpetas en la nube
            // Local-only runs skip all cloud folder work, leave CloudCurrentBackupFolderId
            // unchanged and never hook the upload progress handler.
            if (!onlyLocalBackup)
            {
                try
                {
                    //Crear carpeta de PC
                    backupNameFolderId = CloudDrive.GetFolderId($@"{Environment.MachineName}_RespaldosAutomaticos", String.Empty);

                    if (String.IsNullOrEmpty(backupNameFolderId))
                    {
                        backupNameFolderId = await CloudDrive.CreateFolder($@"{Environment.MachineName}_RespaldosAutomaticos", "");
                    }

                    //Carpeta de la tarea especificada
                    if (!String.IsNullOrEmpty(backupName) && _backupType == BackupTypeEnum.Programming)
                    {
                        var path = backupName;
                        // Each provider resolves folders differently: Google Drive and
                        // ZalviRixDrive look up by the parent id joined with the name, while
                        // OneDrive looks up by a path made of folder names, so the lookup string
                        // must match the provider in use.
                        if (CloudDrive.CloudService == CloudService.GoogleDrive) path = backupNameFolderId + @"/" + backupName;
                        if (CloudDrive.CloudService == CloudService.ZalviRixDrive) path = backupNameFolderId + backupName;
                        if (CloudDrive.CloudService == CloudService.OneDrive) path = $@"{Environment.MachineName}_RespaldosAutomaticos/" + backupName;

                        // The folder is created under the machine folder when the lookup finds
                        // nothing. From here on backupNameFolderId holds the task folder, and that
                        // is the folder pruned below.
                        var id = CloudDrive.GetFolderId(path, backupNameFolderId);
                        backupNameFolderId = String.IsNullOrEmpty(id) ? await CloudDrive.CreateFolder(backupName, backupNameFolderId) : id;
                    }

                    if (_backupType == BackupTypeEnum.Programming)
                    {
                        OnProgressUploadFile(0, 0, String.Empty, "Eliminando respaldos obsoletos...", 0);
                        // First pruning pass. At this point the dated folder for this run has not
                        // been created yet.
                        DeleteObsolteBackups(cloudService, keepLocalBackupCopy, localBackUpPath, backupsToKeep, onlyLocalBackup, ref BackUpResult, backupNameFolderId, (int)idBackupOperation, cancellationToken);
                    }

                    //Fecha del respaldo actual
                    if (_backupType == BackupTypeEnum.Programming)
                    {
                        // The dated folder for this run. The database subfolder created in
                        // MakeSqlServerBackupsZipAndSend goes under it.
                        CloudCurrentBackupFolderId = await CloudDrive.CreateFolder(DestinyFolderName, backupNameFolderId); //Carpeta del respaldo actual
                    }

                    // Stores the cloud folder id in the history entry. For non-Programming runs
                    // this is whatever CloudCurrentBackupFolderId already held.
                    await UpdateBackupOperation(CloudCurrentBackupFolderId, idBackupOperation, String.Empty);
                    // Forwards upload byte progress to UploadOnProgress. Upload_ProgressChanged
                    // ignores events for non-Programming runs.
                    CloudDrive.FileUploadOnProgress += Upload_ProgressChanged;
                }
                catch (Exception e)
                {
                    // Failing to prepare the cloud folders returns at once. This skips the
                    // database backup, the history closing, the notification, the provider
                    // disposal and the final temporary cleanup.
                    var message = "No fue posible crear los directorios para respaldar en la nube.";
                    OnProgressUploadFile(0, 0, String.Empty, message, 0);
                    Logger.WriteInApplicactionLog(message);
                    Logger.WriteExceptionInLog(e, "");

                    BackUpResult.Add(new OperationResult { HadErrors = true, ErrorsList = new List<ErrorItem> { new ErrorItem(message, JsonConvert.SerializeObject(e), ErrorTypes.CriticalError) } });
                    return new BackupProcessResult{CompletedSuccessfully = false, ResultsList = BackUpResult};
                }
            }
            #endregion

            Progress = 1;
            OnProgressUploadFile(0, 0, "", "", Progress);
            // Cancellation is checked only once here. MakeSqlServerBackupsZipAndSend checks it
            // again for each database.
            if (!cancellationToken.IsCancellationRequested)
            {
                #region Backup de Bases de Datos SQL Server
                try
                {
                    var tempFolder = Path.Combine(baseTemporalBackupPath, @"sqldb");
                    // Returns a result even when individual databases fail. The catch below only
                    // handles exceptions that escape that method.
                    var sqlResult = await MakeSqlServerBackupsZipAndSend(tempFolder, keepLocalBackupCopy, localBackUpPath, onlyLocalBackup, cancellationToken);
                    BackUpResult.Add(sqlResult);
                }
                catch (Exception e)
                {
                    Logger.WriteInApplicactionLog(JsonConvert.SerializeObject(e));
                    OnProgressUploadFile(0, 0, "Error: ", e.Message, 0);
                    BackUpResult.Add(new OperationResult
                    {
                        HadErrors = true, 
                        ErrorsList = new List<ErrorItem>
                        {
                            new ErrorItem(
                                "Error en el proceso de llamada de creación de respaldo de bases de datos SQL Server.",
                                JsonConvert.SerializeObject(e), 
                                ErrorTypes.CriticalError
                            )
                        }
                    });
                }
                #endregion   
            }
            else
            {
                var message = "Se detuvo el proceso de respaldo a petición del usuario.";
                OnProgressUploadFile(0, 0, String.Empty, message, 0);
                Logger.WriteInApplicactionLog(message);
            }


            Progress = 98;
            OnProgressUploadFile(0, 0, "", "", Progress);
            #region Manejo de Respaldos Obsolotos
            if (_backupType == BackupTypeEnum.Programming)
            {
                // Second pruning pass, now that this run's dated folder and files exist. Locally
                // the new folder now counts toward backupsToKeep: with 3 to keep, the new folder
                // and the two most recent earlier ones remain.
                DeleteObsolteBackups(cloudService, keepLocalBackupCopy, localBackUpPath, backupsToKeep, onlyLocalBackup, ref BackUpResult, backupNameFolderId, (int)idBackupOperation, cancellationToken);
            }
            #endregion

            // Closes the history entry with the full result list serialised to JSON, including any
            // entries with errors.
            await CloseCurrentBackupOperation(idBackupOperation, JsonConvert.SerializeObject(BackUpResult));

            #region Envio de correo de notificación
            OnProgressUploadFile(0, 0, String.Empty, "Enviando notificaciones de informe", 0);
            try
            {
                // A failed notification is logged and reported but does not change the returned
                // result.
                await SendEmail(onlyLocalBackup, BackUpResult, startExecutionTime, backupName, cancellationToken);
            }
            catch (Exception e)
            {
                var message = "Error al intentar envíar el correo electrónico de notificación.";
                OnProgressUploadFile(0, 0, String.Empty, message, 0);
                Logger.WriteExceptionInLog(e, "");
            }
            #endregion

            try
            {
                // Disposes the provider only for cloud runs. Any exception here, such as from a
                // provider that was never used, is ignored.
                if (!onlyLocalBackup) CloudDrive.Dispose();
            }
            catch
            {
                //Ignorar si no se incializo o no se utilizo el CloudDrive.
            }
            Progress = 99;
            OnProgressUploadFile(0, 0, "", "", Progress);
            #region Limpieza de temporales
            OnProgressUploadFile(0, 0, String.Empty, $"Realizando limpieza de temporales...", 0);
            try
            {
                // Same cleaning as at the start, but wrapped in a try so a locked temporary file
                // does not end the run at this point.
                DoTemporalFolderCleanings(Directory.GetParent(baseTemporalBackupPath).FullName);
            }
            catch (Exception e)
            {
                string message = $@"Error durante la limpieza final.";
                OnProgressUploadFile(0, 0, String.Empty, message, 0);
                Logger.WriteExceptionInLog(e, message);
            }
            #endregion

            OnProgressUploadFile(0, 0, String.Empty, "El respaldo ha finalizado.", 0);
            OnProgressUploadFile(0, 0, "", "", Math.Round((decimal)100));
            Logger.WriteInApplicactionLog($@"La tarea de respaldo '{backupName}' ha finalizado.");
            // The cancellation flag is read at this moment, so a cancellation requested late in
            // the run is still reported as cancelled.
            BackupDone(_configs.BackupConfigurationId, backupName, BackUpResult, cancellationToken.IsCancellationRequested);

            // CompletedSuccessfully is true whenever execution reaches this point, even when
            // entries in ResultsList have HadErrors. Callers find failures by inspecting the list.
            return new BackupProcessResult
            {
                CompletedSuccessfully = true, 
                ResultsList = BackUpResult
            };
        }

        /// <summary>
        /// Realiza la copia del respaldo hacia la carpeta de respaldo configurada en la ubicación local (folder o unidad de red).
        /// </summary>
        /// <param name="networkBackUpFolderCredentials">Credenciales de conexión de la red.</param>
        /// <param name="folderSource">Carpeta de origen del respaldo.</param>
        /// <param name="folderDestiny">Carpeta de destino en la ruta del respaldo local.</param>
        /// <param name="fileType">Tipo de respaldo.</param>
        private void CopyToLocalBackupFolder(NetworkBackUpFolderCredentials networkBackUpFolderCredentials, string folderSource, string folderDestiny, FileType fileType = FileType.Directory)
        {
            // For network destinations the copy runs inside an authenticated connection. For other
            // destinations it is a plain copy.
            if (Utils.IsNetworkFolder(folderDestiny))
            {
                var user = networkBackUpFolderCredentials.User;
                var password = networkBackUpFolderCredentials.Password;
                var domain = user.Contains("\\") ? user.Substring(0, user.IndexOf("\\")) : "";

                var path = folderDestiny;
                var credentials = new NetworkCredential { Domain = domain, Password = password, UserName = user };

                // The connection is held only for the duration of the copy and released when the
                // using block ends.
                using (new NetworkConnection(path, credentials))
                {
                    // FileType.File copies a single file into the destination folder; the default
                    // FileType.Directory copies a whole folder.
                    if (fileType == FileType.Directory)
                    {
                        CopyFiles.Copy(folderSource, folderDestiny);
                    }
                    else
                    {
                        CopyFiles.CopyFile(folderSource, folderDestiny);
                    }
                }
            }
            else
            {
                if (fileType == FileType.Directory)
                {
                    CopyFiles.Copy(folderSource, folderDestiny);
                }
                else
                {
                    CopyFiles.CopyFile(folderSource, folderDestiny);
                }
            }
        }

        /// <summary>
        /// Borra las copias de respaldo obsoletas en la nube y de forma local
        /// </summary>
        private void DeleteObsolteBackups(CloudService cloudService, bool keepLocalBackupCopy, string localBackUpPath, int backupsToKeep, bool onlyLocalBackup, ref List<ZalviRix.Core.Interfaces.IResult> BackUpResult, string FolderMachineCloudId, int currentIdBackupHistory, CancellationToken cancellationToken)
        {
            #region Eliminar respaldos de bases de datos en la nube
            // Prunes old cloud backups in two independent steps, then old local backups. Each
            // failure is appended to BackUpResult as a critical error instead of being thrown, so
            // one failing step does not stop the following ones.
            if (!cancellationToken.IsCancellationRequested)
            {
                if (!onlyLocalBackup)
                {
                    //Borrado de resplandos obsoletos en la nube de SQL Server
                    try
                    {
                        // Blocks until the async call finishes. GetAwaiter().GetResult() rethrows
                        // the original exception rather than an AggregateException, so the catch
                        // below sees the real error.
                        Task.Run(async () => { await DeleteBackupsLoadedInCloud(CloudDrive, backupsToKeep, cloudService, _configs.BackupConfigurationId, currentIdBackupHistory); }).GetAwaiter().GetResult();
                    }
                    catch (Exception exception)
                    {
                        var message = "Error en el proceso de borrado de respaldos obsoletos en la nube.";
                        OnProgressUploadFile(0, 0, String.Empty, message, 0);
                        Logger.WriteInApplicactionLog(message);
                        Logger.WriteExceptionInLog(exception, "");
                        BackUpResult.Add(new OperationResult
                        {
                            HadErrors = true,
                            ErrorsList = new List<ErrorItem>
                            {
                                new ErrorItem(message, JsonConvert.SerializeObject(exception), ErrorTypes.CriticalError)
                            }
                        });
                    }
                    //Borrado de respaldos obsoletos en la nube
                    try
                    {
                        // Provider-side pruning under the task folder id passed in. It has its own
                        // try, so it still runs when the first step fails.
                        Task.Run(async () => { await CloudDrive.DeleteObsoleteBackups(FolderMachineCloudId, backupsToKeep, cancellationToken); }).GetAwaiter().GetResult();
                    }
                    catch (Exception exception)
                    {
                        var message = "Error en el proceso de borrado de respaldos obsoletos en la nube.";
                        OnProgressUploadFile(0, 0, String.Empty, message, 0);
                        Logger.WriteInApplicactionLog(message);
                        Logger.WriteExceptionInLog(exception, "");
                        BackUpResult.Add(new OperationResult
                        {
                            HadErrors = true,
                            ErrorsList = new List<ErrorItem>
                            {
                                new ErrorItem(message, JsonConvert.SerializeObject(exception), ErrorTypes.CriticalError)
                            }
                        });
                    }
                }
            }
            else
            {
                // When cancellation is requested, this message is emitted here and again in the
                // local region below.
                var message = "Se detuvo el proceso de respaldo a petición del usuario.";
                OnProgressUploadFile(0, 0, String.Empty, message, 0);
                Logger.WriteInApplicactionLog(message);
            }
            #endregion

            #region Eliminar respaldos de bases de datos locales
            if (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // Returning here skips only local pruning, because it is the last step of the
                    // method.
                    if (!keepLocalBackupCopy) return;
                    // DeleteBackupsInLocalStorage rethrows errors from listing the folder. They
                    // are recorded here as a critical error.
                    DeleteBackupsInLocalStorage(localBackUpPath, backupsToKeep);
                }
                catch (Exception exception)
                {
                    var message = "Error en el proceso de borrado de respaldos locales.";
                    OnProgressUploadFile(0, 0, String.Empty, message, 0);
                    Logger.WriteInApplicactionLog(message);
                    Logger.WriteExceptionInLog(exception, "");
                    BackUpResult.Add(new OperationResult
                    {
                        HadErrors = true,
                        ErrorsList = new List<ErrorItem>
                        {
                            new ErrorItem(message, JsonConvert.SerializeObject(exception), ErrorTypes.CriticalError)
                        }
                    });
                }
            }
            else
            {
                var message = "Se detuvo el proceso de respaldo a petición del usuario.";
                OnProgressUploadFile(0, 0, String.Empty, message, 0);
                Logger.WriteInApplicactionLog(message);
            }
            #endregion
        }

        /// <summary>
        /// Método que realiza el envío del correo de notificación.
        /// </summary>
        private async Task SendEmail(bool onlyLocalBackup, List<ZalviRix.Core.Interfaces.IResult> BackUpResult, DateTime startExecutionTime, string TaskName, CancellationToken cancellationToken)
        {
            #region Envio de correo de notificación

            // The HTML templates are read from the folder of the running assembly, so they must
            // sit next to it.
            var currentPath = new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName;
            EmailSender emailSender = new EmailSender();
            var errorList = string.Empty;
            var attachments = new List<string>();
            var cssStyle = @"style=""color:#721c24;background-color:#f8d7da;border-color:#c3e6cb;padding:.75rem 1.25rem;margin-bottom:1rem;border:1px solid transparent;border-radius:.25rem;box-sizing:border-box""";
            // Builds one HTML table row for each error in each result. An empty errorList
            // afterwards means the run had no errors.
            if (BackUpResult.Count > 0)
            {
                foreach (var operationResult in BackUpResult)
                {
                    foreach (var error in operationResult.ErrorsList)
                    {
                        try
                        {
                            // An ErrorItem's Exception normally holds a JSON-serialised exception,
                            // and only its Message is shown. An empty string gives an empty cell.
                            var exceptionMessage = error.Exception != string.Empty
                                ? JsonConvert.DeserializeObject<Exception>(error.Exception).Message
                                : string.Empty;
                            errorList += @" <tr> <td " + cssStyle + @">" + error.Description + @"</td> <td "
                                         + cssStyle + @">" + exceptionMessage + @"</td> </tr> ";
                        }
                        catch (Exception e)
                        {
                            // Plain text (not a serialized exception) is shown as it is.
                            var exceptionMessage = error.Exception;
                            // Reached when the text is not valid exception JSON, or when it is
                            // null (DeserializeObject throws on null). A null value concatenates
                            // as an empty cell.
                            errorList += @" <tr> <td " + cssStyle + @">" + error.Description + @"</td> <td "
                                         + cssStyle + @">" + exceptionMessage + @"</td> </tr> ";
                        }
                    }
                }
            }
            string readText = "";
            // The error template is chosen when any error row exists or cancellation was
            // requested; otherwise the success template is used.
            if (!String.IsNullOrEmpty(errorList) || cancellationToken.IsCancellationRequested)
            {
                var message = "Surgieron errores durante el proceso de respaldo, para más información revisar el log de la aplicación.";
                if (cancellationToken.IsCancellationRequested) { message = "El proceso de respaldo fue cancelado por el usuario."; }
                OnProgressUploadFile(0, 0, String.Empty, message, 0);
                Logger.WriteInApplicactionLog(message);
                // Logs the rows with the inline style removed, so the log keeps only the tags and
                // text.
                Logger.WriteInApplicactionLog(errorList.Replace(cssStyle, ""));


                // The template is read before the notification switch is checked. A missing file
                // therefore throws here, and the exception is caught by the caller's handler even
                // when notifications are off.
                readText = File.ReadAllText(Path.Combine(currentPath, @"EmailNotificationError.html"));
            }
            else
            {
                readText = File.ReadAllText(Path.Combine(currentPath, @"EmailNotificationSuccess.html"));
            }
            // No email is sent when notifications are disabled or the recipient list is empty. The
            // status messages above are still logged.
            if (!generalConfigs.EnableSendNotifications || !generalConfigs.EmailNotificationList.Any())
            {
                return;
            }

            try
            {
                string cloudUsedStorage = "No disponible";
                if (!onlyLocalBackup)
                {
                    CloudDrive.UpdateStorageInformation();
                    // A negative value is read as a negated byte count and shown in GB with three
                    // decimals; for example, -5368709120 gives 5 GB. A non-negative value is shown
                    // as a percentage.
                    cloudUsedStorage = (CloudDrive.StorageQuotaUsagePercent < 0 ?
                                        Math.Round((decimal)CloudDrive.StorageQuotaUsagePercent.Value * -1 / 1024 / 1024 / 1024, 3) + " GB"
                                        : CloudDrive.StorageQuotaUsagePercent + " %");
                }

                // The subject starts as success, changes when errors exist, and is replaced again
                // on cancellation. This way cancellation wins when both apply.
                var statusSubject = "existoso : " + generalConfigs.ComputerAlias + "/" + Environment.MachineName;
                if (!string.IsNullOrEmpty(errorList))
                {
                    // GetLogCopy is called in both the error branch and the cancel branch. A run
                    // with errors that was also cancelled can therefore attach two log copies.
                    var log = Logger.GetLogCopy();
                    if (!string.IsNullOrEmpty(log)) attachments.Add(log);
                    statusSubject = "con problemas: " + generalConfigs.ComputerAlias + "/" + Environment.MachineName;
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    var log = Logger.GetLogCopy();
                    if (!string.IsNullOrEmpty(log)) attachments.Add(log);
                    statusSubject = "cancelado por el usuario. : " + generalConfigs.ComputerAlias + "/" + Environment.MachineName;
                }

                // Recipients get their emails one after another. An exception for one recipient
                // leaves the loop, so the rest get nothing, and the empty catch hides the failure.
                foreach (var destinationEmail in generalConfigs.EmailNotificationList)
                {
                    // Each placeholder word in the template is replaced by plain text search, so
                    // the template must contain those exact words.
                    await emailSender.SendEmailAsync(
                        destinationEmail,
                        "Respaldo " + statusSubject + ".",
                        readText
                            .Replace("NombreDelEquipo", Environment.MachineName)
                            .Replace("NombreDelaTarea", TaskName)
                            .Replace("FechaDeInicio", startExecutionTime.ToString())
                            .Replace("FechaDeFin", DateTime.Now.ToString())
                            .Replace("ListadeErrores", errorList)
                            .Replace("Used Storage", cloudUsedStorage)
                            .Replace("AliasNoEspecificado", generalConfigs.ComputerAlias)
                            .Replace("CurrentVersion", Application.ProductVersion),
                        attachments
                    );
                }
            }
            catch (Exception)
            {
            }
            #endregion
        }


        /// <summary>
        /// Borrar respaldos antiguos en el almacenamiento local.
        /// </summary>
        private void DeleteBackupsInLocalStorage(string localBackUpPath, int backupsToKeep)
        {
            try
            {
                // A missing task folder means nothing to prune and no error.
                if (Directory.Exists(localBackUpPath))
                {
                    //Borrar respaldos en almacenamiento local
                    List<string> backupDirectories =
                        new Alphaleonis.Win32.Filesystem.DirectoryInfo(localBackUpPath).EnumerateDirectories()
                            .Where(c => c.Name.StartsWith("Respaldo_") && c.Name.Length == 28 && Char.IsNumber(c.Name.Substring(c.Name.Length - 1, 1), 0))
                            .OrderByDescending(d => d.CreationTime)
                            .Select(d => d.FullName)
                            .ToList();
                    // Folders are ordered newest first by creation time, and the counter starts at
                    // 1. With backupsToKeep 3 and five folders, the fourth and fifth are deleted.
                    var backupsCounter = 1;
                    foreach (var dir in backupDirectories)
                    {
                        if (backupsCounter > backupsToKeep)
                        {
                            try
                            {
                                // A folder that cannot be deleted is skipped silently. The counter
                                // still advances, so the folders kept are still the newest ones.
                                Directory.Delete(dir, true, true);
                            }
                            catch (Exception e)
                            {
                            }
                        }

                        backupsCounter++;
                    }
                }
            }
            catch (Exception e)
            {

                // Listing errors go to the caller, which records them in the result list.
                throw;
            }
        }

        #region Métodos de Operación de respaldo
        /// <summary>
        /// Backs up each database listed in the task, zips it, uploads it and copies it locally,
        /// all from temporalFolder. Each failure is added to the returned result instead of
        /// stopping the loop. ProcessCompleted becomes true only when the loop ends without an
        /// exception or an early return for cancellation.
        /// </summary>
        private async Task<SqlServerBackupResult> MakeSqlServerBackupsZipAndSend(string temporalFolder, bool copyToLocalBackUp, string localBackPath, bool onlyLocalBackup, CancellationToken cancellationToken)
        {

            SqlServerBackupResult sqlServerBackupsResult = new SqlServerBackupResult();

            try
            {
                OnProgressUploadFile(0, 0, String.Empty, "", Math.Round((decimal)1));
                // The database list is reloaded by the task id. Updates to the rows later in this
                // method change only these in-memory objects.
                var sqlDatabases = (await _scheduleService.GetByIdAsync(_configs.BackupConfigurationId)).SqlDatabases;
                var rows = sqlDatabases;
                // An empty list leaves Progress at 1 and still ends with ProcessCompleted true.
                // Otherwise each database gets 95/N points; for example, 5 databases give 19
                // points each.
                if (sqlDatabases.Count > 0)
                {
                    //total procentage for each backup
                    partialProgress =
                        (decimal)95 / ((rows.Count == 0 ? 1 : rows.Count));
                    if (!Directory.Exists(temporalFolder))
                    {
                        Logger.WriteInApplicactionLog("Crea folder de respaldo de sql server");
                        Directory.CreateDirectory(temporalFolder);
                    }

                    //Carpeta base SQL Server
                    string idFolderParent = "";
                    // Created only when this run has a dated cloud folder. Otherwise
                    // idFolderParent stays empty and uploads are sent with an empty parent id.
                    if (!String.IsNullOrEmpty(CloudCurrentBackupFolderId)) { idFolderParent = await CloudDrive.CreateFolder($"Respaldos de bases de datos", CloudCurrentBackupFolderId); }

                    var progressCount = 0;
                    foreach (var row in rows)
                    {
                        #region Generador de respaldos
                        progressCount++;
                        // Cancellation between databases throws. The outer catch records it as a
                        // critical error, and ProcessCompleted stays false.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            throw new Exception("Se cancela el proceso de respaldo de bases de datos a petición del usuario.");
                        }
                        // Per-database messages pass -1 for the byte values, while general
                        // messages pass 0.
                        OnProgressUploadFile(-1, -1, "", $"{progressCount}/{rows.Count} Generado respaldo de: {row.DatabaseName}", 0);
                        #region Verifca la existencia de la base de datos
                        bool dbExists = false;
                        try
                        {
                            // If the check throws, dbExists stays false. The else branch below
                            // then adds a second error for the same database and sets Existsdb to
                            // 0.
                            dbExists = CheckDatabaseExists(row.InstanceName, row.UserInstance, row.PasswordInstance, row.DatabaseName);
                        }
                        catch (Exception err)
                        {
                            var message = "Error en la validación de la base de datos: " + row.DatabaseName;
                            Logger.WriteInApplicactionLog(message + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(err));
                            OnProgressUploadFile(-1, -1, "", message, 0);
                            sqlServerBackupsResult.HadErrors = true;
                            sqlServerBackupsResult.ErrorsList.Add(new ErrorItem(message, JsonConvert.SerializeObject(err), ErrorTypes.CriticalError));
                        }
                        #endregion

                        if (dbExists)
                        {

                            try
                            {
                                // Cancellation caught at this point returns at once with
                                // CanceledByCancelationToken set. Later databases are skipped and
                                // ProcessCompleted stays false.
                                if(cancellationToken.IsCancellationRequested)
                                {
                                    string message = "El respaldo fue cancelado durante la validación de la base de datos: " + row.DatabaseName;
                                    sqlServerBackupsResult.CanceledByCancelationToken = true;
                                    Logger.WriteInApplicactionLog(message);
                                    OnProgressUploadFile(-1, -1, "", message, 0);
                                    sqlServerBackupsResult.HadErrors = true;
                                    sqlServerBackupsResult.ErrorsList.Add(new ErrorItem(message, "", ErrorTypes.CriticalError));
                                    return sqlServerBackupsResult;
                                } 
                                #region Generar respaldo de base de datos de SQL Server
                                Logger.WriteInApplicactionLog($"Creando respaldo {progressCount} de {rows.Count}: {row.DatabaseName}");
                                // Writes the backup file into temporalFolder and returns its path
                                // in FilePathResult.
                                var sqlResult =
                                    await GetBackUpAsync(
                                                                        row.InstanceName,
                                                                        row.DatabaseName,
                                                                        row.UserInstance,
                                                                        row.PasswordInstance,
                                                                        temporalFolder);
                                                                               

                                var file = new System.IO.FileInfo(sqlResult.FilePathResult);



                                //Comprimir el respaldo
                                OnProgressUploadFile(-1, -1, "", $"Comprimiendo respaldo {file.Name}", 0);
                                string zipResultFilePath = string.Empty;
                                try
                                {
                                    // The uncompressed backup is deleted only after ZipBackupFile
                                    // returns a result.
                                    zipResultFilePath = AlleTia.Commons.Zip.ZipBackupFile(file);
                                    File.Delete(file.FullName);
                                }
                                catch (Exception exception)
                                {
                                    var message = "Error al comprimir los respaldos de las bases de datos: " + file.Name;
                                    Logger.WriteInApplicactionLog(message + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(exception));
                                    OnProgressUploadFile(-1, -1, "", message, 0);
                                    sqlServerBackupsResult.HadErrors = true;
                                    sqlServerBackupsResult.ErrorsList.Add(new ErrorItem(message, JsonConvert.SerializeObject(exception), ErrorTypes.CriticalError));
                                }

                                // When zipping fails, the uncompressed backup file is uploaded and
                                // copied instead.
                                if (string.IsNullOrEmpty(zipResultFilePath))
                                {
                                    zipResultFilePath = file.FullName;
                                }
                                #endregion

                                #region Subir respaldos de base de datos de SQL Server a la nube
                                try
                                {
                                    if (!onlyLocalBackup)
                                    {
                                        OnProgressUploadFile(0, 0, "", $"Enviando {file.Name} a la nube.", 0);
                                        // An upload failure is recorded, but the local copy and
                                        // the file deletion below still run.
                                        await CloudDrive.UploadFileAsync(zipResultFilePath, idFolderParent, null, cancellationToken);
                                        OnProgressUploadFile(0, 0, "", $"Base de datos {file.Name} enviada a la nube.", 0);
                                    }
                                }
                                catch (Exception exception)
                                {
                                    var message = "Error en el envío del respaldo de bases de datos al la nube.";
                                    OnProgressUploadFile(0, 0, String.Empty, message, 0);
                                    Logger.WriteInApplicactionLog(message + ", detalle del error: " + JsonConvert.SerializeObject(exception));
                                    sqlServerBackupsResult.HadErrors = true;
                                    sqlServerBackupsResult.ErrorsList.Add(new ErrorItem(message, JsonConvert.SerializeObject(exception), ErrorTypes.CriticalError));
                                }
                                #endregion

                                // Copies into localBackPath\DestinyFolderName, the dated folder
                                // that local pruning recognises. A copy error goes to the
                                // per-database catch and leaves the file in the temporary folder
                                // until the final cleanup.
                                if (copyToLocalBackUp)
                                {
                                    CopyToLocalBackupFolder(_configs.NetworkBackUpFolderCredentials, zipResultFilePath, Path.Combine(localBackPath, DestinyFolderName), FileType.File);
                                }

                                // The temporary zip is removed only after both the upload and the
                                // copy.
                                if (File.Exists(zipResultFilePath))
                                {
                                    File.Delete(zipResultFilePath);
                                }

                                #region Actualizar configuración con información de respalso generado
                                // The timestamp uses yyyy-MM-dd_HH-mm-ss, and Existsdb 1 marks a
                                // database that was found.
                                row.Lastupdate = DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
                                row.Existsdb = 1;
                                #endregion

                            }
                            catch (Exception exception)
                            {
                                // Catches any failure for one database, so the following databases
                                // are still processed.
                                var message = "Error al intentar generar respaldo de base de datos: " + row.DatabaseName + " de SQL Server.";
                                Logger.WriteInApplicactionLog(message);
                                Logger.WriteExceptionInLog(exception, "");
                                OnProgressUploadFile(-1, -1, "", $"No se respaldo la base de datos: {row.DatabaseName} de la instancia {row.InstanceName}.", 0);
                                sqlServerBackupsResult.HadErrors = true;
                                sqlServerBackupsResult.ErrorsList.Add(new ErrorItem(message, JsonConvert.SerializeObject(exception), ErrorTypes.CriticalError));
                            }
                        }
                        else
                        {
                            var message =
                                $"La base de datos: {row.DatabaseName} no existe/está sin conexión en la instancia {row.InstanceName}.";
                            OnProgressUploadFile(-1, -1, "", message, 0);
                            sqlServerBackupsResult.HadErrors = true;
                            sqlServerBackupsResult.ErrorsList.Add(new ErrorItem(message, "", ErrorTypes.CriticalError));
                            // Marks the row as missing, in memory only.
                            row.Existsdb = 0;
                        }

                        // Progress advances whether the database succeeded or not, so the bar
                        // reaches the same end point either way.
                        Progress += partialProgress;
                        OnProgressUploadFile(0, 0, "", "", Progress);
                        #endregion
                    }
                }

                sqlServerBackupsResult.ProcessCompleted = true;
            }
            catch (Exception e)
            {
                // Catches the cancellation exception and errors from loading the list or creating
                // the folders, and returns the partial result.
                var message = "Error al intentar generar el respaldo de las bases de datos de SQL Server.";
                Logger.WriteInApplicactionLog(message);
                Logger.WriteExceptionInLog(e, "");
                OnProgressUploadFile(-1, -1, "", message, 0);
                sqlServerBackupsResult.HadErrors = true;
                sqlServerBackupsResult.ErrorsList.Add(new ErrorItem(message, JsonConvert.SerializeObject(e), ErrorTypes.CriticalError));
            }
            return sqlServerBackupsResult;
        }
        /// <summary>
        /// Forwards provider upload progress as a byte-count event for Programming runs only. The
        /// event carries globalProgress 0.
        /// </summary>
        private void Upload_ProgressChanged(object sender, ZalviRix.Core.Entities.UploadersEventArgs args)
        {
            if(_backupType != BackupTypeEnum.Programming)
            {
                return;
            }
            OnProgressUploadFile(args.BytesSent, args.FileLength, args.FileName, "");
        }
        /// <summary>
        /// Appends a "timestamp,message" line to the named file under the local application data
        /// folder, creating that folder when needed. Any error is ignored.
        /// </summary>
        private void RegisteringOperationLogs(string LogFileName, string messageToLog)
        {
            try
            {
                var logFilePath =
                     Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Blackbox\\OperationLogs";
                if (!Directory.Exists(logFilePath))
                {
                    Directory.CreateDirectory(logFilePath);
                }

                using (var sw = new System.IO.StreamWriter(Path.Combine(logFilePath, LogFileName), true))
                {
                    sw.WriteLine(DateTime.Now.ToString() + "," + messageToLog);
                    sw.Flush();
                    sw.Close();
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Eliminar directorios y archivos en el directorio indicado
        /// </summary>
        /// <param name="folderPath"></param>
        private void DoTemporalFolderCleanings(string folderPath)
        {
            // Deletes the contents of the folder but keeps the folder itself. An exception from a
            // locked entry propagates to the caller.
            if (Directory.Exists(Path.Combine(generalConfigs.LogicalDriveForOperations, folderPath)))
            {
                var temporalDirectories =
                    Directory.EnumerateDirectories(
                        folderPath,
                        DirectoryEnumerationOptions.Folders);

                foreach (var directory in temporalDirectories)
                {
                    // Subfolders are deleted recursively before the loose files are removed.
                    Directory.Delete(directory, true);
                }

                var temporalFiles =
                    Directory.EnumerateFiles(
                        folderPath,
                        DirectoryEnumerationOptions.Files);

                foreach (var file in temporalFiles)
                {
                    // The second argument is set to true, so read-only files are removed as well.
                    File.Delete(file, true);
                }
            }
        }

        #endregion


        #region Event handler methods
        /// <summary>
        /// Raises UploadOnProgress only when a handler is attached. Message-only calls pass
        /// globalProgress 0, so on those events StepProgress is 0, not the current Progress.
        /// </summary>
        protected virtual void OnProgressUploadFile(long progress, long fileLength, string fileName, string message, decimal globalProgress = 0)
        {
            if (UploadOnProgress != null)
            {
                UploadOnProgress(this, new BackUpUploadEventArgs { Message = message, BytesSent = progress, FileLength = fileLength, FileName = fileName, StepProgress = globalProgress });
            }

        }
        /// <summary>
        /// Sends the task id, name, result list and cancellation flag to BackupDoneEvent listeners
        /// when a handler is attached.
        /// </summary>
        protected virtual void BackupDone(int scheduleId, string taskName, List<ZalviRix.Core.Interfaces.IResult> backupResult, bool Canceled)
        {
            if (BackupDoneEvent != null)
            {
                BackupDoneEvent(this, new BackupDoneEventArgs { TaskCanceled = Canceled, TaskName = taskName, BackUpResult = backupResult, ScheduleId = scheduleId });
            }
        }
        /// <summary>
        /// Raises CloudFolderCreatedEvent with empty EventArgs when a handler is attached.
        /// </summary>
        protected virtual void CloudFolderCreated()
        {
            if (CloudFolderCreatedEvent != null)
            {
                CloudFolderCreatedEvent(this, new EventArgs { });
            }
        }
        #endregion
    }
}
