/*
 * Backs up a Comercial Pro company by checking that its SQL Server database exists, writing a SQL
 * backup into a temporary folder, and optionally zipping the company data folder. Most failures
 * are recorded in the returned CompanyBackupResult instead of being thrown, so callers should
 * inspect HadErrors and ErrorsList. ListDatabases reports company databases by matching .mdf files
 * on disk against online SQL Server databases. Both paths locate the data folder through
 * GetDirectorioDatos, which returns an empty string when the registry key or value is absent.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alphaleonis.Win32.Filesystem;
using ZalviRix.Core.Entities;
using AlleTia.Commons;
using AlleTia.Schemas.Result;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace AlleTia.Contpaq
{
    public class ComercialPro
    {

        /// <summary>
        /// Runs the existence check, the SQL backup and the optional folder zip in that order,
        /// merging each step's errors into one result.
        /// </summary>
        public static async Task<CompanyBackupResult> CreateBackupAsync(string databaseName, string instanceName, string user, string password, string temporalCompanyFolder, bool copyCompacCompanyFolder, CancellationToken cancellationToken)
        {
            CompanyBackupResult companyBackupResult = new CompanyBackupResult();
            try
            {
                if (!SqlServerFunctions.CheckDatabaseExists(instanceName, user, password, databaseName))
                {
                    Logger.WriteInApplicactionLog("Error: " + $"La base de datos {databaseName} no existe");
                    companyBackupResult.HadErrors = true;
                    companyBackupResult.ErrorsList.Add(new ErrorItem("Crear respaldo de empresa de Comercial Pro", "Error: " + $"La base de datos {databaseName} no existe", Enums.ErrorType.ApplicationError));
                    return companyBackupResult;
                }
            }
            catch (Exception ex)
            {
                // When the existence check itself throws, the error is recorded but the method
                // does not return, so the backup is still attempted.
                string text = $"Se encontró un error en el proceso de revisión de existencia de base de datos {databaseName} de Comercial Pro.";
                Logger.WriteExceptionInLog(ex, text);
                companyBackupResult.HadErrors = true;
                companyBackupResult.ErrorsList.Add(new ErrorItem("Crear respaldo de empresa de Comercial Pro", text, Enums.ErrorType.ApplicationError));
            }

            // This folder creation sits outside any try block, so a failure here propagates to the
            // caller instead of being added to ErrorsList.
            if (!Directory.Exists(temporalCompanyFolder))
            {
                Directory.CreateDirectory(temporalCompanyFolder);
            }
            try
            {
                var sqlServerBackupResult = await SqlServerFunctions.GetBackUpAsync(instanceName, databaseName, user, password, temporalCompanyFolder, databaseName, "", "", "");
                // The |= keeps HadErrors true if an earlier step already set it.
                companyBackupResult.HadErrors |= sqlServerBackupResult.HadErrors;
                companyBackupResult.ErrorsList.AddRange(sqlServerBackupResult.ErrorsList);
            }
            catch (Exception ex)
            {
                string text = $"Se encontró un error en el proceso de creación del respaldo de base de datos {databaseName} de Comercial Pro.";
                Logger.WriteExceptionInLog(ex, text);
                companyBackupResult.HadErrors = true;
                companyBackupResult.ErrorsList.Add(new ErrorItem("Crear respaldo de empresa de Comercial Pro", text, Enums.ErrorType.ApplicationError));
            }
            // If the registry lookup returns an empty path, Directory.Exists fails inside
            // CreateFolderCompanyBackup and no zip is made. For a data folder named Empresas, the
            // archive becomes Empresas.zip under the "Complementos de respaldo" subfolder.
            if (!String.IsNullOrEmpty(temporalCompanyFolder) & copyCompacCompanyFolder)
            {
                try
                {
                    CreateFolderCompanyBackup(GetDirectorioDatos(), temporalCompanyFolder + @"\Complementos de respaldo", cancellationToken);
                }
                catch (Exception ex)
                {
                    companyBackupResult.HadErrors = true;
                    // This branch stores the serialized exception as the error detail and writes
                    // nothing to the log, unlike the other steps.
                    companyBackupResult.ErrorsList.Add(new ErrorItem("Error al crear el respaldo de carpeta de la empresa " + databaseName + " de Comercial Pro.", JsonConvert.SerializeObject(ex), Enums.ErrorType.ApplicationError));
                }
            }
            // ProcessCompleted is set even when errors were recorded, so it only means the method
            // reached its end.
            companyBackupResult.ProcessCompleted = true;

            return companyBackupResult;
        }

        /// <summary>
        /// Does nothing when the source folder is missing. The returned string is always empty.
        /// </summary>
        static string CreateFolderCompanyBackup(String CompanyFolderPath, String destinationFolder, CancellationToken cancellationToken)
        {
            String returnMessage = String.Empty;

            try
            {
                if (Directory.Exists(CompanyFolderPath))
                {
                    Directory.CreateDirectory(destinationFolder);
                    Zip zipObj = new Zip();
                    // The list of database-related extensions is handed to ZipFolder together with
                    // the cancellation token.
                    zipObj.ZipFolder(CompanyFolderPath, destinationFolder + "\\" + new DirectoryInfo(CompanyFolderPath).Name + ".zip", cancellationToken, new List<string>() { "bak", ".mdf", "ldf", "dmb", ".ldb" });
                }

            }
            catch
            {
                throw;
            }
            return returnMessage;
        }

        private static string GetDirectorioDatos()
        {
            String returnMessage = String.Empty;
            try
            {

                RegistryKey subKey;
                // Reads the 32-bit registry view under HKLM through the WOW6432Node path.
                subKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Computación en Acción, SA CV\CONTPAQ I Comercial SP");
                if (subKey != null)
                {
                    // A missing value leaves the result empty, which callers treat as no data
                    // folder.
                    if (subKey.GetValue("DirectorioDatos") != null)
                    {
                        returnMessage = subKey.GetValue("DirectorioDatos").ToString();
                    }
                    subKey.Dispose();
                }
            }
            catch (Exception)
            {
                throw;
            }
            return returnMessage;
        }
        /// <summary>
        /// Returns an empty list when the data path is empty or missing, and each candidate file
        /// costs one SQL query.
        /// </summary>
        public static List<string> ListDatabases(string instace, string user, string password)
        {
            String comercialProDataPath = GetDirectorioDatos();
            List<String> databases = new List<string>();
            if (!String.IsNullOrEmpty(comercialProDataPath))
            {
                if (Directory.Exists(comercialProDataPath))
                {
                    try
                    {
                        // Searches only the top level of the BD subfolder. A file named
                        // Empresa1.mdf yields the candidate name Empresa1.
                        foreach (var file in Directory.EnumerateFiles(Path.Combine(comercialProDataPath, "BD"), "*.mdf", System.IO.SearchOption.TopDirectoryOnly))
                        {
                            FileInfo fileInfo = new FileInfo(file);
                            if (VerifyDataBase(fileInfo.Name.Replace(fileInfo.Extension, ""), instace, user, password))
                            {
                                databases.Add(fileInfo.Name.Replace(fileInfo.Extension, ""));
                            }
                        }

                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
            return databases;
        }

        static bool VerifyDataBase(string databaseName, string instace, string user, string password)
        {
            bool answer = false;
            try
            {
                // Doubles any single quotes before embedding the name in the query text, so
                // O'Brien becomes O''Brien. A row is returned only for an online database with
                // that exact name.
                answer = SqlServerFunctions.ReaderCommand("SELECT name FROM sys.databases WHERE state_desc = 'ONLINE' and name = '" + (databaseName ?? "").Replace("'", "''") + "'", instace, user, password, databaseName).Rows.Count > 0;

            }
            catch (Exception)
            {
                throw;
            }
            return answer;
        }
    }
}
