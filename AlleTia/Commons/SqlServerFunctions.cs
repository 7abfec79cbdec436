/*
 * Wraps SQL Server administration: listing and checking databases, running queries into
 * DataTables, and taking, verifying and restoring full .bak backups, mostly through SMO with SQL
 * logins. A backup goes through connectToSQLServer, CanUseBackupCompression and CreateDevice, then
 * SqlBackup, then VerifyBackup. The database's recovery model is switched to Full during the
 * backup and set back afterward. A restore first verifies the file and reads its header and file
 * list to learn the database name and relocate its files. It then takes any existing database of
 * that name to single-user and restores. Backups collect failures in a SqlServerBackupResult, the
 * existence check and verification return false, and the query, listing and restore methods let
 * exceptions reach the caller.
 */
using ZalviRix.Core;
using ZalviRix.Core.Entities;
using AlleTia.MySQL;
using AlleTia.Schemas.Result;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Threading.Tasks;

namespace AlleTia.Commons
{
    public static class SqlServerFunctions
    {
        public delegate void GetSQLServerInstacesEventHandler(object sender, EventArgs args);
        /// <summary>
        /// Event with no data, raised by OnGetInstancesFinished with a null sender.
        /// </summary>
        public static event GetSQLServerInstacesEventHandler GetSQLServerLocalInstances;

        /// <summary>
        /// Raises GetSQLServerLocalInstances when it has subscribers; with none it does nothing.
        /// </summary>
        public static void OnGetInstancesFinished()
        {
            if (GetSQLServerLocalInstances != null)
            {
                GetSQLServerLocalInstances(null, new EventArgs());
            }
        }

