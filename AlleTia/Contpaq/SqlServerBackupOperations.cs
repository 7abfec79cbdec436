/*
 * Backs up the four ADD databases tied to a company guid, writes a JSON control document
 * describing them, and folds all those files into one zip in the temporary folder.
 * CreateADDBackupFromSQLServer runs the steps in order: the database backups, then the control
 * document from CreateControlDocumentJsonFile, then zipping with each source file deleted. Backup
 * and zip failures are collected in the returned result, while a control-document failure is
 * thrown to the caller.
 */
using ZalviRix.Core.Entities;
using AlleTia.Commons;
using AlleTia.Enums;
using AlleTia.Schemas;
using AlleTia.Schemas.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;

namespace AlleTia.Contpaq
{
    class SqlServerBackupOperations
    {
        public static async Task<SqlServerBackupResult> CreateADDBackupFromSQLServer(Guid guidADD, DateTime fechaHoraRespaldo, string instanceName, string databaseName, string sqlServerUser, string sqlServerPassword, string temporalFolderToSaveBackup, string companyName, string rfc)
        {
            List<string> addBackups = new List<string>();
            SqlServerBackupResult companyBackupResultInternal = new SqlServerBackupResult();

            //Nombre de las copias de seguridad generadas para el ADD
            List<string> addDatabases = new List<string>() { $"other_{guidADD}_metadata", $"other_{guidADD}_content", $"document_{guidADD}_metadata", $"document_{guidADD}_content" };

            //se recorre cada base de datos del ADD para realizar el backup
            foreach (string addDatabase in addDatabases)
            {
                // Backups run one after another. Each path is kept even when that backup failed,
                // because the zip loop later skips files that don't exist. Errors are copied
                // without setting HadErrors here; CreateBackupAsync raises the flag for each
                // copied error.
                var addBackupResult = await SqlServerFunctions.GetBackUpAsync(instanceName, addDatabase, sqlServerUser, sqlServerPassword, temporalFolderToSaveBackup, "", "", "", "");
                addBackups.Add(addBackupResult.FilePathResult);
                addBackupResult.ErrorsList.ForEach(c => companyBackupResultInternal.ErrorsList.Add(c));
            }

            //Se genera el archivo control document del ADD
            try
            {
                // An exception here is wrapped and thrown before zipping, which leaves the ADD
                // backup files in the folder.
                var filePathControlDocument = CreateControlDocumentJsonFile(guidADD, fechaHoraRespaldo, instanceName, databaseName, sqlServerUser, sqlServerPassword, temporalFolderToSaveBackup, rfc);
                addBackups.Add(filePathControlDocument);
            }
            catch (Exception e)
            {
                throw new Exception("Se identificó un error al intentar crear el documento de control para el respaldo del ADD", e);
            }

            #region ZipFiles
            // Built from the company name and the same timestamp format as the main backup name,
            // giving <folder>\Acme-yyyyMMdd-HHmm.zip for a company named Acme.
            string zipFilePath = temporalFolderToSaveBackup + "\\" + companyName + fechaHoraRespaldo.ToString("-yyyyMMdd-HHmm") + ".zip";
            try
            {
                foreach (var addBackup in addBackups)
                {
                    if (File.Exists(addBackup))
                    {
                        // ZipUpdate adds each file to the same archive, and the source is deleted
                        // right after. An exception stops the loop, so later files stay unzipped
                        // and on disk.
                        Zip.ZipUpdate(zipFilePath, addBackup, "");
                        File.Delete(addBackup);
                    }
                }
            }
            catch (Exception e)
            {
                string message = "No fue posible eliminar el respaldo de los archivos ADD despues de comprimir. (Empresa:" + companyName + ")";
                Logger.WriteInApplicactionLog(message
                    + Environment.NewLine
                    + "Error: "
                    + Newtonsoft.Json.JsonConvert.SerializeObject(e));
                companyBackupResultInternal.HadErrors = true;
                companyBackupResultInternal.ErrorsList.Add(new ErrorItem(message, JsonConvert.SerializeObject(e), ErrorType.Uncontrolled));
            }
            #endregion

            return companyBackupResultInternal;
        }


