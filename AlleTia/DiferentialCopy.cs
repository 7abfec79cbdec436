/*
 * Synchronizes a local directory tree with a cloud folder. It compares the files on disk with the
 * file and folder state saved for the directory, then deletes, re-uploads or uploads only what
 * changed. SendDirectoryDiferentialToCloud drives the run: it loads the saved state, classifies
 * files with GetDirectoryDiferentials and deletes removed files. It then starts one producer task
 * that resolves each file's cloud parent folder through EnsureFolderExistsAsync, and a fixed pool
 * of workers that upload through a bounded buffer. Saved-state writes from workers and folder
 * creation pass through one background queue consumer, which is drained before a final pass that
 * moves files whose parent folder id disagrees with the folder map.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Alphaleonis.Win32.Filesystem;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Enumerations;
using ZalviRix.Data.Services;
using AlleTia.Commons;
using AlleTia.Schemas;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace AlleTia
{
    /// <summary>
    /// The folder map, the write queue and the folder-creation tasks are replaced at the start of
    /// each SendDirectoryDiferentialToCloud call, so overlapping calls on one instance would share
    /// and overwrite them.
    /// </summary>
    public class DiferentialCopy
    {
        public delegate void UploadProgressEventHandler(object sender, DiferentialCopyEventArgs args);
        private ICloudProvider _cloudService;
        private ItemsDirectoryService _itemsDictionaryService;
        /// <summary>
        /// Shared progress counter, incremented by the deletion loop, by each attempted folder
        /// creation and by each upload worker. It therefore counts processed items, not only
        /// successful uploads.
        /// </summary>
        private int _procesedFiles;
        /// <summary>
        /// Progress denominator: the number of classified files plus the distinct parent
        /// directories of new files, set once per run before any work starts.
        /// </summary>
        private int _totalFilesAndDirectoriesToProcess;

        // Diccionario para las carpetas creadas
        private ConcurrentDictionary<string, DifferentialFolderInfo> _folderDictionaryResult = new ConcurrentDictionary<string, DifferentialFolderInfo>();

        // Cola para operaciones de escritura en la base de datos
        private BlockingCollection<Action> _dbWriteQueue;
        private Task _dbConsumerTask;

        // Diccionario para controlar las tareas de creación de carpetas en progreso
        private ConcurrentDictionary<string, Lazy<Task<string>>> _folderCreationTasks;

        public readonly Stopwatch Stopwatch;
        public event UploadProgressEventHandler UploadProgress;

        /// <summary>
        /// The directory id selects which saved file and folder records the item service reads and
        /// writes.
        /// </summary>
        public DiferentialCopy(ICloudProvider cloudService, long directoryId)
        {
            _cloudService = cloudService;
            _itemsDictionaryService = new ItemsDirectoryService(string.Empty, directoryId, _cloudService.CloudService);
            Stopwatch = new Stopwatch();
        }

        /// <summary>
        /// DirectoryCloudIdFolder is the cloud folder id of the root, and rootPathWithVSS is the
        /// root that file reads are redirected to. The steps run in order: deletions, then the
        /// concurrent folder creation and uploads, then draining the write queue, then the parent
        /// folder check. The updated file map and a copy of the folder map are returned.
        /// </summary>
        public async Task<DiferentialProcessResult> SendDirectoryDiferentialToCloud(BackupDirectory itemDirectory, string DirectoryCloudIdFolder, string rootPathWithVSS, CancellationToken cancellationToken)
        {
            Dictionary<string, DiferentialFileInfo> procesedDiferentialDictionary = new Dictionary<string, DiferentialFileInfo>();
            var backupDirectory = itemDirectory;

            //Se valida que el directorio exista
            if (!Directory.Exists(backupDirectory.DirectoryPath))
            {
                throw new Exception(
                    $"No es posible sincronzar un directorio, no se encontró la ruta: {itemDirectory.DirectoryPath}.");
            }

            Logger.WriteInApplicactionLog(
                $"Sincronización de directorio {itemDirectory.DirectoryPath}: Se valida que el directorio existe");

            //Se valida que no se haya solictado cancelar el proceso
            if (cancellationToken.IsCancellationRequested)
            {
                // Cancellation before any state is loaded returns empty maps. Later checks only
                // stop loops early and still return the partly updated state.
                return new DiferentialProcessResult()
                {
                    DirectoryResult = new Dictionary<string, DiferentialFileInfo>(),
                    FolderResult = new Dictionary<string, DifferentialFolderInfo>()
                };
            }
            Dictionary<string, DiferentialFileInfo> lastFilesDictionary = _itemsDictionaryService.GetListFilesByDirectoryId();
            Dictionary<string, DifferentialFolderInfo> lastFoldersDictionary = _itemsDictionaryService.GetListFoldersByDirectoryId();
            // Copied into a concurrent dictionary because folder creation tasks write to it from
            // several threads at once.
            _folderDictionaryResult = lastFoldersDictionary != null
                ? new ConcurrentDictionary<string, DifferentialFolderInfo>(lastFoldersDictionary)
                : new ConcurrentDictionary<string, DifferentialFolderInfo>();

            if (lastFilesDictionary == null)
            {
                lastFilesDictionary = new Dictionary<string, DiferentialFileInfo>();
            }

            // When no folders were saved, the root path is mapped to the given cloud id so that
            // root-level lookups in the final check resolve.
            if (_folderDictionaryResult.IsEmpty)
            {
                _folderDictionaryResult[itemDirectory.DirectoryPath] = new DifferentialFolderInfo() { DirectoryPath = itemDirectory.DirectoryPath, ParentFoldeId = string.Empty, FolderId = DirectoryCloudIdFolder };
            }

            // Inicializar infraestructura
            _dbWriteQueue = new BlockingCollection<Action>();
            // A write that throws is logged and the loop moves on to the next one. The loop ends
            // only after CompleteAdding is called near the end of the run.
            _dbConsumerTask = Task.Run(() =>
            {
                foreach (Action writeAction in _dbWriteQueue.GetConsumingEnumerable())
                {
                    try
                    {
                        writeAction();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"Error en cola de escritura DB: {ex.Message}");
                        Logger.WriteExceptionInLog(ex, "Error en cola de escritura DB en background");
                    }
                }
            });

            _folderCreationTasks = new ConcurrentDictionary<string, Lazy<Task<string>>>();

            OnProgressUpload(0, 0, string.Empty, $"Calculando los archivos que serán sincronizados...");
            // Example: saved {a:t1, b:t2} against disk {b:t3, c:t4} yields a Deleted, b Modified
            // and c New. Unchanged files are left out.
            var dictionaryFiles = GetDirectoryDiferentials(backupDirectory.DirectoryPath, lastFilesDictionary);

            // Only new files may need a new folder; modified and deleted files reuse their saved
            // parent id. These directories count toward progress even when the folder already
            // exists in the map.
            var directoriesToCreate = dictionaryFiles
                .Where(c => c.Value.DiferentialFileStatus == DiferentialFileStatus.New)
                .Select(c => Path.GetDirectoryName(c.Key))
                .Distinct()
                .ToList();

            // This is the same reference, so the removals and additions below update the loaded
            // dictionary in place, and that dictionary is what the method returns.
            procesedDiferentialDictionary = lastFilesDictionary;

            _procesedFiles = 0;
            // Example: 10 classified files and 3 distinct directories give a total of 13, and the
            // start message reports 10 files and 3 directories.
            _totalFilesAndDirectoriesToProcess = dictionaryFiles.Count + directoriesToCreate.Count;
            string progressMessageStart = $"Se sincronizarán {_totalFilesAndDirectoriesToProcess - directoriesToCreate.Count} archivos y {directoriesToCreate.Count} directorios";
            OnProgressUpload(0, 0, string.Empty, progressMessageStart);
            Logger.WriteInApplicactionLog(progressMessageStart);

            Stopwatch.Start();
            OnProgressUpload(0, 0, string.Empty, "Enviando...");

            // Eliminación en la nube de los archivos que ya no existen en el directorio
            foreach (var file in dictionaryFiles.Where(c => c.Value.DiferentialFileStatus == DiferentialFileStatus.Deleted))
            {
                // The item is counted before the cancellation check. If the cloud deletion fails,
                // the entry stays in the map and in saved state, so the next run classifies it as
                // deleted again.
                _procesedFiles++;
                if (cancellationToken.IsCancellationRequested) break;

                var fileId = file.Value.FileId;

                try
                {
                    await _cloudService.DeleteFile(fileId);
                    procesedDiferentialDictionary.Remove(file.Key);
                    _itemsDictionaryService.DeleteItem(file.Key);
                }
                catch (Exception)
                {
                    Logger.WriteInApplicactionLog("No fue posible eliminar el archivo con Id " + fileId);
                    Console.WriteLine("No fue posible eliminar el archivo con Id " + fileId);
                }
            }

            // Holds both Modified and New entries. It is evaluated lazily, once, inside the filler
            // task.
            var newOrModifiedFilesList = dictionaryFiles.Where(c => c.Value.DiferentialFileStatus != DiferentialFileStatus.Deleted);

            var notSendedFiles = new ConcurrentBag<string>();
            // Guards procesedDiferentialDictionary, a plain Dictionary touched by the filler and
            // by every worker.
            object dictLock = new object();
            // Capacity is twice the worker count. Add blocks when the buffer is full, so folder
            // creation and path resolution stay at most that many items ahead of the uploads.
            var uploadBuffer = new BlockingCollection<UploadWorkItem>(_cloudService.MaximunParallelUploads * 2);

            // Tarea que llena la cola de subida
            var queueFillerTask = Task.Run(async () =>
            {
                try
                {
                    foreach (var file in newOrModifiedFilesList.OrderBy(c => c.Key).ToList())
                    {
                        if (cancellationToken.IsCancellationRequested) break;

                        string pFolderPath = string.Empty;
                        string pFolderId = string.Empty;
                        string previousParentFolderId = string.Empty;
                        var fileId = file.Value.FileId;

                        // New entries carry an empty FileId, so a non-empty id marks a modified
                        // file that keeps its saved parent folder id. pFolderPath stays empty for
                        // it.
                        if (fileId != string.Empty)
                        {
                            previousParentFolderId = file.Value.ParentFoldeId;
                        }
                        else
                        {
                            // The relative directory of a new file is only tested for emptiness
                            // below. With root D:\Data, D:\Data\x\y\f.txt becomes x\y\f.txt, then
                            // x\y\, then x\y, while D:\Data\f.txt becomes the empty string.
                            pFolderPath = file.Key.Replace(backupDirectory.DirectoryPath + "\\", string.Empty);
                            pFolderPath = pFolderPath.Replace(new FileInfo(file.Key).Name, string.Empty);
                            if (pFolderPath.EndsWith("\\"))
                            {
                                pFolderPath = pFolderPath.Remove(pFolderPath.LastIndexOf("\\"), 1);
                            }
                        }

                        if (file.Value.DiferentialFileStatus == DiferentialFileStatus.Modified)
                        {
                            pFolderId = previousParentFolderId;
                            // A modified file is removed from the cloud and from the saved state
                            // before its new copy is uploaded; the upload then recreates the entry
                            // under the previous parent folder id. A failed cloud deletion is
                            // logged and the new copy is still sent.
                            try
                            {
                                await _cloudService.DeleteFile(fileId).ConfigureAwait(false);
                            }
                            catch (Exception)
                            {
                                Logger.WriteInApplicactionLog("No fue posible eliminar el archivo con Id " + fileId);
                            }

                            lock (dictLock)
                            {
                                procesedDiferentialDictionary.Remove(file.Key);
                            }
                            _itemsDictionaryService.DeleteItem(file.Key);
                        }

                        if (file.Value.DiferentialFileStatus != DiferentialFileStatus.Deleted)
                        {
                            // A new file in a subdirectory waits here until its folder chain
                            // exists, or until creation has failed and returned an empty id. Only
                            // then is the file queued.
                            if (pFolderPath != string.Empty)
                            {
                                var parentDirectoryPath = Path.GetDirectoryName(file.Key);
                                pFolderId = await EnsureFolderExistsAsync(parentDirectoryPath, itemDirectory.DirectoryPath, DirectoryCloudIdFolder, cancellationToken);
                            }
                            else if (pFolderId == string.Empty)
                            {
                                // Root-level new files go to the root folder, as do modified files
                                // whose saved parent id is empty.
                                pFolderId = DirectoryCloudIdFolder;
                            }

                            var realPath = file.Key;
                            // Reads are redirected to the other root. With root D:\ and
                            // rootPathWithVSS X:\, the path D:\Data\a.txt is uploaded from
                            // X:\Data\a.txt.
                            if (!string.Equals(Path.GetPathRoot(file.Key), rootPathWithVSS, StringComparison.InvariantCultureIgnoreCase))
                            {
                                realPath = realPath.Replace(Path.GetPathRoot(realPath), rootPathWithVSS);
                            }

                            // If cancellation arrives while waiting for room, Add throws
                            // OperationCanceledException, which the catch below swallows.
                            uploadBuffer.Add(new UploadWorkItem() { FilePath = realPath, FolderId = pFolderId }, cancellationToken);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                }
                finally
                {
                    // Always runs, so the workers' consuming loops end once the buffer is drained,
                    // even after cancellation or an exception in the filler.
                    uploadBuffer.CompleteAdding();
                }
            });

            int maximunParallelUploads = _cloudService.MaximunParallelUploads;
            Task[] workerTasks = new Task[maximunParallelUploads];
            for (int i = 0; i < maximunParallelUploads; i++)
            {
                workerTasks[i] = Task.Run(async () =>
                {
                    try
                    {
                        // The loop ends when the buffer is completed and empty. A cancelled token
                        // throws OperationCanceledException, which ends this worker through the
                        // outer catch.
                        foreach (var item in uploadBuffer.GetConsumingEnumerable(cancellationToken))
                        {
                            try
                            {
                                // An empty folder id is only logged, and the upload is still
                                // attempted.
                                if (item.FolderId == string.Empty)
                                {
                                    Console.WriteLine("No hay parentFolderId para: " + item.FilePath);
                                }

                                var res = await _cloudService.UploadFileAsync(item.FilePath, item.FolderId, 256000L, cancellationToken);

                                // Sended true records the file and Sended false lists it as not
                                // sent. A null result is neither recorded nor listed; it only
                                // advances progress.
                                if (res != null && res.Sended)
                                {
                                    // The redirected root is mapped back so the key matches
                                    // enumeration paths. For example, X:\Data\a.txt becomes
                                    // D:\Data\a.txt.
                                    var storedFilePath = res.FilePath.Replace(rootPathWithVSS, Path.GetPathRoot(itemDirectory.DirectoryPath));

                                    // Inside the lock the database write is only queued; the
                                    // consumer task runs it later, so the lock is held briefly.
                                    lock (dictLock)
                                    {
                                        // Actualizar metadatos en memoria y DB del archivo
                                        if (procesedDiferentialDictionary.TryGetValue(storedFilePath, out var updatedDiff))
                                        {
                                            // This uses the same timestamp format as the
                                            // enumeration, so an unchanged file compares equal on
                                            // the next run.
                                            updatedDiff.LastChange = new FileInfo(res.FilePath).LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");
                                            updatedDiff.FileId = res.CloudKeyId;
                                            procesedDiferentialDictionary[storedFilePath] = updatedDiff;

                                            var diffToUpdate = updatedDiff;
                                            _dbWriteQueue.Add(() => _itemsDictionaryService.UpdateItem(diffToUpdate));
                                        }
                                        else
                                        {
                                            var diffToAdd = new DiferentialFileInfo()
                                            {
                                                FileId = res.CloudKeyId,
                                                FilePath = storedFilePath,
                                                LastChange = new FileInfo(res.FilePath).LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                                ParentFoldeId = res.ParentFolderId
                                            };
                                            procesedDiferentialDictionary.Add(storedFilePath, diffToAdd);
                                            _dbWriteQueue.Add(() => _itemsDictionaryService.AddFile(diffToAdd));
                                        }
                                    }
                                }
                                else if (res != null)
                                {
                                    notSendedFiles.Add(res.FilePath);
                                    Console.WriteLine("No enviado: " + res.FilePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception from one upload marks that file as not sent, and
                                // the worker continues with the next item.
                                notSendedFiles.Add(item.FilePath);
                                Console.WriteLine($"No enviado: {ex.Message}");
                            }
                            finally
                            {
                                // Every dequeued item advances progress whatever the outcome.
                                // Interlocked is used because workers race. Example: 37 of 400
                                // gives 9.25%.
                                Interlocked.Increment(ref _procesedFiles);
                                int procesedFiles = _procesedFiles;
                                decimal progPerc = Math.Round((decimal)procesedFiles / _totalFilesAndDirectoriesToProcess * 100, 2);
                                OnProgressUpload(_totalFilesAndDirectoriesToProcess, procesedFiles, $"Sincronizando archivos, progreso {progPerc}% ({procesedFiles}/{_totalFilesAndDirectoriesToProcess})", "");
                            }
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                });
            }

            // The filler is awaited first because its CompleteAdding is what lets the workers
            // finish. The buffer is disposed only after both have completed.
            await queueFillerTask;
            await Task.WhenAll(workerTasks);
            uploadBuffer.Dispose();

            // Finalizar la cola de DB
            _dbWriteQueue.CompleteAdding();
            await _dbConsumerTask;

            // _procesedFiles includes deletions, attempted folder creations and failed uploads,
            // not only the files that were sent.
            string progressMessageEnd = $"Finalizó envío de archivos, se enviaron {_procesedFiles} de {_totalFilesAndDirectoriesToProcess}, no se enviaron {notSendedFiles.Count} ";
            OnProgressUpload(0, 0, string.Empty, progressMessageEnd);

            Logger.WriteInApplicactionLog("Realizando verificación de archivos enviados a la nube...");
            await Task.Delay(2000);

            string progressMessageVerification = "Realizando verificación de archivos enviados a la nube...";
            OnProgressUpload(0, 0, string.Empty, progressMessageVerification);
            Logger.WriteInApplicactionLog(progressMessageVerification);

            // Realizamos la verificación final uno a uno
            foreach (var item in procesedDiferentialDictionary)
            {
                var fileInfo = new FileInfo(item.Value.FilePath);

                DifferentialFolderInfo folderParentFileInfo = null;
                _folderDictionaryResult.TryGetValue(fileInfo.Directory.FullName, out folderParentFileInfo);

                if (folderParentFileInfo != null && folderParentFileInfo.FolderId != item.Value.ParentFoldeId)
                {
                    Console.WriteLine(item.Key);
                    // The in-memory record and the saved record change only when the cloud move
                    // reports success; otherwise both keep the old parent id.
                    if (await _cloudService.ChangeParentFolder(item.Value.FileId, item.Value.ParentFoldeId, folderParentFileInfo.FolderId))
                    {
                        item.Value.ParentFoldeId = folderParentFileInfo.FolderId;
                        _itemsDictionaryService.UpdateItem(item.Value);
                    }
                }
            }

            return new DiferentialProcessResult
            {
                DirectoryResult = procesedDiferentialDictionary,
                FolderResult = new Dictionary<string, DifferentialFolderInfo>(_folderDictionaryResult)
            };
        }

        private void CreateDirectoriesStructureInCloud(string DirectoryCloudIdFolder, ref Dictionary<string, DifferentialFolderInfo> _folderDictionary, Dictionary<string, DiferentialCompareDirectoryInfo> dictionaryFiles, string originDirectoryPath)
        {
            _cloudService.GetFoldersTree(DirectoryCloudIdFolder);
        }

        /// <summary>
        /// Versión concurrente de EnsureFolderExists que maneja múltiples llamadas simultáneas
        /// </summary>
        private Task<string> EnsureFolderExistsAsync(string directoryPath, string mainDirectoryPath, string rootCloudFolderId, CancellationToken cancellationToken)
        {
            // This fast path needs a non-null id. Only non-empty ids are written to the map, so a
            // failed creation never lands here.
            if (_folderDictionaryResult.TryGetValue(directoryPath, out var cachedInfo) && cachedInfo?.FolderId != null)
            {
                return Task.FromResult(cachedInfo.FolderId);
            }

            // Es el rootPath.
            if (string.Equals(directoryPath, mainDirectoryPath, StringComparison.OrdinalIgnoreCase))
            {
                // The root resolves to the given cloud id without any creation. This comparison
                // ignores case, while map lookups use the dictionary's default comparer.
                return Task.FromResult(rootCloudFolderId);
            }

            // Usar un lock por carpeta específica en lugar de un semáforo global
            var lazyTask = _folderCreationTasks.GetOrAdd(directoryPath, path =>
                new Lazy<Task<string>>(() => CreateFolderWithParentAsync(path, mainDirectoryPath, rootCloudFolderId, cancellationToken),
                    LazyThreadSafetyMode.ExecutionAndPublication));

            // Value starts CreateFolderWithParentAsync on first access only, and every caller gets
            // the same Task. A failed creation keeps returning its empty id for the rest of the
            // run.
            return lazyTask.Value;
        }

        /// <summary>
        /// Recurses upward before creating. With main D:\Data and the path D:\Data\a\b, it ensures
        /// D:\Data\a, which resolves D:\Data to the root id. Then a is created under the root and b
        /// under a.
        /// </summary>
        private async Task<string> CreateFolderWithParentAsync(string directoryPath, string mainDirectoryPath, string rootCloudFolderId, CancellationToken cancellationToken)
        {
            // Asegura la carpeta padre antes que este nivel
            var parentPath = Path.GetDirectoryName(directoryPath);
            var parentFolderId = await EnsureFolderExistsAsync(parentPath, mainDirectoryPath, rootCloudFolderId, cancellationToken);

            string currentFolderCloudId = string.Empty;
            try
            {
                // A failure is logged, and the empty id is returned and passed on as the parent of
                // any subfolders.
                currentFolderCloudId = await CreateCloudFolder(directoryPath, parentFolderId, cancellationToken);
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, "No fue posible crear el directorio " + directoryPath + " en la nube");
            }

            Interlocked.Increment(ref _procesedFiles);

            if (currentFolderCloudId != string.Empty)
            {
                var folderInfo = new DifferentialFolderInfo
                {
                    DirectoryPath = directoryPath,
                    FolderId = currentFolderCloudId,
                    ParentFoldeId = parentFolderId
                };

                // Guardar en el diccionario concurrente
                _folderDictionaryResult[directoryPath] = folderInfo;

                // Agregar a la cola de escritura asíncrona en lugar de escribir directamente
                _dbWriteQueue.Add(() => _itemsDictionaryService.AddFolder(folderInfo));
            }

            return currentFolderCloudId;
        }

        private async Task CreateFolderStructureInCloud(string mainDirectoryPath, List<string> directoryPathList, string originParentFolderId, CancellationToken cancellationToken)
        {
            int totalOfDirectoriesToCreate = directoryPathList.Count;
            try
            {
                directoryPathList.Reverse();
                foreach (var folderPathToCreate in directoryPathList)
                {
                    await CreateFullDirectoryInCloud(mainDirectoryPath, originParentFolderId, totalOfDirectoriesToCreate, folderPathToCreate, cancellationToken);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Walks from the main directory down to the target, creating each missing level in
        /// sequence and writing saved state directly. With main D:\Data and D:\Data\a\b, the names
        /// [b, a] are reversed to [a, b], and each full path is looked up and created under the
        /// previous level's id.
        /// </summary>
        private async Task CreateFullDirectoryInCloud(string mainDirectoryPath, string originParentFolderId, int totalOfDirectoriesToCreate, string directoryPath, CancellationToken cancellationToken)
        {
            Console.WriteLine($"{_folderDictionaryResult.Count}/{totalOfDirectoriesToCreate}");
            var parentPath = Path.GetDirectoryName(directoryPath);
            var directoryPathList = new List<string>();
            string fullPathFile = mainDirectoryPath;
            string parentFolderId = originParentFolderId;
            if (directoryPath != mainDirectoryPath)
            {
                directoryPathList.Add(Path.GetFileName(directoryPath));
                while (parentPath != mainDirectoryPath)
                {
                    directoryPathList.Add(Path.GetFileName(parentPath));
                    parentPath = Path.GetDirectoryName(parentPath);
                }
            }
            directoryPathList.Reverse();
            foreach (var directory in directoryPathList)
            {
                DifferentialFolderInfo folderInfo = null;
                fullPathFile = Path.Combine(fullPathFile, directory);
                _folderDictionaryResult.TryGetValue(fullPathFile, out folderInfo);
                if (folderInfo == null || folderInfo.FolderId == null)
                {
                    string currentFolderCloudId = string.Empty;
                    try
                    {
                        currentFolderCloudId = await CreateCloudFolder(fullPathFile, parentFolderId, cancellationToken);
                    }
                    catch (Exception e)
                    {
                        Logger.WriteExceptionInLog(e, "No fue posible crear el directorio " + fullPathFile + " en la nube de google drive");
                    }

                    _procesedFiles++;
                    if (currentFolderCloudId != string.Empty)
                    {
                        var newFolderInfo = new DifferentialFolderInfo
                        {
                            DirectoryPath = fullPathFile,
                            FolderId = currentFolderCloudId,
                            ParentFoldeId = parentFolderId
                        };
                        _folderDictionaryResult[fullPathFile] = newFolderInfo;
                        _itemsDictionaryService.AddFolder(newFolderInfo);
                    }

                    // A failed level passes an empty id as the parent of the levels below it.
                    parentFolderId = currentFolderCloudId;
                }
                else
                {
                    parentFolderId = folderInfo.FolderId;
                }
            }
        }

        /// <summary>
        /// Looks the folder up by name under the parent before creating it, so an existing cloud
        /// folder is reused rather than duplicated.
        /// </summary>
        private async Task<string> CreateCloudFolder(string startPath, string idFolderParent, CancellationToken cancellationToken)
        {
            string existingFolderInCloud = string.Empty;

            bool retryCreation;
            byte retryCount = 0;

            do
            {
                try
                {
                    retryCreation = false;
                    // Primero verificar si la carpeta ya existe
                    existingFolderInCloud = await _cloudService.GetFolderIdAsync(Path.GetFileName(startPath), idFolderParent, cancellationToken);
                    if (String.IsNullOrEmpty(existingFolderInCloud))
                    {
                        existingFolderInCloud = await _cloudService.CreateFolder(Path.GetFileName(startPath), idFolderParent);
                    }
                }
                catch (Exception e)
                {
                    // Each failure waits five seconds, and this delay ignores the token. The
                    // eighth failure throws, wrapping the last exception, so there are at most
                    // eight attempts.
                    retryCreation = true;
                    await Task.Delay(5000);
                    retryCount++;
                    if (retryCount > 7)
                    {
                        throw new Exception("No fue posible crear la carpeta en la nube.", e);
                    }
                }
            } while (retryCreation);

            return existingFolderInCloud;
        }

        /// <summary>
        /// Maps every file under the directory, recursively, to its last write time formatted to
        /// the second. A change finer than one second produces the same string.
        /// </summary>
        public static Dictionary<string, string> CreateDiferentialDictionaryFilesFromDirectory(string directoryPath)
        {
            Dictionary<string, string> DirectoryDictionary = new Dictionary<string, string>();
            Directory.EnumerateFiles(directoryPath, DirectoryEnumerationOptions.Recursive)
                .Reverse().ToList().ForEach(c =>
                {
                    DirectoryDictionary.Add(c, new FileInfo(c).LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"));
                });
            return DirectoryDictionary;
        }

        /// <summary>
        /// The three sets are disjoint, so the Adds below cannot collide. Deleted and Modified keep
        /// the saved FileId and parent id for the cloud delete and re-upload, while New entries get
        /// empty ids.
        /// </summary>
        public static Dictionary<string, DiferentialCompareDirectoryInfo> GetDirectoryDiferentials(string directoryPath, Dictionary<string, DiferentialFileInfo> LastDictionaryFiles)
        {
            Dictionary<string, DiferentialCompareDirectoryInfo> diferentialDictionary = new Dictionary<string, DiferentialCompareDirectoryInfo>();
            Dictionary<string, string> actualDictionaryFiles = CreateDiferentialDictionaryFilesFromDirectory(directoryPath);
            Dictionary<string, DiferentialFileInfo> filesToDelete = LastDictionaryFiles.Where(c => actualDictionaryFiles.ContainsKey(c.Key) == false).ToDictionary(entry => entry.Key, entry => entry.Value);
            Dictionary<string, DiferentialFileInfo> filesModiffied = LastDictionaryFiles.Where(c => actualDictionaryFiles.ContainsKey(c.Key) && actualDictionaryFiles[c.Key] != c.Value.LastChange).ToDictionary(entry => entry.Key, entry => entry.Value);
            Dictionary<string, DiferentialCompareDirectoryInfo> filesRecolated = actualDictionaryFiles.Where(c => LastDictionaryFiles.ContainsKey(c.Key) == false).ToDictionary(entry => entry.Key, entry => new DiferentialCompareDirectoryInfo() { DiferentialFileStatus = DiferentialFileStatus.New });
            foreach (var item in filesToDelete)
            {
                diferentialDictionary.Add(item.Key, new DiferentialCompareDirectoryInfo() { DiferentialFileStatus = DiferentialFileStatus.Deleted, FileId = item.Value.FileId, ParentFoldeId = item.Value.ParentFoldeId });
            }
            foreach (var item in filesModiffied)
            {
                diferentialDictionary.Add(item.Key, new DiferentialCompareDirectoryInfo() { DiferentialFileStatus = DiferentialFileStatus.Modified, FileId = item.Value.FileId, ParentFoldeId = item.Value.ParentFoldeId });
            }
            foreach (var item in filesRecolated)
            {
                diferentialDictionary.Add(item.Key, new DiferentialCompareDirectoryInfo() { DiferentialFileStatus = DiferentialFileStatus.New, FileId = string.Empty, ParentFoldeId = string.Empty });
            }
            return diferentialDictionary;
        }

        /// <summary>
        /// Handlers run synchronously on the calling thread, which may be any upload worker, so
        /// subscribers can be called from several threads at once.
        /// </summary>
        protected virtual void OnProgressUpload(int totalFileToUpload, int filesSended, string fileName, string message)
        {
            UploadProgress?.Invoke(this, new DiferentialCopyEventArgs
            {
                FileName = fileName,
                Message = message,
                TotalFileToUpload = totalFileToUpload
                ,
                FilesSended = filesSended
            });
        }
    }
}
