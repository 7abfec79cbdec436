/*
 * Uploads backup files to an FTP or FTPS server. The constructor reads a JSON credential from the
 * scheduled task's backup configuration, and InitializeCredentials then parses the address into
 * host, optional port and optional storage path, and connects. The instance methods share that one
 * connected FtpClient and treat remote paths as folder and file ids. Every upload runs through
 * InternalUploadFile, which makes up to three attempts, raises progress events no more than about
 * once per second, and raises FileUploaded on success. The static TestFtpConnection opens its own
 * short-lived client and reports the result as an FtpStatusCode, and Dispose closes the shared
 * connection.
 */
using Alphaleonis.Win32.Filesystem;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Entities.Uploaders;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.Interfaces;
using AlleTia.Schemas;
using FluentFTP;
using FluentFTP.Exceptions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;

namespace AlleTia.Uploaders
{
    public class FtpUploader : ICloudProvider, IDisposable
    {
        /// <summary>
        /// Built and connected by InitializeCredentials. It stays unset when the credentials have
        /// no address, because that method returns before creating it.
        /// </summary>
        private FtpClient FtpClient { get; set; }
        public long FileSize { get; set; } = 1;
        public string FileName { get; set; } = string.Empty;
        public FtpCredentials FtpCredentials { get; private set; }
        /// <summary>
        /// Holds the address from its first slash onward, provided that slash is past position 0.
        /// For example, "host:2121/bk" gives "/bk". With no such slash it is empty. It is assigned
        /// only after a successful connect.
        /// </summary>
        public string StoragePath { get; private set; }
        public string EmailAccount { get; set; } = string.Empty;
        public long? StorageQuotaUsagePercent { get; set; } = 0;
        public long? QuotaBytesTotal { get; set; } = 1;
        public long? QuotaBytesUsed { get; set; } = 1;
        public CloudService CloudService { get; set; }
        public string CredentialsOrToken { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool CanInitialiceAsync { get; set; }
        public int MaximunParallelUploads { get; set; } = 1;

        /// <summary>
        /// Kept from the constructor so DeleteCredential can clear and save the stored credential.
        /// The constructor does not set the public ScheduledTask property.
        /// </summary>
        private IScheduledTask _scheduledTask;
        public IScheduledTask ScheduledTask { get; set; }
        public bool Initialized { get; set; }
        /// <summary>
        /// Throttles progress events. InternalUploadFile resets it at the start of each upload and
        /// backdates it to force the final 100% event through.
        /// </summary>
        private DateTime _lastProgressReported = DateTime.Now;  // Última vez que se reportó el progreso

        public event EventHandler<UploadersEventArgs> FileUploadOnProgress;
        public event EventHandler FileUploaded;

        /// <summary>
        /// Construction blocks on the network: it deserializes the credential and connects
        /// immediately. It throws if deserialization or the connection fails. If the credential has
        /// no address, no client is created and nothing is thrown.
        /// </summary>
        public FtpUploader(IScheduledTask scheduledTask)
        {
            _scheduledTask = scheduledTask;
            try
            {
                string jsonCredentials = scheduledTask.BackupConfiguration.CloudCredential;
                FtpCredentials = JsonConvert.DeserializeObject<FtpCredentials>(jsonCredentials);
            }
            catch (Exception)
            {
                throw;
            }
            InitializeCredentials();
        }

        /// <summary>
        /// Returns the created directory's path, which later calls use as its folder id. If the
        /// shared client has dropped, it reconnects first, rebuilding the client.
        /// </summary>
        public async Task<string> CreateFolder(string foldername, string idfolderparent)
        {
            string folderId;
            try
            {
                if (!FtpClient.IsConnected)
                {
                    InitializeCredentials();
                }

                // Builds a backslash-separated path, either under the given parent or, when the
                // parent is empty, under StoragePath with its forward slashes converted. For
                // example, parent "", StoragePath "/bk" and name "daily" give "\bk\daily".
                foldername = idfolderparent != "" ? idfolderparent + "\\" + foldername :
                    StoragePath.Replace("/", "\\") + "\\" + foldername;

                // A false result from CreateDirectory becomes an exception, so callers receive
                // either the path or an error, never an empty id.
                if (!FtpClient.CreateDirectory(foldername))
                {
                    throw new Exception("No se pudo crear la carpeta en el servidor.");

                }

                folderId = foldername;
            }
            catch (Exception)
            {
                throw;
            }
            return folderId;
        }

        /// <summary>
        /// The id is a remote path. The directory test comes first, so a directory is removed
        /// together with everything under it. A file is deleted. A path that matches neither is
        /// ignored without error.
        /// </summary>
        public async Task DeleteFile(string fileId)
        {
            try
            {
                if (FtpClient.DirectoryExists(fileId))
                {
                    FtpClient.DeleteDirectory(fileId, FtpListOption.Recursive);
                }
                else if (FtpClient.FileExists(fileId))
                {
                    FtpClient.DeleteFile(fileId);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public string GetDriveFileId(string filePath)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Folder ids are paths: the parent and name are joined with Path.Combine only when a
        /// parent is given. The result is that path if the directory exists on the server, or an
        /// empty string otherwise.
        /// </summary>
        public string GetFolderId(string folderName, string idfolderparent)
        {
            string fullPath = folderName;

            try
            {
                if (idfolderparent != string.Empty)
                {
                    fullPath = Path.Combine(idfolderparent, folderName);
                }

                return FtpClient.DirectoryExists(fullPath) ? fullPath : string.Empty;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Performs the same lookup as GetFolderId and finishes synchronously before the returned
        /// task completes.
        /// </summary>
        public async Task<string> GetFolderIdAsync(string folderName, string idfolderparent, CancellationToken cancellationToken)
        {
            string fullPath = folderName;

            try
            {
                if (idfolderparent != string.Empty)
                {
                    fullPath = Path.Combine(idfolderparent, folderName);
                }

                return FtpClient.DirectoryExists(fullPath) ? fullPath : string.Empty;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Connects the shared client and sets Initialized, StoragePath and EmailAccount. If the
        /// credentials or their address are missing, it returns without changing anything.
        /// </summary>
        public void InitializeCredentials()
        {
            try
            {
                if (FtpCredentials == null || string.IsNullOrEmpty(FtpCredentials.Address)) { return; }

                string address = FtpCredentials.Address;
                // Takes everything before the first slash past position 0 as the host. For
                // example, "host:2121/bk" yields "host:2121", and an address with no such slash is
                // used whole.
                string hostOnly = address.Substring(0, address.IndexOf("/", 0) > 0 ? address.IndexOf("/", 0) : address.Length);
                // A port written in the address overrides the stored Port and is written back into
                // FtpCredentials. "host:2121" becomes host "host" and port "2121". A non-numeric
                // port makes int.Parse throw below.
                if (hostOnly.Contains(":"))
                {
                    FtpCredentials.Port = hostOnly.Split(':')[1];
                    hostOnly = hostOnly.Split(':')[0];
                }

                // Configura las credenciales y la conexión FTP
                if (string.IsNullOrEmpty(FtpCredentials.Port))
                {
                    //Sin port explicito en configuracion
                    FtpClient = new FtpClient(hostOnly, new NetworkCredential(FtpCredentials.User, FtpCredentials.Password));
                }
                else
                {
                    //con port explicito
                    FtpClient = new FtpClient(hostOnly, FtpCredentials.User, FtpCredentials.Password, int.Parse(FtpCredentials.Port));
                }

                // Configura la conexión FTP si es necesario
                FtpClient.Config.DataConnectionType = FtpDataConnectionType.PASVEX;
                // Establece los tiempos de espera
                FtpClient.Config.ConnectTimeout = 600000; // Tiempo de espera para conectar
                // Together with the connect timeout above, every timeout here is 600000 ms, which
                // is ten minutes. A stalled server or data block on a large file therefore waits
                // that long before the error reaches the retry loop in InternalUploadFile.
                FtpClient.Config.ReadTimeout = 600000; // Tiempo de espera para leer (lectura de bloques)
                FtpClient.Config.DataConnectionConnectTimeout = 600000;
                FtpClient.Config.DataConnectionReadTimeout = 600000;

                FtpClient.Config.SocketKeepAlive = true; // Mantener la conexión activa

                //tamaño que se envia por el canal de la red
                FtpClient.Config.TransferChunkSize = 262144; //256KB


                // Explicit mode connects in plain text and then upgrades to TLS. The SslProtocol
                // integer is cast straight to the SslProtocols flags enum, so it must already hold
                // such a value rather than a list index.
                if (FtpCredentials.UseSSL)
                {
                    //activar el ssl/tls sobre la conexion
                    FtpClient.Config.EncryptionMode = FtpEncryptionMode.Explicit;
                    FtpClient.Config.ValidateAnyCertificate = false;
                    FtpClient.Config.SslProtocols = (SslProtocols)FtpCredentials.SslProtocol;
                }

                FtpClient.Connect();

                // Turns a Connect call that returned without connecting into an exception, so
                // Initialized is set only on a live connection.
                if (!FtpClient.IsConnected)
                {
                    throw new Exception("No se pudo conectar al servidor FTP");
                }

                Initialized = true;
                //Si se suministra una ruta de almacenamiento en el cliente
                StoragePath = address.IndexOf("/", 0) > 0 ? address.Substring(address.IndexOf("/", 0)) : "";

                // The working directory changes only when the storage path already exists on the
                // server. Otherwise the session stays in the login directory, and this method
                // creates no folder.
                if (!string.IsNullOrEmpty(StoragePath))
                {
                    if (FtpClient.DirectoryExists(StoragePath))
                    {
                        FtpClient.SetWorkingDirectory(StoragePath);
                    }
                }

                // EmailAccount receives the whole configured address, including the path, not an
                // email address.
                EmailAccount = FtpCredentials.Address;

            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Uploads only the top-level files of a local directory, one at a time, all to the same
        /// remote parent. Subdirectories are not visited, the returned remote paths are discarded,
        /// and the first file that throws ends the loop.
        /// </summary>
        public async Task UploadDirectoryLargeFile(CancellationToken cancellationToken, string filePath, string idFolderParent)
        {
            try
            {
                string[] files = Directory.GetFiles(filePath);
                foreach (string file in files)
                {
                    FileInfo fileinfo = new FileInfo(file);
                    InternalUploadFile(fileinfo, idFolderParent);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs the blocking upload on a thread-pool thread. Sended is true exactly when a
        /// non-empty remote path comes back, and an exception after the final attempt propagates
        /// through the await.
        /// </summary>
        public async Task<FileSended> UploadFileAsync(string filePath, string idFolderParent, long? fragmentSizeInBytes, CancellationToken cancellationToken)
        {
            FileSended fileToSend = new FileSended
            {
                FilePath = filePath,
                ParentFolderId = idFolderParent
            };

            string cloudKeyId = await Task.Run(() => InternalUploadFile(new FileInfo(filePath), idFolderParent));

            fileToSend.CloudKeyId = cloudKeyId;
            fileToSend.Sended = !string.IsNullOrEmpty(fileToSend.CloudKeyId);
            return fileToSend;
        }

        public string UpLoadSmallFile(FileInfo file, string IdFolderParent)
        {
            return InternalUploadFile(file, IdFolderParent);
        }

        /// <summary>
        /// Builds the remote path from the parent with trailing slashes trimmed, then "/", then the
        /// local file name. For example, "\bk\daily\" and "a.zip" give "\bk\daily/a.zip". It
        /// returns that path on success and an empty string otherwise.
        /// </summary>
        private string InternalUploadFile(FileInfo file, string IdFolderParent)
        {
            //subida por bloques e intentos en configuracion
            bool uploadedFile = false;
            _lastProgressReported = DateTime.Now;

            try
            {
                // Allows three attempts. A non-success status uses up an attempt with no wait. An
                // exception uses one, disconnects, and sleeps two seconds before the next try. So
                // three non-success statuses return an empty string, while a third exception is
                // thrown wrapped with its message.
                int retryCount = 3;
                int intent = 0;

                string remotePath = IdFolderParent.TrimEnd('\\', '/') + "/" + file.Name;

                while (intent < retryCount && !uploadedFile)
                {
                    try
                    {
                        // Asegúrate de que el cliente FTP esté conectado
                        if (!FtpClient.IsConnected)
                        {
                            // Reconnects the same client built by InitializeCredentials, keeping
                            // its timeouts and encryption settings.
                            FtpClient.Connect();
                            if (!FtpClient.IsConnected)
                                throw new Exception("No se pudo conectar al servidor FTP.");
                        }

                        // Overwrite replaces an existing remote file, createRemoteDir makes
                        // missing remote directories, and no post-transfer verification runs.
                        // Progress callbacks pass through the throttle in OnProgressUploadFile.
                        var status = FtpClient.UploadFile(
                            file.FullName,
                            remotePath,
                            FtpRemoteExists.Overwrite,
                            createRemoteDir: true,
                            verifyOptions: FtpVerify.None,   // más rápido y estable en ráfagas largas
                            progress: OnProgressUploadFile
                        );

                        if (status == FtpStatus.Success)
                        {
                            uploadedFile = true;

                            // Asegura un último evento de progreso al 100%
                            var finalProgress = new FtpProgress(1, 1)
                            {
                                TransferredBytes = file.Length,
                                Progress = 100,
                                LocalPath = file.FullName,

                            };

                            // Moving the timestamp five seconds back makes the one-second throttle
                            // test pass, so the 100% event is published even if another went out
                            // just before. Progress is raised before FileUploaded.
                            _lastProgressReported = DateTime.Now.AddSeconds(-5);
                            OnProgressUploadFile(finalProgress);
                            OnUploadedFile();
                        }
                        else
                        {
                            intent++;
                        }
                    }
                    catch (Exception ex)
                    {
                        intent++;

                        // Reconectar si se cayó
                        if (FtpClient.IsConnected) FtpClient.Disconnect();

                        // Rethrowing happens only once the third exception has been counted.
                        // Earlier failures fall through to the pause and the next attempt.
                        if (intent >= retryCount)
                        {
                            throw new Exception($"Fallo al subir el archivo tras {retryCount} intentos. Último error: {ex.Message}", ex);
                        }

                        // backoff simple entre reintentos
                        System.Threading.Thread.Sleep(2000);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            // Devuelve la ruta remota si se subió correctamente
            string returnString = string.Empty;
            // The returned path is rebuilt the same way as remotePath, so it matches where the
            // file was written.
            if (uploadedFile)
            {
                returnString = IdFolderParent.TrimEnd('\\', '/') + "/" + file.Name;
            }

            return returnString;
        }

        /// <summary>
        /// Ignores the shared client and opens a separate test connection with the stored
        /// credentials. That costs a full connect and may rewrite FtpCredentials.Port from the
        /// address.
        /// </summary>
        public bool IsInitialized()
        {
            bool isInit;
            try
            {
                if (FtpCredentials == null)
                {
                    return false;
                }

                isInit = TestFtpConnection(FtpCredentials) == FtpStatusCode.CommandOK;
            }
            catch (Exception)
            {
                throw;
            }

            return isInit;
        }

        /// <summary>
        /// Prueba la conexión FTP y devuelve el código de estado.
        /// </summary>
        public static FtpStatusCode TestFtpConnection(FtpCredentials ftpCredentials)
        {
            // CommandSyntaxError stays as the result when Connect returns without connecting, or
            // when a non-FTP exception carries a different HResult. Missing credentials or a null
            // address give NotLoggedIn straight away.
            FtpStatusCode result = FtpStatusCode.CommandSyntaxError;

            if (ftpCredentials == null || ftpCredentials.Address == null) { return FtpStatusCode.NotLoggedIn; }

            string address = ftpCredentials.Address;
            FtpClient ftpClient;
            string hostOnly = address.Substring(0, address.IndexOf("/", 0) > 0 ? address.IndexOf("/", 0) : address.Length);

            if (hostOnly.Contains(":"))
            {
                // Writes the port parsed from the address back into the caller's credentials
                // object, as InitializeCredentials does.
                ftpCredentials.Port = hostOnly.Split(':')[1];
                hostOnly = hostOnly.Split(':')[0];
            }

            // A non-numeric port throws from int.Parse here, before the try, so the caller gets
            // the exception rather than a status code.
            if (string.IsNullOrEmpty(ftpCredentials.Port))
            {
                //sin puerto explicito
                ftpClient = new FtpClient(hostOnly, new NetworkCredential(ftpCredentials.User, ftpCredentials.Password));

            }
            else
            {
                //Con puerto explicito
                ftpClient = new FtpClient(hostOnly
                                    , ftpCredentials.User
                                    , ftpCredentials.Password
                                    , int.Parse(ftpCredentials.Port));
            }


            try
            {
                if (ftpCredentials.UseSSL)
                {
                    //activar el ssl/tls sobre la conexion
                    ftpClient.Config.EncryptionMode = FtpEncryptionMode.Explicit;
                    ftpClient.Config.ValidateAnyCertificate = false;
                    ftpClient.Config.SslProtocols = (SslProtocols)ftpCredentials.SslProtocol;
                }

                ftpClient.Connect();

                if (ftpClient.IsConnected)
                {
                    result = FtpStatusCode.CommandOK;
                }

                // The client is disconnected only when Connect succeeds; it is disposed in every case.
                ftpClient.Disconnect();
            }
            catch (FtpException ex)
            {
                // The message is compared exactly. Only this text maps to BadCommandSequence, and
                // any other FtpException maps to NotLoggedIn.
                if (ex.Message == "Policy requires SSL.")
                {
                    result = FtpStatusCode.BadCommandSequence;
                }
                else
                {
                    result = FtpStatusCode.NotLoggedIn;
                }
            }
            catch (Exception ex)
            {
                // Other exceptions produce ServiceNotAvailable only for this one HResult value.
                // Any other value leaves the default result in place.
                if (ex.HResult == -2147467259)
                {
                    result = FtpStatusCode.ServiceNotAvailable;
                }
            }
            finally
            {
                // Dispose runs whether Connect succeeded or failed, so a test never leaves a
                // client behind.
                ftpClient.Dispose();
            }

            return result;
        }
        /// <summary>
        /// Wraps the values in a new FtpCredentials and tests them. SSLProtocol must be an
        /// SslProtocols value because it is cast directly. The default of 0 is SslProtocols.None,
        /// which leaves the choice to the operating system.
        /// </summary>
        public static FtpStatusCode TestFtpConnection(string address, string port, string user, string password, bool useSSL = false, int SSLProtocol = 0)
        {
            return TestFtpConnection(new FtpCredentials
            {
                Address = address,
                Port = port,
                User = user,
                Password = password,
                UseSSL = useSSL,
                SslProtocol = SSLProtocol

            });
        }

        /// <summary>
        /// Evento de progreso de subida.
        /// </summary>
        private void OnProgressUploadFile(FtpProgress progress)
        {
            try
            {
                EventHandler<UploadersEventArgs> handler = FileUploadOnProgress;
                if (handler == null)
                    return;

                // Throttle: solo reportar si pasó al menos 1 segundo
                bool debePublicar = _lastProgressReported.AddSeconds(1) < DateTime.Now;

                if (debePublicar)
                {
                    _lastProgressReported = DateTime.Now;

                    // Reads FileLength and FileName from the local file through LocalPath, so
                    // every progress object must carry it. The handler runs on the uploading
                    // thread. An exception from a subscriber during the transfer reaches the retry
                    // loop and counts as a failed attempt.
                    handler(this, new UploadersEventArgs
                    {
                        BytesSent = progress.TransferredBytes,
                        FileLength = new FileInfo(progress.LocalPath).Length,
                        FileName = new FileInfo(progress.LocalPath).Name
                    });
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Evento de subida finalizada.
        /// </summary>
        protected virtual void OnUploadedFile()
        {
            // Exceptions from FileUploaded subscribers are swallowed, so a failing handler cannot
            // make InternalUploadFile count a finished upload as a failed attempt.
            try
            {
                EventHandler handler = FileUploaded;
                if (handler == null)
                    return;

                handler(this, EventArgs.Empty);
            }
            catch { }
        }

        public void UpdateStorageInformation()
        {
        }

        public async Task DeleteObsoleteBackups(string idMainFolder, int maximumBackupSaved, CancellationToken cancellationToken)
        {
        }

        /// <summary>
        /// Disconnects and then disposes the shared client. When no client was created, it does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (FtpClient != null)
            {
                FtpClient.Disconnect();
                FtpClient.Dispose();
            }
        }

        /// <summary>
        /// Clears and saves only the persisted JSON credential. The open connection and the
        /// FtpCredentials already loaded stay in use until disposal.
        /// </summary>
        public void DeleteCredential()
        {
            _scheduledTask.BackupConfiguration.CloudCredential = string.Empty;
            _scheduledTask.SaveConfigurations();
        }

        public string GetParentFolder(string fileId)
        {
            throw new NotImplementedException();
        }

        public Dictionary<string, string> GetFoldersTree(string idfolderParent)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The fileId is a name relative to both parents. A file at the old location is moved as a
        /// file, and anything else is moved as a directory. Overwrite replaces the destination, and
        /// both a false move result and any exception give false.
        /// </summary>
        public async Task<bool> ChangeParentFolder(string fileId, string oldParent, string newParent)
        {
            try
            {
                // Mover/renombrar el archivo o el directorio
                if (FtpClient.FileExists(Path.Combine(oldParent, fileId)))
                {
                    return FtpClient.MoveFile(Path.Combine(oldParent, fileId), Path.Combine(newParent, fileId), FtpRemoteExists.Overwrite);
                }
                return FtpClient.MoveDirectory(Path.Combine(oldParent, fileId), Path.Combine(newParent, fileId), FtpRemoteExists.Overwrite);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public Task<string> GetFileById(string fileId, CancellationToken cancellationToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Maps indexes 0 to 3 to SslProtocols values and throws ArgumentOutOfRangeException for
        /// anything else. Its result is the kind of value the SslProtocol credential field must
        /// hold for the cast in InitializeCredentials.
        /// </summary>
        public static SslProtocols GetSslProtocolFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return SslProtocols.Tls;
                case 1:
                    return SslProtocols.Tls11;
                case 2:
                    return SslProtocols.Tls12;
                case 3:
                    return SslProtocols.Tls12;
                default:
                    throw new ArgumentOutOfRangeException("index", "Índice de protocolo SSL no válido.");
            }
        }

        public Task UpdateStorageInformationAsync()
        {
            throw new NotImplementedException();
        }

        public Task<string> GetParentFolderAsync(string fileId)
        {
            throw new NotImplementedException();
        }

        public Task InitializeCredentialsAsync()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Runs the same blocking upload on a thread-pool thread and returns the raw remote path.
        /// The path is empty when every attempt ended with a non-success status.
        /// </summary>
        public Task<string> UpLoadSmallFileAsync(FileInfo file, string IdFolderParent, CancellationToken cancellationToken)
        {
            return Task.Run(() => InternalUploadFile(file, IdFolderParent));
        }
    }
}