        private static string CreateControlDocumentJsonFile(Guid guidADD, DateTime fechaHoraRespaldo, string instanceName, string databaseName, string sqlServerUser, string sqlServerPassword, string temporalFolderToSaveBackup, string rfc)
        {
            try
            {
                // DatabaseDirectory in DB_Directory is looked up by the ADD guid. Rows[0] throws
                // when no row matches, and that exception ends the ADD backup through the wrapper
                // above.
                var tableDatabaseDirectory = SqlServerFunctions.ReaderCommand($"select * from DatabaseDirectory where GuidCompany = '{guidADD.ToString()}'", instanceName, sqlServerUser, sqlServerPassword, "DB_Directory");
                // Version, NombreEmpresa, Accesibility and Alias are copied from that row.
                // Syncronized is ten seconds before the current time, and a null TimeStamp becomes
                // "". ProductVersion is the SQL Server version read through the company database,
                // and CompanyPath stays empty.
                JsonBackupFile controlDocument = new JsonBackupFile()
                {
                    DateBackUp = fechaHoraRespaldo.ToString("yyyy-MM-dd HH:mm:ss"),
                    GuidCompany = guidADD.ToString(),
                    Version = tableDatabaseDirectory.Rows[0].Field<string>("Version"),
                    NombreEmpresa = tableDatabaseDirectory.Rows[0].Field<string>("NombreEmpresa"),
                    Syncronized = DateTime.Now.AddSeconds(-10).ToString("yyyy-MM-dd HH:mm:ss"),
                    Accesibility = tableDatabaseDirectory.Rows[0].Field<string>("Accesibility"),
                    TimeStamp = tableDatabaseDirectory.Rows[0].Field<DateTime?>("TimeStamp").HasValue ? tableDatabaseDirectory.Rows[0].Field<DateTime?>("TimeStamp").Value.ToString("yyyy-MM-dd HH:mm:ss") : "",
                    Alias = tableDatabaseDirectory.Rows[0].Field<string>("Alias"),
                    RFC = rfc,
                    CompanyPath = "",
                    StorageType = "SQL",
                    ProductVersion = SqlServerFunctions.GetSqlServerVersion(instanceName, sqlServerUser, sqlServerPassword, databaseName),
                };

                #region ownersFromCompany
                var ownersFromCompany = SqlServerFunctions.ReaderCommand($"select * from Owners where GuidCompany = '{guidADD.ToString()}'", instanceName, sqlServerUser, sqlServerPassword, "DB_Directory");
                var ownerslist = new List<DatabaseOwner>();
                for (int i = 0; i < ownersFromCompany.Rows.Count; i++)
                {
                    var owner = new DatabaseOwner();

                    // Field<Guid> and Field<byte> throw on a NULL column. Read and Write are saved
                    // as their numbers in text, so a byte 1 becomes "1".
                    owner.guidOwner = ownersFromCompany.Rows[i].Field<Guid>("GuidOwner");
                    owner.applicationType = ownersFromCompany.Rows[i].Field<string>("ApplicationType");
                    owner.memberType = ownersFromCompany.Rows[i].Field<string>("MemberType");
                    owner.read = ownersFromCompany.Rows[i].Field<byte>("Read").ToString();
                    owner.write = ownersFromCompany.Rows[i].Field<byte>("Write").ToString();

                    ownerslist.Add(owner);
                }
                controlDocument.Owners = ownerslist;
                #endregion

                #region Backup Options
                // One option per ADD database, named from the DatabaseDirectory columns plus .bak.
                // The count and size are fixed values, and a null schema version becomes an empty
                // string.
                List<BackupOption> backupOptions = new List<BackupOption>();
                backupOptions.Add(new BackupOption()
                {
                    backup = tableDatabaseDirectory.Rows[0].Field<string>("DB_DocumentsMetadata") + ".bak",
                    storageType = "document",
                    dataType = "metadata",
                    backupType = "database",
                    TotalReg = 0,
                    TotalDisk = "0.004gb",
                    VersionSchema = tableDatabaseDirectory.Rows[0].Field<decimal?>("Ver_DocumentsMetadata").ToString()
                });
                backupOptions.Add(new BackupOption()
                {
                    backup = tableDatabaseDirectory.Rows[0].Field<string>("DB_DocumentsContent") + ".bak",
                    storageType = "document",
                    dataType = "content",
                    backupType = "database",
                    TotalReg = 0,
                    TotalDisk = "0.004gb",
                    VersionSchema = tableDatabaseDirectory.Rows[0].Field<decimal?>("Ver_DocumentsContent").ToString()
                });
                backupOptions.Add(new BackupOption()
                {
                    backup = tableDatabaseDirectory.Rows[0].Field<string>("DB_OthersMetadata") + ".bak",
                    storageType = "other",
                    dataType = "metadata",
                    backupType = "database",
                    TotalReg = 0,
                    TotalDisk = "0.004gb",
                    VersionSchema = tableDatabaseDirectory.Rows[0].Field<decimal?>("Ver_OthersMetadata").ToString()
                });
                backupOptions.Add(new BackupOption()
                {
                    backup = tableDatabaseDirectory.Rows[0].Field<string>("DB_OthersContent") + ".bak",
                    storageType = "other",
                    dataType = "content",
                    backupType = "database",
                    TotalReg = 0,
                    TotalDisk = "0.004gb",
                    VersionSchema = tableDatabaseDirectory.Rows[0].Field<decimal?>("Ver_OthersContent").ToString()
                });
                controlDocument.BackupOptions = backupOptions;
                #endregion

                var stJson = JsonConvert.SerializeObject(controlDocument); ;
                // File.WriteAllText overwrites any controlDocument.json left from an earlier run.
                // The caller deletes this file after zipping it.
                File.WriteAllText(temporalFolderToSaveBackup + "\\controlDocument.json", stJson);
            }
            catch (Exception)
            {
                throw;
            }
            // Returns the same path written above, so the zip loop in the caller finds the file.
            return temporalFolderToSaveBackup + "\\controlDocument.json";
        }
    }
}
