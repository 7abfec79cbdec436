/*
 * Backs up each directory saved for a backup configuration to a cloud provider, under a folder for
 * this machine, and reports progress through events. ExecuteBackupAsync prepares the machine
 * folder, registers the operation through the inherited history methods, runs
 * CreateDirectoryBackupAsync, then closes the operation and raises BackupDoneEvent. For each
 * directory, CreateDirectoryBackupAsync resolves its cloud folder and takes a VSS snapshot of a
 * local path or checks access to a network path. It then moves old JSON file and folder
 * dictionaries into the items service and hands the folder and root path to DiferentialCopy.
 * Progress from DiferentialCopy and from the provider's own upload event is turned into
 * BackUpUploadEventArgs for UploadOnProgress subscribers.
 */
using Alphaleonis.Win32.Vss;
using ZalviRix.BackupProcess.Interfaces;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.Interfaces;
using ZalviRix.Data.Interfaces;
using ZalviRix.Local.Api.Client;
using ZalviRix.Process.Services;
using AlleTia.Backup;
using AlleTia.Schemas;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AlleTia.BackupProcess.DirectorySincronization
{
    /// <summary>
    /// Progress and the end-of-run notice reach callers only through the two events, so a caller
    /// must subscribe before calling ExecuteBackupAsync to receive them.
    /// </summary>
    internal class DirectoryBackupProcess : OperacionesHistorialRespaldos, IBackupProcess
    {
        private BackupConfiguration _configs;
        private readonly BackupTypeEnum _backupType;
        /// <summary>
        /// Added to Progress each time a directory leaves the retry loop through its success path.
        /// </summary>
        private decimal partialProgress = 0;
        /// <summary>
        /// Started in the constructor, so it measures from object creation, not from the call to
        /// ExecuteBackupAsync.
        /// </summary>
        public readonly System.Diagnostics.Stopwatch stopwatch;
        public event EventHandler<BackUpUploadEventArgs> UploadOnProgress;
        public event EventHandler<BackupDoneEventArgs> BackupDoneEvent;
        public decimal Progress { get; set; }
        /// <summary>
        /// Used for every folder lookup and creation. Its FileUploadOnProgress event is forwarded
        /// by Upload_ProgressChanged.
        /// </summary>
        private ICloudProvider _cloudDrive { get; set; }
        private readonly IScheduleService _scheduleService = new global::ScheduleService();
        private readonly IDirectoriesService _directoriesService = new global::DirectoriesService();

        /// <summary>
        /// Stores the arguments without checks. A null provider fails only when ExecuteBackupAsync
        /// first calls GetFolderId.
        /// </summary>
        public DirectoryBackupProcess(BackupConfiguration configurations,
            BackupTypeEnum backupType, ICloudProvider cloudProvider)
        {
            _configs = configurations;
            _backupType = backupType;
            _cloudDrive = cloudProvider;

            stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();
        }

        /// <summary>
        /// Cancellation is checked only once here, before directory work starts;
        /// CreateDirectoryBackupAsync checks the token for network folders and passes it to
        /// DiferentialCopy. CompletedSuccessfully is true on every path that reaches the end, so
        /// failures show only in HadErrors and ErrorsList of the entries in ResultsList.
        /// </summary>
        public async Task<BackupProcessResult> ExecuteBackupAsync(string backupName, CancellationToken cancellationToken)
        {
            var backupProcessResult = new List<ZalviRix.Core.Interfaces.IResult>();
            var CloudMainFolderMachineId = string.Empty;
            OnProgressUploadFile(0, 0, "", "Inicia proceso de respaldo");
            CloudService cloudService = _configs.CloudDrive;
            //Verifica que exista el subdirectorio de la máquina en el origen de respaldo
            OnProgressUploadFile(0, 0, "", $"Verificando estructura de carpetas en la nube...");
            // An empty parent id makes the lookup at the provider's top level. A null or empty id
            // back means not found, so the folder is created once and reused by later runs on the
            // same machine.
            CloudMainFolderMachineId = _cloudDrive.GetFolderId($"{Environment.MachineName}_RespaldosAutomaticos", string.Empty);
            if (String.IsNullOrEmpty(CloudMainFolderMachineId))
            {
                CloudMainFolderMachineId = await _cloudDrive.CreateFolder($"{Environment.MachineName}_RespaldosAutomaticos", "");
            }
            // The returned id is what CloseCurrentBackupOperation needs at the end, so
            // registration has to happen before any result is produced.
            var idBackupOperation = await RegisterNewBackupOperation(cloudService, CloudMainFolderMachineId, _configs.BackupConfigurationId, "Sincronización");
            //Suscribir a evento de proceso del respaldo para los cargues de archivos individuales, esto para el proceso de SQL Server principalmente
            _cloudDrive.FileUploadOnProgress += Upload_ProgressChanged;
            //Inicia el proceso por tipo de respaldo
            if (!cancellationToken.IsCancellationRequested)
            {
                // One OperationResult gathers the errors of every directory, so ResultsList holds
                // at most one entry.
                var result = await CreateDirectoryBackupAsync(cloudService, CloudMainFolderMachineId, cancellationToken).ConfigureAwait(false);
                backupProcessResult.Add(result);
            }
            else
            {
                var message = $"Se detuvo el proceso de respaldo a petición del usuario.";
                OnProgressUploadFile(0, 0, "", message);
                AlleTia.Commons.Logger.WriteInApplicactionLog(message);
            }
            OnProgressUploadFile(0, 0, "", "El respaldo ha finalizado.");
            AlleTia.Commons.Logger.WriteInApplicactionLog($"La tarea de respaldo '{backupName}' ha finalizado.");
            // The whole result list is stored as JSON with the operation record, so its entries
            // must stay serializable by Json.NET.
            await CloseCurrentBackupOperation(idBackupOperation, JsonConvert.SerializeObject(backupProcessResult));
            // The canceled flag is read after the work, so a cancellation requested during the
            // directory loop is still reported as canceled.
            BackupDone(this._configs.BackupConfigurationId, backupName, backupProcessResult, cancellationToken.IsCancellationRequested);
            return new BackupProcessResult()
            {
                CompletedSuccessfully = true,
                ResultsList = backupProcessResult
            };
        }

        /// <summary>
        /// Handles directories one after another and gathers errors into a single OperationResult;
        /// an error caught for one directory is recorded and the next directory follows. It returns
        /// early, with the errors gathered so far, only when cancellation is seen after a network
        /// connection succeeds.
        /// </summary>
        public async Task<OperationResult> CreateDirectoryBackupAsync(CloudService cloudService,  string CloudMainFolderMachineId, CancellationToken cancellationToken)
        {
            OperationResult localBackupResult = new OperationResult();
            List<OperationResult> operationResult = new List<OperationResult>();
            var DirectoryCloudIdFolder = "";
            // Each entry's DirectoryInfo JSON, when present, carries the state saved by an earlier
            // run and replaces the entry inside the retry loop.
            foreach (var directory in BackupDirectory.GetSavedDirectoriesList(_configs.BackupConfigurationId))
            {
                OnProgressUploadFile(0, 0, "", $"Inicia Actualización de directorio {directory.DirectoryPath}");
                var directoryToCopy = directory;
                //Crea o obtiene directorio con consecutivo en la nube
                DirectoryCloudIdFolder = _cloudDrive.GetFolderId("Respaldo de Directorios Actualizables", CloudMainFolderMachineId);
                if (String.IsNullOrEmpty(DirectoryCloudIdFolder))
                {
                    DirectoryCloudIdFolder = await _cloudDrive.CreateFolder("Respaldo de Directorios Actualizables", CloudMainFolderMachineId).ConfigureAwait(false);
                    DirectoryCloudIdFolder = await _cloudDrive.CreateFolder(new Alphaleonis.Win32.Filesystem.DirectoryInfo(directoryToCopy.DirectoryPath).Name, DirectoryCloudIdFolder).ConfigureAwait(false);
                }
                else 
                {
                    //Verificar si existe el directorio original
                    var dirId = _cloudDrive.GetFolderId(new Alphaleonis.Win32.Filesystem.DirectoryInfo(directoryToCopy.DirectoryPath).Name, DirectoryCloudIdFolder);
                    if (!String.IsNullOrEmpty(dirId))
                    {
                        DirectoryCloudIdFolder = dirId;
                    }
                    else
                    {
                        DirectoryCloudIdFolder = await _cloudDrive.CreateFolder(new Alphaleonis.Win32.Filesystem.DirectoryInfo(directoryToCopy.DirectoryPath).Name, DirectoryCloudIdFolder).ConfigureAwait(false);
                    }
                }

                // Counts attempts that failed because a VSS snapshot set was already in progress.
                // Success sets it to 11 and any other error to int.MaxValue, both ending the loop;
                // after the fifth busy failure the loop also ends, with no error recorded for that
                // directory.
                int retrySnapshot = 0;
                do
                {
                    //Obtiene last folder subido del directorio y se actualiza en el modelo
                    try
                    {
                        // The stored JSON replaces the listed entry, but DirectoryId is copied
                        // back from the listed entry so later reads and updates hit the right
                        // item. If the JSON does not parse, the empty catch keeps the previous
                        // object.
                        if (!String.IsNullOrEmpty(directoryToCopy.DirectoryInfo))
                        {
                            var dirInfo = JsonConvert.DeserializeObject<BackupDirectory>(directoryToCopy.DirectoryInfo);
                            directoryToCopy = dirInfo;
                            directoryToCopy.DirectoryId = directory.DirectoryId;
                          
                        }
                    }
                    catch { }
                    try
                    {
                        using (var vss = new VSS.VssBackup())
                        {
                            // Both values start as the live path and its root. For a local path
                            // both are swapped for their snapshot equivalents, so later reads see
                            // the volume as it was when the snapshot was taken.
                            var tempPath = directoryToCopy.DirectoryPath;
                            string rootPathVSS = Alphaleonis.Win32.Filesystem.Path.GetPathRoot(directoryToCopy.DirectoryPath);
                            if (!Utils.IsNetworkFolder(directoryToCopy.DirectoryPath))
                            {
                                OnProgressUploadFile(0, 0, "", $"Inicia creación de instantánea del directorio {directory.DirectoryPath}");
                                // The snapshot covers the whole volume named by the root; the
                                // directory and the root are then mapped into it.
                                vss.Setup(Alphaleonis.Win32.Filesystem.Path.GetPathRoot(directoryToCopy.DirectoryPath));
                                tempPath = vss.GetSnapshotPath(directoryToCopy.DirectoryPath);
                                rootPathVSS = vss.GetSnapshotPath(Alphaleonis.Win32.Filesystem.Path.GetPathRoot(directoryToCopy.DirectoryPath));
                                OnProgressUploadFile(0, 0, "", "Instantánea del directorio creada");
                            }

                            // The check runs on tempPath, the path that is actually read.
                            if (Utils.IsNetworkFolder(tempPath))
                            {
                                OnProgressUploadFile(0, 0, "", "El respaldo es un directorio de red, se valida la conexión...");
                                ZalviRix.Core.Entities.NetworkBackUpFolderCredentials networkBackUpFolderCredentials = directoryToCopy.NetworkBackUpFolderCredentials;
                                var user = string.Empty;
                                var pass = string.Empty;
                                // Without stored credentials, empty strings are passed as user and
                                // password.
                                if (networkBackUpFolderCredentials != null)
                                {
                                    user = networkBackUpFolderCredentials.User;
                                    pass = networkBackUpFolderCredentials.Password;
                                }

                                if (Utils.ConnectToNetworkDrive(tempPath, user, pass))
                                {
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        // Returning here skips the remaining directories; the
                                        // using block still disposes the snapshot object.
                                        return localBackupResult;
                                    }

                                    // Listing subdirectories tests read access, and creating then
                                    // deleting 'TestDirectory' tests write access. If either call
                                    // throws, the exception reaches the general handler below.
                                    System.IO.Directory.GetDirectories(tempPath);

                                    Alphaleonis.Win32.Filesystem.Directory.CreateDirectory(Alphaleonis.Win32.Filesystem.Path.Combine(tempPath, "TestDirectory"));
                                    Alphaleonis.Win32.Filesystem.Directory.Delete(Alphaleonis.Win32.Filesystem.Path.Combine(tempPath, "TestDirectory"));
                                    OnProgressUploadFile(0, 0, "", $"La conexión al directorio remoto es válida");
                                }
                                else
                                {
                                    var connectionError = $"Error: No fue posible conectar a la directorio remoto: {tempPath}, no está disponible ó las credenciales son incorrectas";
                                    operationResult.Add(new OperationResult()
                                    {
                                        HadErrors = true,
                                        ErrorsList = { new ErrorItem(connectionError, "", ErrorCodes.CloudSpaceExcedeed) }
                                    });
                                    AlleTia.Commons.Logger.WriteInApplicactionLog(connectionError);
                                    // The failure is added to the local operationResult list, and
                                    // the throw is then caught by the general handler below, which
                                    // records it and ends the retries for this directory.
                                    throw new Exception(connectionError);
                                }
                            }
                            // Only directories marked as differential are uploaded here; the
                            // snapshot or connection check above runs for every directory.
                            if (directoryToCopy.DiferentialBackup)
                            {
                                try
                                {
                                    //Colocar estado de directorio en "1"=respaldando y guardar datos obtenidos a la fecha
                                    if (directoryToCopy.DirectoryFilesDictionary == string.Empty)
                                    {
                                        var schedule = await _scheduleService.GetByIdAsync(_configs.BackupConfigurationId);
                                        // This block runs only when the files dictionary is
                                        // exactly string.Empty, not null. It records the cloud
                                        // folder id in FolderDiferentialId and saves the directory
                                        // as active with its serialized state.
                                        directoryToCopy.FolderDiferentialId = DirectoryCloudIdFolder;
                                        var dirItem1 = await _directoriesService.GetDirectoryItemByIdAsync(_configs.BackupConfigurationId, directoryToCopy.DirectoryId);
                                        if (dirItem1 != null)
                                        {
                                            dirItem1.Active = 1;
                                            dirItem1.DirectoryInfo = JsonConvert.SerializeObject(directoryToCopy);
                                            await _directoriesService.UpdateAsync(_configs.BackupConfigurationId, dirItem1);

                                        }
                                        // Reads the item again and saves it a second time, now
                                        // also writing DirectoryPath from the deserialized state.
                                        var dirItem = await _directoriesService.GetDirectoryItemByIdAsync(_configs.BackupConfigurationId, directoryToCopy.DirectoryId);
                                        dirItem.DirectoryPath = directoryToCopy.DirectoryPath;
                                        dirItem.Active = 1;
                                        dirItem.DirectoryInfo = JsonConvert.SerializeObject(directoryToCopy);
                                        await _directoriesService.UpdateAsync(_configs.BackupConfigurationId, dirItem);

                                    }
                                    //Migrar diccionarios anteriores a los nuevos modelos de datos
                                    var itemsServices = new ZalviRix.Data.Services.ItemsDirectoryService(string.Empty,directoryToCopy.DirectoryId, _cloudDrive.CloudService);
                                    // When DirectoryInfo still holds JSON dictionaries, their
                                    // values are added one by one to the items service and the
                                    // keys are dropped. The strings are then cleared, and saving
                                    // that state below means a directory is migrated only once.
                                    if (!string.IsNullOrEmpty(directoryToCopy.DirectoryFilesDictionary))
                                    {
                                        OnProgressUploadFile(0, 0, "", $"Migrando diccionarios de archivos...");
                                        //Migrar archivos
                                        var filesDictionary = JsonConvert.DeserializeObject<Dictionary<string, DiferentialFileInfo>>(directoryToCopy.DirectoryFilesDictionary);
                                        foreach (var file in filesDictionary)
                                        {
                                            itemsServices.AddFile(file.Value);
                                        }

                                        // Cleared only after every entry is added, so if an entry
                                        // fails the string is left in place and the next run
                                        // migrates it again.
                                        directoryToCopy.DirectoryFilesDictionary = string.Empty;
                                    }

                                    if (!string.IsNullOrEmpty(directoryToCopy.DirectoryFoldersDictionary))
                                    {
                                        //Migrar carpetas
                                        var foldersDictionary = JsonConvert.DeserializeObject<Dictionary<string, DifferentialFolderInfo>>(directoryToCopy.DirectoryFoldersDictionary);
                                        foreach (var folder in foldersDictionary)
                                        {
                                            itemsServices.AddFolder(folder.Value);
                                        }

                                        directoryToCopy.DirectoryFoldersDictionary = string.Empty;
                                    }
                                    itemsServices = null;
                                    // Saves the cleared dictionaries and the active state before
                                    // the upload, so a failed upload does not repeat the
                                    // migration.
                                    var dirItem2 = await _directoriesService.GetDirectoryItemByIdAsync(_configs.BackupConfigurationId, directoryToCopy.DirectoryId);
                                    if (dirItem2 != null)
                                    {
                                        dirItem2.Active = 1;
                                        dirItem2.DirectoryInfo = JsonConvert.SerializeObject(directoryToCopy);
                                        await _directoriesService.UpdateAsync(_configs.BackupConfigurationId, dirItem2);
                                    }


                                    // For local folders rootPathVSS is the snapshot root, and for
                                    // network folders the live root.
                                    // DiferentialCopy_UploadProgress translates the copy's
                                    // progress events.
                                    var diferentialCopy = new DiferentialCopy(this._cloudDrive, directoryToCopy.DirectoryId);
                                    diferentialCopy.UploadProgress += DiferentialCopy_UploadProgress;
                                    var resultDir = await diferentialCopy.SendDirectoryDiferentialToCloud(directoryToCopy, DirectoryCloudIdFolder, rootPathVSS, cancellationToken).ConfigureAwait(false);
                                }
                                catch (Exception ex)
                                {
                                    // Any failure during migration or upload is recorded here and
                                    // not rethrown. The retry loop therefore treats the directory
                                    // as finished, and a snapshot-busy error raised inside this
                                    // block is not retried.
                                    AlleTia.Commons.Logger.WriteExceptionInLog(ex);
                                    OnProgressUploadFile(0, 0, "", ex.Message);
                                    localBackupResult.HadErrors = true;
                                    localBackupResult.ErrorsList.Add(new ErrorItem($"Sincronización de carpetas: {ex.Message}", JsonConvert.SerializeObject(ex), ErrorCodes.CloudSpaceExcedeed));
                                }
                            }

                            vss.Dispose();
                        }
                        // Reached when the snapshot and access checks succeed, even if the
                        // differential step recorded errors.
                        Progress += partialProgress;
                        retrySnapshot = 11;
                    }
                    catch (Alphaleonis.Win32.Vss.VssSnapshotSetInProgressException snapshotEx)
                    {
                        // Only the snapshot-set-in-progress error is retried, with a one-minute
                        // wait (1000 * 60 ms) after each try. Five such failures in a row take
                        // about five minutes and leave the directory with neither an upload nor an
                        // error entry.
                        retrySnapshot++;
                        OnProgressUploadFile(0, 0, "", $"({retrySnapshot}) Error al crear instantánea VSS del directorio, se intentará nuevamente en 1 minuto...");
                        AlleTia.Commons.Logger.WriteExceptionInLog(snapshotEx, $"({retrySnapshot}) Error al crear instantánea VSS del directorio, se intentará nuevamente en 1 minuto...");
                        await System.Threading.Tasks.Task.Delay(1000 * 60);
                    }
                    catch (Exception ex)
                    {
                        AlleTia.Commons.Logger.WriteExceptionInLog(ex, "Error al crear el respaldo de directorio");
                        OnProgressUploadFile(0, 0, "", $"Error al crear el respaldo de directorio");
                        localBackupResult.HadErrors = true;
                        localBackupResult.ErrorsList.Add(new ErrorItem($"Error al crear el respaldo de directorio: {ex.Message}", JsonConvert.SerializeObject(ex), ErrorCodes.CloudSpaceExcedeed));
                        // Any other failure is not retried. The error is recorded and int.MaxValue
                        // ends the loop at once.
                        retrySnapshot = int.MaxValue;
                    }
                } while (retrySnapshot < 5);
            }
            return localBackupResult;
        }

        /// <summary>
        /// Turns DiferentialCopy progress into up to three UploadOnProgress events. They are a
        /// percentage step, a count update when FileName carries the synchronizing text, and a
        /// time-left estimate once at least one file has been sent. Nothing is raised when there
        /// are no subscribers.
        /// </summary>
        private void DiferentialCopy_UploadProgress(object sender, DiferentialCopyEventArgs args)
        {
            if (UploadOnProgress != null)
            {
                decimal progressHelper = 0;
                var message = args.Message;
                if (args.TotalFileToUpload > 0)
                {
                    // The ratio is rounded to two decimals and shown as a percent, with anything
                    // under 1 % shown as 1. For example, 100 of 400 gives 0.25 and so 25, while 1
                    // of 400 rounds to 0.00 and is shown as 1. The message is dropped whenever a
                    // total is present.
                    progressHelper = args.TotalFileToUpload == 0 ? 0 : Math.Round((decimal)args.FilesSended / (decimal)args.TotalFileToUpload, 2);
                    progressHelper = progressHelper < 0.01M /*1 % == 0.01*/ ? 1 : progressHelper * 100;
                    message = string.Empty;
                }

                UploadOnProgress(this, new BackUpUploadEventArgs()
                {
                    Message = message,
                    FileName = args.FileName,
                    StepProgress = progressHelper
                });
                //actualiza informacion de archivos y carpetas por separado
                if (args.FileName != null && args.FileName.Contains("Sincronizando archivos, progreso"))
                {
                    // In this event BytesSent and FileLength carry counts of items sent and to
                    // send, not bytes.
                    UploadOnProgress(this, new BackUpUploadEventArgs()
                    {
                        BytesSent = args.FilesSended,
                        FileLength = args.TotalFileToUpload,
                        Message = args.Message,
                        FileName = args.FileName,
                        StepProgress = 00
                    });
                }

                if (args.FilesSended > 0)
                {
                    // The estimate uses files per second since the DiferentialCopy stopwatch
                    // started, so sender must be a DiferentialCopy.
                    double segundosTranscurridos = ((DiferentialCopy)sender).Stopwatch.Elapsed.TotalSeconds;
                    double velocidadCarga = args.FilesSended / segundosTranscurridos;
                    int tiempoRestanteSegundos =
                        (int)((args.TotalFileToUpload - args.FilesSended) / velocidadCarga);
                    // Integer division keeps whole minutes and whole hours. With 100 files sent in
                    // 50 s and 8,000 in total, the rate is 2 per second and 3,950 s remain. That
                    // is 65 minutes and 1 hour, so the text is '01 hora 05 minutos'. Under one
                    // minute the text stays empty.
                    int minutosRestantes = tiempoRestanteSegundos / 60;
                    double horasRestantes = minutosRestantes / 60;
                    string horaAfirmacion = "horas"; string minAfirmacion = "minutos";
                    var tiempoRestante = string.Empty;
                    if (horasRestantes > 0)
                    {
                        if (horasRestantes == 1) { horaAfirmacion = "hora"; }
                        tiempoRestante = $"{horasRestantes.ToString().PadLeft(2, '0')} {horaAfirmacion}";
                    }
                    if (minutosRestantes > 0)
                    {
                        // The singular word is chosen from the total minutes, while the number
                        // shown is the minutes left over after whole hours.
                        if (minutosRestantes == 1) { minAfirmacion = "minuto"; }
                        tiempoRestante = $"{tiempoRestante} {(minutosRestantes - (horasRestantes * 60)).ToString().PadLeft(2, '0')} {minAfirmacion}";
                    }

                    UploadOnProgress(this, new BackUpUploadEventArgs()
                    {
                        TiempoRestante = tiempoRestante,
                        FileName = string.Empty,
                        Message = string.Empty
                    });
                }
                
            }
        }

        /// <summary>
        /// Callers in this class pass either a status message with zero counts, or byte counts with
        /// an empty message when forwarding from Upload_ProgressChanged.
        /// </summary>
        protected virtual void OnProgressUploadFile(long progress,long fileLength, string fileName, string message, decimal globalProgress = 0)
        {
            if (UploadOnProgress != null)
            {
                UploadOnProgress(this, new BackUpUploadEventArgs()
                {
                    Message=message,
                    BytesSent = progress,
                    FileLength = fileLength,
                    FileName = fileName,
                    StepProgress = globalProgress
                }); ;
            }
        }

        /// <summary>
        /// Provider upload progress is forwarded only when the process was built with
        /// BackupTypeEnum.Call. For every other type it is ignored, and directory progress comes
        /// from DiferentialCopy's own event.
        /// </summary>
        private void Upload_ProgressChanged(object sender, UploadersEventArgs args)
        {
            if (_backupType != BackupTypeEnum.Call)
            {
              return;
            }

            OnProgressUploadFile(args.BytesSent, args.FileLength, args.FileName, "");
        }

        /// <summary>
        /// Raised once per ExecuteBackupAsync call, after the operation is closed, with the same
        /// result list that was stored.
        /// </summary>
        protected virtual void BackupDone(int scheduleId, string taskName, List<ZalviRix.Core.Interfaces.IResult> backupResult, bool Canceled)
        {
            if (BackupDoneEvent != null)
            {
                BackupDoneEvent(this, new BackupDoneEventArgs()
                {
                    TaskCanceled= Canceled,
                    TaskName = taskName,
                    BackUpResult = backupResult,
                    ScheduleId = scheduleId
                });
            }
        }

        public delegate void UploadInProgressEventHandler(object sender, BackUpUploadEventArgs args);
    }
}
