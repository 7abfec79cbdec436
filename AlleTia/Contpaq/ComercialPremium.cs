/*
 * Finds a company by name in the CompacWAdmin Empresas table on a SQL Server instance, loads its
 * details from its own database, and backs it up into a temporary folder. The constructor resolves
 * the database name and data folder first, then reads the admParametros row and the ADD guid, and
 * CreateBackupAsync relies on that state. A backup runs the main database backup first, then the
 * ADD databases through SqlServerBackupOperations when a guid is set, and last an optional zip of
 * the data folder. Failures are gathered into one CompanyBackupResult instead of being thrown, and
 * GetNextCompanyWithSameName reloads the same state for a repeated company name.
 */
using Alphaleonis.Win32.Filesystem;
using ZalviRix.Core.Entities;
using AlleTia.Commons;
using AlleTia.Enums;
using AlleTia.Schemas.Result;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace AlleTia.Contpaq
{
    public class ComercialPremium : CompanyBase
    {
        #region Attributes and properties

        /// <summary>
        /// The company's data folder (its cRutaDatos), set with the database name.
        /// </summary>
        private string CompanyFolderPath;
        public string GuidCompany { get; set; }
        public string ProductVersion { get; set; }
        public string CompanyName { get; set; }
        public string RFC { get; set; }
        public string NominasVersion { get; set; }

        #region PrivateInteral
        private string InstanceName { get; set; }
        private string DataBaseName { get; set; }

        private string SqlServerUser { get; set; }
        private string SqlServerPassword { get; set; }
        /// <summary>
        /// Destination of the database backups, the ADD zip, controlDocument.json and the
        /// data-folder zip.
        /// </summary>
        private string TemporalFolder { get; set; }
        /// <summary>
        /// Read from CGuidDSL in admParametros. It is "" when the company has none and null when
        /// the lookup failed, and it names the four ADD databases.
        /// </summary>
        private string GuidAdd { get; set; }

        #endregion
        #endregion


        #region constructors and destructors

        public ComercialPremium(string instanceName, string companyName, string userInstance, string passwordInstance, string temporalFolder)
        {
            // Connection values are stored first so that later backups and
            // GetNextCompanyWithSameName can reuse them through these properties.
            this.InstanceName = instanceName;
            this.SqlServerUser = userInstance;
            this.SqlServerPassword = passwordInstance;
            this.TemporalFolder = temporalFolder;

            try
            {
                // Also sets CompanyFolderPath as a side effect. Failures are logged with instance,
                // company and user, but not the password, and rethrown, so no half-built object is
                // returned.
                this.DataBaseName = GetCompanyDbName(instanceName, companyName, userInstance, passwordInstance);
            }
            catch (Exception e)
            {
                Logger.WriteInApplicactionLog(@"Error al inicializar el objeto nóminas, GetCompanyDbName-parametros: " + instanceName + "," + companyName + "," + userInstance + ".");
                Logger.WriteExceptionInLog(e);
                throw;
            }
            // An empty name means no Empresas row matched companyName.
            if (string.IsNullOrEmpty(DataBaseName))
            {
                throw new Exception("No fue posible recuperar el nombre de la base de datos de la empresa \"" + companyName + "\" de Comercial Premium");
            }

            try
            {
                // Needs DataBaseName from the step above. It replaces CompanyName with the value
                // stored in admParametros and sets GuidCompany, NominasVersion, RFC and GuidAdd.
                GetCompanyInfo(instanceName, DataBaseName, userInstance, passwordInstance);
            }
            catch (Exception e)
            {
                Logger.WriteInApplicactionLog(@"Error al inicializar el objeto Comercial Premium , GetCompanyInfo-parametros: " + instanceName + "," + DataBaseName + "," + userInstance + ".");
                Logger.WriteExceptionInLog(e);
                throw;
            }
        }

        #endregion


        #region public methods

        /// <summary>
        /// creates a full backup of the company
        /// </summary>
        /// <param name="copyCompacCompanyFolder"></param>
        /// <returns></returns>
        public async Task<CompanyBackupResult> CreateBackupAsync(bool copyCompacCompanyFolder)
        {
            CompanyBackupResult companyBackupResult = new CompanyBackupResult();
            List<SqlServerBackupResult> sqlServerBackupResultsList = new List<SqlServerBackupResult>();

            // Taken once so that the main backup name, the ADD zip name and the control document
            // all carry the same moment. For example, a company named Acme backed up at 09:30 gets
            // Acme-, then its yyyyMMdd date, then -0930.
            var fechaHoraRespaldo = DateTime.Now;
            string backupName = "";
            try
            {
                backupName = this.CompanyName + "-" + fechaHoraRespaldo.ToString("yyyyMMdd-HHmm");
                //company backup
                try
                {
                    // A failed main database backup is added to the result, and the ADD step still
                    // runs.
                    var sqlServerBackupResult = await SqlServerFunctions.GetBackUpAsync(this.InstanceName, this.DataBaseName, this.SqlServerUser, this.SqlServerPassword, this.TemporalFolder, backupName, "", "", "").ConfigureAwait(false);
                    sqlServerBackupResultsList.Add(sqlServerBackupResult);
                    // |= means a result without errors never clears a flag that is already set.
                    companyBackupResult.HadErrors |= sqlServerBackupResult.HadErrors;
                    companyBackupResult.ErrorsList.AddRange(sqlServerBackupResult.ErrorsList);
                }
                catch (Exception e)
                {
                    Logger.WriteInApplicactionLog("Error al intentar generar el respaldo de la base de datos de Comercial Premium " + this.DataBaseName + ", parametros: " + this.InstanceName + this.SqlServerUser + this.TemporalFolder + backupName + ".");
                    Logger.WriteExceptionInLog(e);
                    companyBackupResult.HadErrors = true;
                    companyBackupResult.ErrorsList.Add(new ErrorItem("Error al intentar generar el respaldo de la base de datos de Comercial Premium " + this.DataBaseName + ".", JsonConvert.SerializeObject(e), ErrorType.Uncontrolled));
                }

                // An empty guid means no ADD is linked, and the step is skipped; a failed lookup
                // (null) finds no ADD databases and is reported.
                if (this.GuidAdd != "")
                {
                    bool exist = VerifyIfAddExist(GuidAdd, InstanceName, DataBaseName, SqlServerUser, SqlServerPassword);

                    if (!exist)
                    {
                        companyBackupResult.HadErrors = true;
                        companyBackupResult.ErrorsList.Add(new ErrorItem("No se encontraron las bases de datos del ADD para de la empresa " + this.CompanyName + "de Comercial Premium.", "", ErrorType.Uncontrolled));

                    }
                    else
                    {
                        // new Guid throws FormatException when GuidAdd is not a guid string, and
                        // CreateADDBackupFromSQLServer throws when its control document fails.
                        // Both fall to the outer catch, which leaves ProcessCompleted false.
                        var result = await SqlServerBackupOperations.CreateADDBackupFromSQLServer(new Guid(this.GuidAdd), fechaHoraRespaldo, this.InstanceName, this.DataBaseName, this.SqlServerUser, this.SqlServerPassword, this.TemporalFolder, this.CompanyName, this.RFC);
                        foreach (var error in result.ErrorsList)
                        {
                            // The ADD result's own HadErrors is not read. The flag is raised for
                            // each copied error, so an ADD run with an empty error list leaves it
                            // unchanged.
                            companyBackupResult.HadErrors = true;
                            companyBackupResult.ErrorsList.Add(error);
                        }
                    }
                }

                // & evaluates both booleans. The folder zip runs only when the constructor found a
                // cRutaDatos path and the caller asked for the copy.
                if (!string.IsNullOrEmpty(CompanyFolderPath) & copyCompacCompanyFolder)
                {
                    try
                    {
                        // Writes TemporalFolder\Complementos de respaldo\<data folder name>.zip.
                        // Its exceptions are recorded here instead of ending the backup.
                        CreateFolderCompanyBackup(TemporalFolder + @"\Complementos de respaldo");
                    }
                    catch (Exception e)
                    {
                        companyBackupResult.HadErrors = true;
                        companyBackupResult.ErrorsList.Add(new ErrorItem("Error al crear el respaldo de carpeta de la empresa " + this.CompanyName + " de Comercial Premium.", JsonConvert.SerializeObject(e), ErrorType.Uncontrolled));
                    }
                }

                // Reached whenever nothing escaped to the outer catch, even if steps recorded
                // errors, so ProcessCompleted and HadErrors can both be true.
                companyBackupResult.ProcessCompleted = true;
            }
            catch (Exception e)
            {
                // Any exception that escapes the step handlers is logged with its serialized form
                // and recorded, and ProcessCompleted stays false.
                string errorMessage = "Se detectó un impedimento para la creación del respaldo de la empresa " + this.CompanyName + " de Comercial Premium.";
                Commons.Logger.WriteInApplicactionLog(errorMessage
                    + Environment.NewLine
                    + "Error: "
                    + Newtonsoft.Json.JsonConvert.SerializeObject(e));

                companyBackupResult.HadErrors = true;
                companyBackupResult.ErrorsList.Add(new ErrorItem(errorMessage, JsonConvert.SerializeObject(e), ErrorType.Uncontrolled));
            }

            // Failures reach the caller through the result, not as exceptions.
            return companyBackupResult;
        }

        /// <summary>
        /// Several companies can share a name: moves this backup to the database of the one at
        /// the given occurrence (1 is the first, the one the constructor takes).
        /// </summary>
        public Task GetNextCompanyWithSameName(int occurrence)
        {
            // Occurrence 1 maps to row 0, which is the constructor's default position. The
            // Empresas query has no ORDER BY, so which company each position picks follows the
            // server's row order. An occurrence past the last row sets DataBaseName to "" while
            // CompanyFolderPath keeps its earlier value.
            DataBaseName = GetCompanyDbName(InstanceName, CompanyName, SqlServerUser, SqlServerPassword, occurrence - 1);
            GetCompanyInfo(InstanceName, DataBaseName, SqlServerUser, SqlServerPassword);
            // The work runs synchronously, before the completed task is returned.
            return Task.CompletedTask;
        }
        #endregion


        #region private methods
        private string GetCompanyDbName(string instanceName, string companyName, string userInstance, string passwordInstance, int position = 0)
        {
            string nombreBaseDatos = "";
            try
            {
                // Quotes in the name are doubled so that a name containing an apostrophe stays a
                // valid SQL literal. A null name becomes an empty literal.
                var tableResult = SqlServerFunctions.ReaderCommand($"select * from Empresas Where CNombreEmpresa = '{companyName?.Replace("'", "''")}'", instanceName, userInstance, passwordInstance, "CompacWAdmin");

                if (tableResult.Rows.Count > position)
                {
                    // cRutaDatos holds the full data folder path. It is kept in CompanyFolderPath
                    // for the folder zip before being cut down.
                    nombreBaseDatos = tableResult.Rows[position]["cRutaDatos"].ToString();
                    CompanyFolderPath = nombreBaseDatos;
                    // Keeps the text after the last backslash: a cRutaDatos ending in
                    // \Empresas\adEMP01 gives adEMP01, which is used as the database name. A path
                    // with no backslash makes LastIndexOf return -1 and Substring throw, and the
                    // constructor logs and rethrows that.
                    nombreBaseDatos = nombreBaseDatos.Substring(nombreBaseDatos.LastIndexOf("\\"), nombreBaseDatos.Length - nombreBaseDatos.LastIndexOf("\\")).Replace("\\", "");
                }
                // When position is past the last row, "" is returned and CompanyFolderPath is left
                // untouched.
                return nombreBaseDatos;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private string GetAddGuid(string instanceName, string databaseName, string companyName, string userInstance, string passwordInstance)
        {
            string guidAdd = "";
            try
            {


                // Errors here are logged and give a null guid, which the backup reports.
                var tableResult = SqlServerFunctions.ReaderCommand($"select * from admParametros where CNOMBREEMPRESA = '{companyName?.Replace("'", "''")}'", instanceName, userInstance, passwordInstance, databaseName);

                // Only the first matching row is read. No row gives "", which CreateBackupAsync
                // treats as no ADD.
                if (tableResult.Rows.Count > 0)
                {
                    guidAdd = tableResult.Rows[0]["CGuidDSL"].ToString();
                }
                return guidAdd;
            }
            catch (Exception e)
            {
                Logger.WriteInApplicactionLog("Error al intentar generar el GuidDSL de nóminas " + databaseName + ".");
                Logger.WriteExceptionInLog(e);
                guidAdd = null;
            }
            return guidAdd;
        }
        private void GetCompanyInfo(string instanceName, string databaseName, string userInstance, string passwordInstance)
        {
            try
            {

                var tableResult = SqlServerFunctions.ReaderCommand($"select * from admParametros", instanceName, userInstance, passwordInstance, databaseName);

                // Rows[0] throws when admParametros is empty. That is logged below and rethrown to
                // the caller.
                this.CompanyName = tableResult.Rows[0]["CNOMBREEMPRESA"].ToString();
                this.GuidCompany = tableResult.Rows[0]["CGuidEmpresa"].ToString();
                this.NominasVersion = GetApplicatonCurrentVersion();
                this.RFC = tableResult.Rows[0]["CRFCEMPRESA"].ToString();
                // Must run after CompanyName is set, because the ADD lookup filters admParametros
                // by that name.
                this.GuidAdd = GetAddGuid(instanceName, databaseName, CompanyName, userInstance, passwordInstance);
            }
            catch (Exception e)
            {
                Logger.WriteInApplicactionLog("Error al intentar generar el respaldo de la base de datos de nóminas " + databaseName + ".");
                Logger.WriteExceptionInLog(e);
                throw;
            }
        }

        private string GetApplicatonCurrentVersion()
        {
            string result = "";
            // WOW6432Node holds the HKLM\SOFTWARE entries of 32-bit programs on 64-bit Windows. A
            // missing key or a missing VERSION value leaves "".
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Computación en Acción, SA CV\CONTPAQ I COMERCIAL"))
            {
                if (registryKey != null)
                {
                    object value = registryKey.GetValue("VERSION");
                    if (value != null)
                    {
                        result = value.ToString();
                    }
                }
            }

            return result;
        }

        #endregion

        #region public static methods

        public static List<string> GetCompaniesList(string instance, string user, string password)
        {
            // The '(Predeterminada)' entry is left out and names are sorted. Names can repeat,
            // which GetNextCompanyWithSameName handles. Field<string> gives null for a NULL name.
            return SqlServerFunctions.ReaderCommand($"Select CNombreEmpresa from [CompacWAdmin].[dbo].[Empresas] where CNombreEmpresa <> '(Predeterminada)' order by cNombreEmpresa", instance, user, password, "CompacWAdmin")
                  .AsEnumerable().Select(dataRow => dataRow.Field<string>("cNombreEmpresa")).ToList();
        }

        public string CreateFolderCompanyBackup(string destinationFolder)
        {
            string result = string.Empty;

            try
            {
                // Directory and DirectoryInfo here come from Alphaleonis.Win32.Filesystem. A
                // missing data folder skips the zip without an error.
                if (Directory.Exists(CompanyFolderPath))
                {
                    Directory.CreateDirectory(destinationFolder);
                    var zipFIle = new Zip();
                    // The zip is named after the last segment of the data folder and skips .bak
                    // files. The default CancellationToken can never be cancelled.
                    zipFIle.ZipFolder(CompanyFolderPath, destinationFolder + "\\" + new DirectoryInfo(CompanyFolderPath).Name + ".zip", new System.Threading.CancellationToken(),
                            extensionsExcluded: new List<string>() { ".bak" });
                }
            }
            catch
            {
                throw;
            }

            return result;

        }
        #endregion

    }
}