        /// <summary>
        /// obtiene el nombre de las bases de datos de una instancia de sql spserver
        /// </summary>
        /// <returns></returns>
        public static List<string> GetDatabaseListFromInstance(string instance, string user, string password)
        {
            // Connects to master with the given SQL login and returns user database names sorted
            // by name, excluding master, tempdb, model, msdb and any database whose state is not
            // ONLINE. Connection and query errors go to the caller.
            var databaesNamelist = new List<string>();
            var connString = string.Format(
                        "server={0};uid={1};pwd={2}; database=master",
                        instance,
                        user,
                        password
                    );
            string sql = "SELECT name from sys.databases where name <> 'master' "
                + "and name <> 'tempdb' and name <> 'model' and name <> 'msdb' and state_desc = 'ONLINE' order by name";
            try
            {
                using (var conn = new SqlConnection(connString))
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand(sql, conn))
                    {
                        using (IDataReader rdr = cmd.ExecuteReader())
                        {
                            while (rdr.Read())
                            {
                                // Column 0 is name, the only column the query selects.
                                databaesNamelist.Add(rdr[0].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return databaesNamelist;
        }

        /// <summary>
        /// Obtiene el backup de una base de datos de una instancia de sql server
        /// </summary>
        /// <returns></returns>
        public static async Task<SqlServerBackupResult> GetBackUpAsync(string instance, string DataBaseName, string user, string password, string temporalFolderPath, string backupName = "",
            string empresaName = "", string producto = "", string VersionBDD = "")
        {
            // Only forwards to InternalGetBackUpAsync; the steps and result rules are described
            // there and on GetBackUp.
            return await InternalGetBackUpAsync(instance, DataBaseName, user, password, temporalFolderPath, backupName,
           empresaName, producto, VersionBDD);
        }

        /// <summary>
        /// Takes a full backup into a .bak file under temporalFolderPath, compressed when the
        /// server allows it, then verifies it. It reports the path and errors in the returned
        /// result instead of throwing. Caught errors go into ErrorsList with HadErrors set.
        /// ProcessCompleted is set only after both the backup and the verification step have run.
        /// </summary>
        public static SqlServerBackupResult GetBackUp(string instance, string dataBaseName, string user, string password, string temporalFolderPath, string backupName = "",
            string empresaName = "", string producto = "", string VersionBDD = "")
        {
            var result = new SqlServerBackupResult();
            var backupfilePath = string.Empty;
            try
            {
                var bkpDBFull = new Microsoft.SqlServer.Management.Smo.Backup();
                bkpDBFull.Action = BackupActionType.Database;
                bkpDBFull.Database = dataBaseName;

                // The metadata branch is taken only when producto and backupName are both
                // non-empty, so its ternary always picks backupName. Example: backupName "Cierre"
                // and producto "Conta" give file temporalFolderPath\Cierre.bak, set name
                // "Cierre-Full Database Backup", and company, product and database version as
                // bracketed lines in the description.
                if (producto != "" && !backupName.Equals(""))
                {
                    bkpDBFull.Devices.AddDevice($@"{temporalFolderPath}\{(backupName == "" ? dataBaseName : backupName)}.bak", DeviceType.File);
                    bkpDBFull.BackupSetName = $"{backupName}-Full Database Backup";
                    bkpDBFull.BackupSetDescription = $"NombreEmpresa=[{empresaName}]\n" +
                                                  $"Sistemas=[{ producto }]\n" +
                                                  $"VersionBDD=[{ VersionBDD }]\n" +

                                                  $"";
                }
                else
                {
                    // Here backupName may be empty, and then the file is named after the database:
                    // folder C:\Temp and database Ventas give C:\Temp\Ventas.bak.
                    bkpDBFull.Devices.AddDevice($@"{temporalFolderPath}\{(backupName == "" ? dataBaseName : backupName)}.bak", DeviceType.File);
                    bkpDBFull.BackupSetName = $@"{dataBaseName } database Backup";
                    bkpDBFull.BackupSetDescription = $"{dataBaseName} database - Full Backup";
                }

                // Initialize true overwrites an existing file of the same name, so the file holds
                // only this backup set, the one verified and restored.
                bkpDBFull.Initialize = true;

                // Backup_Completed only writes a console line when SMO reports completion.
                bkpDBFull.Complete += Backup_Completed;

                // The same Server object serves the compression check, the database lookup and the
                // backup itself.
                var server = connectToSQLServer(instance, user, password);

                // Compression is switched on only for the editions and versions
                // CanUseBackupCompression accepts; otherwise the option is left unset.
                if (CanUseBackupCompression(server))
                {
                    bkpDBFull.CompressionOption = BackupCompressionOptions.On;
                }

                // Creates temporalFolderPath on this machine if it does not exist yet, before the
                // backup is taken.
                CreateDevice(server, temporalFolderPath);
                Microsoft.SqlServer.Management.Smo.Database db = null;
                try
                {
                    // If the lookup throws, the method returns early with FilePathResult empty and
                    // no backup attempted.
                    db = server.Databases[dataBaseName];

                }
                catch (Exception ex)
                {
                    var userMessage = $@"No se pudo acceder a la base de datos para realizar el respaldo: {dataBaseName}";
                    Logger.WriteInApplicactionLog(userMessage + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(ex));
                    result.HadErrors = true;
                    result.ErrorsList.Add(new ErrorItem(userMessage, JsonConvert.SerializeObject(ex)));
                    result.FilePathResult = String.Empty;
                    return result;
                }

                // Full is the fallback if the current model cannot be read, so the value written
                // back after the backup would then be Full.
                var currentBackupModel = RecoveryModel.Full;
                try
                {
                     currentBackupModel = db.DatabaseOptions.RecoveryModel;
                }
                catch (Exception ex)
                {
                    Logger.WriteExceptionInLog(ex, $"Error al intentar obtener el tipo de recuperación de la base de datos: {dataBaseName}");
                }
                // The model is forced to Full before the backup and set back from
                // currentBackupModel right after it.
                db.DatabaseOptions.RecoveryModel = RecoveryModel.Full;


                // Runs synchronously and blocks the calling thread until the server finishes
                // writing the file.
                bkpDBFull.SqlBackup(server);

                Logger.WriteInApplicactionLog("finalizó respaldo: " + dataBaseName);
                //Backup file the was just created
                backupfilePath = bkpDBFull.Devices[0].Name;
                // The only device's name is the path given to AddDevice; it is read before the
                // device is removed from the backup object.
                bkpDBFull.Devices.Remove(bkpDBFull.Devices[0]);
                //toco hacer esto porque la variable db es diferente a la que invoca a la calse SqlBackup, 
                //por tanto si se hace db.alter, ese cambio no llega a la base de datos real
                db.DatabaseOptions.RecoveryModel = currentBackupModel;
                // When verification fails the file is deleted and an error is recorded.
                // FilePathResult still receives the path and ProcessCompleted still becomes true,
                // so callers must check HadErrors.
                if (!VerifyBackup(backupfilePath, instance, user, password))
                {
                    System.IO.File.Delete(backupfilePath);
                    result.HadErrors = true;
                    result.ErrorsList.Add(new ErrorItem($"La verificación del respaldo de la base de datos {dataBaseName} resultó negativa, no se creo el respaldo.", ""));
                }

                result.FilePathResult = backupfilePath;
                result.ProcessCompleted = true;
            }
            catch (Exception ex)
            {
                // Any other failure ends here, including one from SqlBackup or from changing the
                // recovery model; ProcessCompleted is not set on this path.
                var userMessage = $@"Error al crear respaldo de sql server de base de datos: {dataBaseName}";
                Logger.WriteInApplicactionLog(userMessage + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(ex));
                result.HadErrors = true;
                result.ErrorsList.Add(new ErrorItem(userMessage, JsonConvert.SerializeObject(ex)));
            }

            return result;
        }

        /// <summary>
        /// Obtiene el backup de una base de datos de una instancia de sql server
        /// </summary>
        /// <returns></returns>
        private static async Task<SqlServerBackupResult> InternalGetBackUpAsync(string instance, string dataBaseName, string user, string password, string temporalFolderPath, string backupName = "",
            string empresaName = "", string producto = "", string VersionBDD = "")
        {
            // Follows the same steps as GetBackUp, with two differences. A null result from the
            // database lookup is turned into an exception and reported as an access error.
            // SqlBackup runs on a thread-pool task so the caller is not blocked while the file is
            // written.
            var result = new SqlServerBackupResult();
            var backupfilePath = string.Empty;
            try
            {
                var bkpDBFull = new Microsoft.SqlServer.Management.Smo.Backup();
                bkpDBFull.Action = BackupActionType.Database;
                bkpDBFull.Database = dataBaseName;

                if (producto != "" && !backupName.Equals(""))
                {
                    bkpDBFull.Devices.AddDevice($@"{temporalFolderPath}\{(backupName == "" ? dataBaseName : backupName)}.bak", DeviceType.File);
                    bkpDBFull.BackupSetName = $"{backupName}-Full Database Backup";
                    bkpDBFull.BackupSetDescription = $"NombreEmpresa=[{empresaName}]\n" +
                                                  $"Sistemas=[{ producto }]\n" +
                                                  $"VersionBDD=[{ VersionBDD }]\n" +

                                                  $"";
                }
                else
                {
                    bkpDBFull.Devices.AddDevice($@"{temporalFolderPath}\{(backupName == "" ? dataBaseName : backupName)}.bak", DeviceType.File);
                    bkpDBFull.BackupSetName = $@"{dataBaseName } database Backup";
                    bkpDBFull.BackupSetDescription = $"{dataBaseName} database - Full Backup";
                }

                bkpDBFull.Initialize = true;

                bkpDBFull.Complete += Backup_Completed;

                var server = connectToSQLServer(instance, user, password);

                if (CanUseBackupCompression(server))
                {
                    bkpDBFull.CompressionOption = BackupCompressionOptions.On;
                }

                CreateDevice(server, temporalFolderPath);

                Microsoft.SqlServer.Management.Smo.Database db;
                try
                {
                    db = server.Databases[dataBaseName];
                    // Databases[name] gives null for an unknown name; throwing sends that case
                    // into the early-return error path below.
                    if (db == null)
                    {
                        throw new Exception($"No se pudo acceder a la base de datos {dataBaseName} para realizar el respaldo, revisar si la base existe.");
                    }
                }
                catch (Exception ex)
                {
                    var userMessage = $@"No se pudo acceder a la base de datos para realizar el respaldo: {dataBaseName}";
                    Logger.WriteInApplicactionLog(userMessage + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(ex));
                    result.HadErrors = true;
                    result.ErrorsList.Add(new ErrorItem(userMessage, JsonConvert.SerializeObject(ex)));
                    result.FilePathResult = String.Empty;
                    return result;
                }

                var currentBackupModel = RecoveryModel.Full;
                try
                {
                    currentBackupModel = db.DatabaseOptions.RecoveryModel;
                }
                catch (Exception ex)
                {
                    Logger.WriteExceptionInLog(ex, $"Error al intentar obtener el tipo de recuperación de la base de datos: {dataBaseName}");
                }
                db.DatabaseOptions.RecoveryModel = RecoveryModel.Full;
                // An exception from SqlBackup inside the task resurfaces at the await and reaches
                // the outer catch; the later steps run only after the task finishes.
                await Task.Run(()=>

                    {
                        bkpDBFull.SqlBackup(server);
                        
                });

                Logger.WriteInApplicactionLog("finalizó respaldo: " + dataBaseName);
                //Backup file the was just created
                backupfilePath = bkpDBFull.Devices[0].Name;
                bkpDBFull.Devices.Remove(bkpDBFull.Devices[0]);
                //toco hacer esto porque la variable db es diferente a la que invoca a la calse SqlBackup, 
                //por tanto si se hace db.alter, ese cambio no llega a la base de datos real
                db.DatabaseOptions.RecoveryModel = currentBackupModel;

                // Same rule as GetBackUp: a failed check deletes the file, but the path and
                // ProcessCompleted are still set.
                if (!VerifyBackup(backupfilePath, instance, user, password))
                {
                    System.IO.File.Delete(backupfilePath);
                    result.HadErrors = true;
                    result.ErrorsList.Add(new ErrorItem($"La verificación del respaldo de la base de datos {dataBaseName} resultó negativa, no se creo el respaldo.", ""));
                }

                result.FilePathResult = backupfilePath;
                result.ProcessCompleted = true;
            }
            catch (Exception ex)
            {
                var userMessage = $@"Error al crear respaldo de sql server de base de datos: {dataBaseName}";
                Logger.WriteInApplicactionLog(userMessage + Environment.NewLine + "Error: "  + JsonConvert.SerializeObject(ex));
                result.HadErrors = true;
                result.ErrorsList.Add(new ErrorItem(userMessage, JsonConvert.SerializeObject(ex)));
            }

            return result;
        }


        /// <summary>
        /// Decides from the server's edition text and version whether backups may be compressed.
        /// The checks run in this order: express or web gives false, and enterprise or developer
        /// needs major 10 or higher. Standard accepts major 11 and above, and 10.50 with build 4000
        /// or more. Azure gives true, and anything else false. A null edition becomes empty and so
        /// yields false. Example: Standard at 10.50 build 4000 gives true; the same at build 2500
        /// falls past the standard checks, fails the azure test and returns false.
        /// </summary>
        public static bool CanUseBackupCompression(Server server)
        {
            // Normalización
            string editionRaw = server.Edition ?? string.Empty;
            // Lowercasing makes the Contains tests case-insensitive, so "Standard Edition
            // (64-bit)" matches "standard".
            string edition = editionRaw.ToLowerInvariant();

            int major = server.VersionMajor;     // p.ej. 10, 11, 12, 13…
            int minor = server.VersionMinor;     // 0, 50 (2008 R2)…
            int build = server.Version.Build;

            // Versiones/Ediciones sin compresión de copia de seguridad
            if (edition.Contains("express") || edition.Contains("web"))
                return false;

            // Enterprise / Developer (idénticas características)
            if (edition.Contains("enterprise") || edition.Contains("developer"))
            {
                // SQL Server 2008 y superiores admiten compresión en Enterprise
                return major >= 10; // 2008
            }

            // Standard
            if (edition.Contains("standard"))
            {
                // Desde SQL Server 2016 SP1 (13.0.4001) toda Standard soporta compresión
                if (major >= 13)   // 2016, 2017, 2019, 2022…
                    return true;

                // Versiones anteriores: requiere SP o build mínimos
                if (major == 11)   // 2012
                    return true;   // cualquier SP
                if (major == 12)   // 2014
                    return true;   // cualquier SP
                if (major == 10 && minor == 50 && build >= 4000)   // 2008 R2 SP1
                    return true;
                // (Resto de ediciones Standard antiguas se asumen sin compresión)
            }

            // Azure SQL Database / Managed Instance: siempre admite
            if (edition.Contains("azure"))
                return true;

            // Cualquier otro caso: sin compresión
            return false;
        }

        /// <summary>
        /// Retries an exclusive open (FileShare.None) for as long as it throws IOException, so it
        /// returns only once the file can be opened, and then returns false. OpenOrCreate makes an
        /// empty file if none exists at path.
        /// </summary>
        private static bool IsFileInUse(string path)
        {
            bool fileInUse = false;
            do
            {
                try
                {
                    FileStream filestream = System.IO.File.Open(path,
                        FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                    filestream.Close();
                    fileInUse = false;
                }
                catch (IOException)
                {
                    fileInUse = true;
                }

            } while (fileInUse);
            return fileInUse;
        }

        /// <summary>
        /// Progress handler that logs the percentage; a failure while logging is swallowed.
        /// </summary>
        private static void CompletionStatusInPercent(object sender, PercentCompleteEventArgs args)
        {
            try
            {
                Logger.WriteInApplicactionLog(args.Percent.ToString());
            }
            catch { }
        }

        /// <summary>
        /// Attached to Complete in both backup methods; it only prints to the console and ignores
        /// any failure doing so.
        /// </summary>
        private static void Backup_Completed(object sender, ServerMessageEventArgs args)
        {
            try
            {
                Console.WriteLine("Respaldo Completado");
            }
            catch { }
        }

        private static void Restore_Completed(object sender, ServerMessageEventArgs args)
        {
        }
        
        /// <summary>
        /// Builds an SMO Server over SQL authentication (LoginSecure false). Timeouts of 0 mean no
        /// limit, so long backups and restores are not cut off by a timeout.
        /// </summary>
        public static Server connectToSQLServer(string instance, string user, string password)
        {
            var conn = new ServerConnection()
            {
                LoginSecure = false,
                Login = user,
                Password = password,
                ServerInstance = instance,
                ConnectTimeout = 0,
                StatementTimeout = 0
            };

            return new Server(conn);
        }

        /// <summary>
        /// Makes sure pathFolder exists on this machine. It then describes a disk backup device
        /// under the given server at pathFolder\newdevice.bak and calls Discover on it.
        /// </summary>
        private static BackupDevice CreateDevice(Server instanceServer, string pathFolder)
        {
            if (!System.IO.Directory.Exists(pathFolder))
            {
                System.IO.Directory.CreateDirectory(pathFolder);
            }
            var newBackupDevice = new BackupDevice { Parent = instanceServer };

            newBackupDevice.Name = "newDevice1";
            newBackupDevice.BackupDeviceType = BackupDeviceType.Disk;
            // The device name and file name are fixed, so every call describes the same newDevice1
            // at newdevice.bak in that folder.
            newBackupDevice.PhysicalLocation = pathFolder + "\\newdevice.bak";
            newBackupDevice.Discover();

            return newBackupDevice;
        }

        /// <summary>
        /// Returns true only when an ONLINE database with exactly that name exists on the instance.
        /// The name is passed as a parameter, and null becomes DBNull, which matches no row. With
        /// no row ExecuteScalar returns null, databaseId stays 0 and the result is false. Any
        /// connection or query error is logged and also gives false.
        /// </summary>
        public static bool CheckDatabaseExists(string instance, string user, string password, string databaseName)
        {
            bool result = false;
            try
            {
                SqlConnection myConn =
                        new SqlConnection(string.Format("server={0};uid={1};pwd={2}; database=master",
                            instance, user, password));
                var strSQL = "SELECT database_id FROM sys.databases WHERE Name  = @databaseName and state_desc = 'ONLINE'";
                using (myConn)
                {
                    using (SqlCommand command = new SqlCommand(strSQL, myConn))
                    {
                        command.Parameters.AddWithValue("@databaseName", (object)databaseName ?? DBNull.Value);
                        myConn.Open();
                        object objResult = command.ExecuteScalar();
                        int databaseId = 0;
                        if (objResult != null)
                        {
                            // TryParse leaves databaseId at 0 if the value cannot be parsed.
                            int.TryParse(objResult.ToString(), out databaseId);
                        }
                        myConn.Close();
                        result = databaseId > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteInApplicactionLog("Error al revisar si la base de datos existe.");
                Logger.WriteExceptionInLog(ex, "");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Runs queryString against databaseName with a SQL login and returns every row in a
        /// DataTable; errors go to the caller. DataTable.Load reads the reader to the end and
        /// closes it, and CloseConnection then closes the connection, so the later Close and the
        /// using block find it already closed.
        /// </summary>
        public static DataTable ReaderCommand(string queryString, string instance, string user, string password,
            string databaseName)
        {
            DataTable dataTable;

            var connectionStringBuilder = new SqlConnectionStringBuilder(
                "server=" + instance + ";"
                + "user id=" + user + ";"
                + "password= " + password + ";"
                + "initial catalog=" + databaseName);

            using (var connection = new SqlConnection(
                connectionStringBuilder.ConnectionString))
            {
                var command = new SqlCommand(queryString, connection);
                command.Connection.Open();

                var reader = command.ExecuteReader(
                    CommandBehavior.CloseConnection);

                dataTable = new DataTable();
                dataTable.Load(reader);

                connection.Close();
            }

            return dataTable;
        }

        /// <summary>
        /// Same as the other overload, but the connection settings come ready-made in builder.
        /// </summary>
        public static DataTable ReaderCommand(string queryString, SqlConnectionStringBuilder builder)
        {
            var dataTable = new DataTable();

            using (var connection = new SqlConnection(builder.ConnectionString))
            {
                var command = new SqlCommand(queryString, connection);
                command.Connection.Open();

                var reader = command.ExecuteReader(
                    CommandBehavior.CloseConnection);

                dataTable.Load(reader);
                connection.Close();
            }

            return dataTable;
        }

        /// <summary>
        /// Always queries master, since SERVERPROPERTY is server-wide, and returns the Version
        /// column of the first row as text.
        /// </summary>
        public static string GetSqlServerVersion(string instance, string user, string password, string databaseName)
        {
            var DataVersion = ReaderCommand("select SERVERPROPERTY ('ProductVersion') as Version", instance, user, password, "master");
            return DataVersion.Rows[0]["Version"].ToString();
        }
        /// <summary>
        /// Restores the database held in the backup at filePath onto serverName, under the name
        /// stored in the backup, with its data and log files moved to the server's default folders.
        /// Returns RestoreCompleted on success and RestoreVerificationFailed when the file does not
        /// verify and NoVerifyBackupFile is false. In every other case it logs and throws.
        /// </summary>
        public static BackupRestoreResult RestoreDatabase(string serverName, string backupfileName, string filePath, string user, string password, bool NoVerifyBackupFile, bool withReplace)
        {
            var ret = BackupRestoreResult.RestoreProcessFailed;
            ServerConnection connExe = new ServerConnection();

            // svr wraps connExe before the login settings are filled in; all of them are set
            // before the first call on svr.
            Server svr = new Server(connExe);
            Restore restoreDBJob = new Restore();
            BackupDeviceItem bdi = null;
            try
            {
                connExe.LoginSecure = false;
                connExe.Login = user;
                connExe.Password = password;
                connExe.ServerInstance = serverName;

                //Verify Integrity of Backupfile
                if (VerifyBackup(filePath, serverName, user, password) | NoVerifyBackupFile)
                {
                    //Get the physical device to do the restore
                    bdi = new BackupDeviceItem(filePath, DeviceType.File);
                    // The file is the only device, so the header and file-list reads below
                    // describe this backup.
                    restoreDBJob.Devices.Add(bdi);

                    //Get the original dataBaseName
                    var databaseName = restoreDBJob.ReadBackupHeader(svr).Rows[0]["DatabaseName"].ToString();

                    // Databases[name] is null when no database of that name exists yet, which
                    // skips both the recovery-model copy and the single-user step.
                    Database dbOld = svr.Databases[databaseName];

                    var oldRecoveryModel = RecoveryModel.Full;
                    if (dbOld != null)
                    {
                        oldRecoveryModel = dbOld.RecoveryModel;
                    }

                    // We need to do a relocate since server path may have changed.
                    RelocateFile relocateFileData = new RelocateFile();
                    restoreDBJob.ReadFileList(svr);
                    // Row 0 is taken as the data file and row 1 as the log file, with column 0 the
                    // logical name and column 1 the physical path; only these two entries are
                    // relocated.
                    string logicalFileData = restoreDBJob.ReadFileList(svr).Rows[0][0].ToString();
                    FileInfo physicalFileData = new
                        FileInfo(restoreDBJob.ReadFileList(svr).Rows[0][1].ToString());
                    relocateFileData.LogicalFileName = logicalFileData;
                    // Only the file name of the original path is kept and joined by plain
                    // concatenation after svr.DefaultFile: an original D:\Old\Ventas.mdf
                    // contributes Ventas.mdf.
                    relocateFileData.PhysicalFileName =
                        svr.DefaultFile + physicalFileData.Name;

                    RelocateFile relocateFileLog = new RelocateFile();
                    string logicalFileLog = restoreDBJob.ReadFileList(svr).Rows[1][0].ToString();
                    FileInfo physicalFileLog = new
                        FileInfo(restoreDBJob.ReadFileList(svr).Rows[1][1].ToString());
                    relocateFileLog.LogicalFileName = logicalFileLog;
                    relocateFileLog.PhysicalFileName =
                        svr.DefaultLog + physicalFileLog.Name;

                    restoreDBJob.RelocateFiles.Add(relocateFileData);
                    restoreDBJob.RelocateFiles.Add(relocateFileLog);

                    // NoRecovery false brings the database online as soon as the restore finishes.
                    restoreDBJob.NoRecovery = false;
                    restoreDBJob.Database = databaseName;

                    // Kills every connection to the existing database and sets it to single-user
                    // so the restore gets exclusive access. The Alter fails instead of rolling
                    // back if a transaction is open.
                    if (dbOld != null)
                    {
                        dbOld.Refresh();
                        svr.KillAllProcesses(dbOld.Name);
                        dbOld.DatabaseOptions.UserAccess = DatabaseUserAccess.Single;
                        dbOld.Alter(TerminationClause.FailOnOpenTransactions);
                    }
                    
                    // withReplace maps to the restore's replace option, which lets it overwrite an
                    // existing database that would otherwise be protected.
                    restoreDBJob.ReplaceDatabase = withReplace;
                    try
                    {
                        restoreDBJob.SqlRestore(svr);
                    }
                    catch
                    {
                        // A failed restore gives the old database back to every user.
                        if (dbOld != null)
                        {
                            dbOld.DatabaseOptions.UserAccess = DatabaseUserAccess.Multiple;
                            dbOld.Alter();
                        }
                        throw;
                    }
                    // The device is removed here only on success; the SMO and IO catch blocks
                    // remove it on failure.
                    restoreDBJob.Devices.Remove(bdi);

                    Database restoredDatabase = svr.Databases[databaseName];
                    // The recovery model of a database that existed before is carried over to the
                    // restored one; when none existed, Full is used.
                    restoredDatabase.RecoveryModel = oldRecoveryModel;
                    ret = BackupRestoreResult.RestoreCompleted;
                }
                else
                {
                    // Reached only when VerifyBackup returned false and NoVerifyBackupFile is
                    // false. The single | evaluates both sides, so VerifyBackup runs even when the
                    // flag is true.
                    ret = BackupRestoreResult.RestoreVerificationFailed;
                }
                connExe.Disconnect();

            }
            catch (SmoException smoEx)
            {
                // SMO and IO errors are logged, the connection is closed, and a new exception of
                // the same type is thrown with the same message and inner exception. Other
                // exceptions are logged and rethrown without disconnecting.
                Logger.WriteExceptionInLog(smoEx, "");
                restoreDBJob.NoRecovery = true;
                restoreDBJob.Devices.Remove(bdi);
                connExe.Disconnect();
                throw new SmoException(smoEx.Message, smoEx.InnerException);
            }
            catch (IOException ex)
            {
                Logger.WriteExceptionInLog(ex, "");
                restoreDBJob.NoRecovery = true;
                restoreDBJob.Devices.Remove(bdi);
                connExe.Disconnect();
                throw new IOException(ex.Message, ex.InnerException) ;
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, "");
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// Has the server check that the backup at databasePath is complete and readable
        /// (SqlVerify) and returns its answer. Any exception is logged and yields false. The
        /// finally block disconnects in every case, including after the disconnect inside the try.
        /// </summary>
        public static bool VerifyBackup(string databasePath, string serverName, string user, string password)
        {
            bool result = false;
            ServerConnection connExe = new ServerConnection();

            connExe.LoginSecure = false;
            connExe.Login = user;
            connExe.Password = password;
            connExe.ServerInstance = serverName;

            Server svr = new Server(connExe);
            Restore restoreDBJOB = new Restore();
            try
            {
                restoreDBJOB.Devices.AddDevice(databasePath, DeviceType.File);
                result = restoreDBJOB.SqlVerify(svr);
                restoreDBJOB.Devices.Remove(restoreDBJOB.Devices[0]);
                connExe.Disconnect();
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, $"Error durante la verificación del respaldo de base de datos:  {databasePath}");
            }
            finally
            {
                connExe.Disconnect();
            }

            return result;
        }

        /// <summary>
        /// Reads the header of the first backup set in the file and returns its DatabaseName; on
        /// error it closes the connection and lets the exception reach the caller.
        /// </summary>
        public static string GetDatabaseNameFromBackupFile(string backupFilePath, string serverName, string user, string password)
        {
            string dataBaseName = "";

            ServerConnection connExe = new ServerConnection();

            connExe.LoginSecure = false;
            connExe.Login = user;
            connExe.Password = password;
            connExe.ServerInstance = serverName;

            Server svr = new Server(connExe);
            Restore restoreDBJOB = new Restore();
            try
            {
                restoreDBJOB.Devices.AddDevice(backupFilePath, DeviceType.File);
                dataBaseName = restoreDBJOB.ReadBackupHeader(svr).Rows[0]["DatabaseName"].ToString();
                restoreDBJOB.Devices.Remove(restoreDBJOB.Devices[0]);
                connExe.Disconnect();
            }
            catch (Exception ex)
            {
                connExe.Disconnect();
                throw ex;
            }
            return dataBaseName;
        }

    }
}
