/*
 * Backs up one payroll company stored in SQL Server. The constructor finds the company's database
 * by name in the shared nomGenerales database, loads its name, RFC, GUIDs and installed version,
 * and locates its folder on disk. CreateBackupAsync then backs up that database, backs up the
 * related ADD databases when a GuidDSL was found, and can also zip the company folder, collecting
 * failures into a CompanyBackupResult instead of throwing. CreateNominasComplementBackup
 * separately backs up the instance-wide nomGenerales, DB_Directory and ADD_Catalogos databases
 * into one zip. Every query reuses the instance, user and password stored by the constructor.
 */
using ZalviRix.Core.Entities;
using AlleTia.Commons;
using AlleTia.Schemas.Result;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AlleTia.Contpaq
{
    /// <summary>
    /// Connection values, the temporary folder and company data are fixed by the constructor, so an
    /// instance can only be used after it has resolved the database and read the company row.
    /// </summary>
    public class Nominas : CompanyBase
    {
        /// <summary>
        /// Filled by GetCompanyInfo from the first NOM10000 row of the company database, together
        /// with CompanyName, RFC and NominasVersion.
        /// </summary>
        public string GuidCompany { get; set; }

        public string ProductVersion { get; set; }

        public string CompanyName { get; set; }

        public string RFC { get; set; }

        public string NominasVersion { get; set; }

        /// <summary>
        /// Connection data and the temporary folder are stored once by the constructor and reused
        /// by every query and backup call below.
        /// </summary>
        string InstanceName { get; set; }

        string DataBaseName { get; set; }

        string SqlServerUser { get; set; }

        string SqlServerPassword { get; set; }

        /// <summary>
        /// Backup output directory; CreateNominasComplementBackup writes beside it in its parent
        /// folder, not inside it.
        /// </summary>
        string TemporalFolder { get; set; }
        /// <summary>
        /// Para el caso de Nóminas el GUID del ADD sale dentro de la tabla de la empresa en la base nominasGenerales
        /// </summary>
        string GuidAdd { get; set; }
        /// <summary>
        /// Para el caso de Nóminas este dato no se requiere.
        /// </summary>
        public string GuidContabilidadCompany { get; private set; }

        /// <summary>
        /// Ruta de la carpeta de la empresa
        /// </summary>
        public string CompanyFolderPath { get; }

        /// <summary>
        /// Constructor para la clase Nominas, si se encuentra la empresa en la base de datos, se asignan las propiedades correspondientes.
        /// </summary>
        /// <param name="instanceName">Nombre de la instancia</param>
        /// <param name="companyName">Nombre de la empresa</param>
        /// <param name="userInstance">Usuario de la instancia</param>
        /// <param name="passwordInstance">Contraseña de la instancia</param>
        /// <param name="temporalFolder">Carpeta temporal donde se almacenan los respaldos de base de datos</param>
        public Nominas(string instanceName, string companyName, string userInstance, string passwordInstance, string temporalFolder)
        {
            // Stored before any lookup because GetRutaEmpresaPath reads the connection values from
            // the instance instead of taking them as parameters.
            this.InstanceName = instanceName;
            this.SqlServerUser = userInstance;
            this.SqlServerPassword = passwordInstance;
            this.TemporalFolder = temporalFolder;
            try
            {
                // The database name must be resolved first because GetCompanyInfo queries inside
                // that database. Lookup errors are logged and rethrown, so no partly built object
                // is returned.
                this.DataBaseName = GetCompanyDbName(instanceName, companyName, userInstance, passwordInstance);
            }
            catch (Exception ex)
            {
                Logger.WriteInApplicactionLog("Error al inicializar el objeto nóminas, GetCompanyDbName-parametros: " + instanceName + "," + companyName + "," + userInstance + ".");
                Logger.WriteExceptionInLog(ex, "");
                throw;
            }
            // A company name with no matching row gives an empty name rather than an exception, so
            // that case becomes an error here.
            if (string.IsNullOrEmpty(this.DataBaseName))
            {
                throw new Exception("No fue posible recuperar el nombre de la base de datos de la empresa \"" + companyName + "\"");
            }

            try
            {
                GetCompanyInfo(instanceName, this.DataBaseName, userInstance, passwordInstance);
            }
            catch (Exception ex)
            {
                Logger.WriteInApplicactionLog("Error al inicializar el objeto nóminas , GetCompanyInfo-parametros: " + instanceName + "," + this.DataBaseName + "," + userInstance + ".");
                Logger.WriteExceptionInLog(ex, "");
                throw;
            }


            try
            {
                // The folder path is optional, and failures here are only logged. A null or empty
                // path later makes CreateBackupAsync skip the folder zip.
                CompanyFolderPath = GetRutaEmpresaPath(companyName);
            }
            catch (Exception ex)
            {

                Logger.WriteExceptionInLog(ex, "Error al intentar obtener la ruta del directorio de la empresa de nóminas");
            }
            

        }

        /// <summary>
        /// Runs each backup step in turn and continues after a failed step, so one result can list
        /// errors from the database, ADD and folder steps. ProcessCompleted is set only when no
        /// exception reaches the outer catch, while HadErrors and ErrorsList report problems in
        /// either case.
        /// </summary>
        public async Task<CompanyBackupResult> CreateBackupAsync(bool createCompacCompanyFolder)
        {
            var result = new CompanyBackupResult();
            var sqlResultsList = new List<SqlServerBackupResult>();
            DateTime fechaHoraRespaldo = DateTime.Now;
            string backupName = "";
            try
            {
                // Joins the short company name with the local start time. For example, a company
                // "Demo" backed up at 09:05 gets "Demo-", then the date as yyyyMMdd, then "-0905".
                // The same timestamp is passed to the ADD backup.
                backupName = CompanyName + "-" + fechaHoraRespaldo.ToString("yyyyMMdd-HHmm");
                try
                {
                    var sqlResultEtity = await SqlServerFunctions.GetBackUpAsync(InstanceName, DataBaseName,
                         SqlServerUser, SqlServerPassword, TemporalFolder, backupName);
                    // Errors that the helper reports without throwing are copied into the result.
                    if (sqlResultEtity.ErrorsList.Any())
                    {
                        foreach (var error in sqlResultEtity.ErrorsList)
                        {
                            result.HadErrors = true;
                            result.ErrorsList.Add(error);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteInApplicactionLog("Error al intentar generar el respaldo de la base de datos de nóminas " + DataBaseName + ", parametros: " + InstanceName + SqlServerUser + TemporalFolder + backupName + ".");
                    Logger.WriteExceptionInLog(ex, "");
                    result.HadErrors = true;
                    result.ErrorsList.Add(new ErrorItem("Error al intentar generar el respaldo de la base de datos de nóminas " + DataBaseName + ".", JsonConvert.SerializeObject(ex),
                        (int)ZalviRix.Core.Enumerations.BackupSource.Nominas));
                }

                // The ADD step runs only when GetGUIDnominas found a GuidDSL; an empty value skips
                // it without any error.
                if (!string.IsNullOrEmpty(GuidAdd))
                {
                    var generalAddExist = VerifyIfAddExist(GuidAdd, InstanceName, DataBaseName, SqlServerUser, SqlServerPassword);
                    if (!generalAddExist)
                    {
                        result.HadErrors = true;
                        // A GUID whose ADD databases are not found is recorded as an error, but
                        // the folder step still runs.
                        result.ErrorsList.Add(new ErrorItem("No se encontraron las bases de datos del ADD para de la empresa " + CompanyName + "de Nóminas.", "",
                            (int)ZalviRix.Core.Enumerations.BackupSource.Nominas));
                    }
                    else
                    {
                        // new Guid throws a FormatException when GuidAdd is not a valid GUID. That
                        // exception reaches the outer catch and leaves ProcessCompleted false.
                        var resultAdd = await SqlServerBackupOperations.CreateADDBackupFromSQLServer(new Guid(GuidAdd), fechaHoraRespaldo, InstanceName, DataBaseName,
                            SqlServerUser, SqlServerPassword, TemporalFolder, CompanyName, RFC);
                        foreach (var error in resultAdd.ErrorsList)
                        {
                            result.HadErrors = true;
                            result.ErrorsList.Add(error);
                        }
                    }
                }

                // The folder zip needs both a resolved company folder and the caller's flag. It is
                // written to a "Complementos de respaldo" subfolder of the temporary folder.
                if (!string.IsNullOrEmpty(CompanyFolderPath) & createCompacCompanyFolder)
                {
                    try
                    {
                        CreateFolderCompanyBackup(TemporalFolder + @"\Complementos de respaldo");
                      
                    }
                    catch (Exception ex)
                    {
                        result.HadErrors = true;
                        result.ErrorsList.Add(new ErrorItem("Error al crear el respaldo de carpeta de la empresa " + CompanyName + " de contabilidad.", JsonConvert.SerializeObject(ex),
                            (int)ZalviRix.Core.Enumerations.BackupSource.Nominas));
                    }
                }
                result.ProcessCompleted = true;
            }
            catch (Exception ex)
            {
                string message = "Se detectó un impedimento para la creación del respaldo de la empresa " + this.CompanyName + " de Nóminas.";
                Logger.WriteInApplicactionLog(message + Environment.NewLine + "Error: " + JsonConvert.SerializeObject(ex));
                result.HadErrors = true;
                result.ErrorsList.Add(new ErrorItem(message, JsonConvert.SerializeObject(ex), (int)ZalviRix.Core.Enumerations.BackupSource.Nominas));
            }

            return result;
        }

        /// <summary>
        /// Backs up the three instance-wide databases into a folder beside the temporary folder and
        /// zips each backup. It then zips the whole folder, deletes the folder and returns the zip
        /// path. If the folder holds no files, the folder path is returned instead, and exceptions
        /// propagate to the caller.
        /// </summary>
        public async Task<string> CreateNominasComplementBackup()
        {
            // The folder name uses the instance part after the last backslash, in upper case. For
            // "PC01\sqlexpress" it ends in "Instancia SQLEXPRESS_Nominas". With no backslash,
            // LastIndexOf gives -1 and the whole name is used.
            string pathBackupComplementos = Directory.GetParent(this.TemporalFolder) + @"\Complementos de respaldo Instancia " +
                    this.InstanceName
                    .Substring(this.InstanceName.LastIndexOf(@"\") + 1, this.InstanceName.Length - this.InstanceName.LastIndexOf(@"\") - 1)
                    .ToUpper() + "_Nominas";
            try
            {


                // Each database is backed up only if its zip is not already in the folder. The raw
                // backup file is deleted only once ZipBackupFile returns a non-empty path, so a
                // failed zip leaves the backup in place.
                if (!File.Exists(pathBackupComplementos + @"\nomGenerales.zip"))
                {
                    var sqlResultEtity = await SqlServerFunctions.GetBackUpAsync(this.InstanceName, "nomGenerales",
                        this.SqlServerUser, this.SqlServerPassword, pathBackupComplementos, "nomGenerales");
                    if (!string.IsNullOrEmpty(sqlResultEtity.FilePathResult))
                    {
                        var zipFile = Zip.ZipBackupFile(new FileInfo(sqlResultEtity.FilePathResult));
                        if (!string.IsNullOrEmpty(zipFile))
                        {
                            File.Delete(sqlResultEtity.FilePathResult);
                        }
                    }
                }
                if (!File.Exists(pathBackupComplementos + @"\DB_Directory.zip"))
                {
                    var sqlResultEtity = await SqlServerFunctions.GetBackUpAsync(this.InstanceName, "DB_Directory",
                      this.SqlServerUser, this.SqlServerPassword, pathBackupComplementos, "DB_Directory");
                    if (!string.IsNullOrEmpty(sqlResultEtity.FilePathResult))
                    {
                        var zipFile = Zip.ZipBackupFile(new FileInfo(sqlResultEtity.FilePathResult));
                        if (!string.IsNullOrEmpty(zipFile))
                        {
                            File.Delete(sqlResultEtity.FilePathResult);
                        }
                    }
                }
                if (!File.Exists(pathBackupComplementos + @"\ADD_Catalogos.zip"))
                {
                    var sqlResultEtity = await SqlServerFunctions.GetBackUpAsync(this.InstanceName, "ADD_Catalogos",
                      this.SqlServerUser, this.SqlServerPassword, pathBackupComplementos, "ADD_Catalogos");
                    if (!string.IsNullOrEmpty(sqlResultEtity.FilePathResult))
                    {
                        var zipFile = Zip.ZipBackupFile(new FileInfo(sqlResultEtity.FilePathResult));
                        if (!string.IsNullOrEmpty(zipFile))
                        {
                            File.Delete(sqlResultEtity.FilePathResult);
                        }
                    }
                }
                // If the folder does not exist, Directory.GetFiles throws
                // DirectoryNotFoundException, and that exception reaches the caller.
                if (Directory.GetFiles(pathBackupComplementos).Count() > 0)
                {
                    var zip = new Zip();
                    var zipBackupFolderPath = pathBackupComplementos + @".zip";
                    zipBackupFolderPath = zip.ZipFolder(pathBackupComplementos, zipBackupFolderPath, CancellationToken.None);
                    // The folder is removed only after ZipFolder returns. The path it returns
                    // replaces the folder path as the method result.
                    Directory.Delete(pathBackupComplementos, true);
                    pathBackupComplementos = zipBackupFolderPath;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return pathBackupComplementos;
        }

        /// <summary>
        /// Obtiene el nombre de la base de datos de nóminas correspondiente a la empresa seleccionada.
        /// </summary>
        /// <param name="instanceName">Nombre de la instancia</param>
        /// <param name="companyName">Nombre de la empresa a seleccionar</param>
        /// <param name="userInstance">Usuario de la instancia</param>
        /// <param name="passwordInstance">Contraseña de la instancia</param>
        /// <returns>Nombre de la base de datos</returns>
        static string GetCompanyDbName(string instanceName, string companyName, string userInstance, string passwordInstance)
        {
            var databaseName = "";

            try
            {
                // Single quotes in the name are doubled, so A'B is matched as 'A''B'. The
                // RutaEmpresa value of the first matching NOM10000 row in nomGenerales is what the
                // class then uses as the company database name. No match returns an empty string.
                var result = SqlServerFunctions.ReaderCommand($"select RutaEmpresa from NOM10000 Where NombreEmpresa = '{companyName?.Replace("'", "''")}'",
                    instanceName, userInstance, passwordInstance, "NomGenerales");
                if (result.Rows.Count > 0)
                {
                    databaseName = result.Rows[0]["RutaEmpresa"].ToString();
                }
                return databaseName;
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// Obtiene el GuidDSL de la empresa como dato para el ADD
        /// </summary>
        string GetGUIDnominas(string instanceName, string databaseName, string userInstance, string passwordInstance)
        {
            var guid = "";
            try
            {
                // Finds the company row in nomGenerales by RutaEmpresa, which is the database name
                // returned by GetCompanyDbName, and reads GuidDSL from the first match.
                var result = SqlServerFunctions.ReaderCommand($"select * from NOM10000 where RutaEmpresa = '{databaseName?.Replace("'", "''")}'",
                    instanceName, userInstance, passwordInstance, "nomgenerales");
                if (result.Rows.Count > 0)
                {
                    guid = result.Rows[0]["GuidDSL"].ToString();
                }
                return guid;
            }
            catch (Exception ex)
            {
                // Unlike the other lookups, errors here are only logged and an empty GUID is
                // returned. CreateBackupAsync then skips the ADD step, and construction does not
                // fail.
                Logger.WriteInApplicactionLog("Error al intentar generar el GuidDSL de nóminas " + databaseName + ".");
                Logger.WriteExceptionInLog(ex, "");
            }
            return guid;
        }
        void GetCompanyInfo(string instanceName, string databaseName, string userInstance, string passwordInstance)
        {
            try
            {
                // Reads the first NOM10000 row inside the company's own database. A missing row,
                // or any failure in the calls below, is logged and rethrown, which aborts the
                // constructor.
                var result = SqlServerFunctions.ReaderCommand($"select * from NOM10000",
                   instanceName, userInstance, passwordInstance, databaseName);
                if (result.Rows.Count > 0)
                {
                    this.CompanyName = result.Rows[0]["NombreCorto"].ToString();
                    this.GuidCompany = result.Rows[0]["GuidEmpresa"].ToString();
                    this.NominasVersion = GetNominasCurrentVersion();
                    // The RFC is rebuilt from its parts. RFC "ABC", a FechaConstitucion whose
                    // yyMMdd form is "010315" and Homoclave "XY1" give "ABC010315XY1".
                    // Field<DateTime> throws when FechaConstitucion is null.
                    this.RFC = result.Rows[0]["RFC"].ToString() + result.Rows[0].Field<DateTime>("FechaConstitucion").ToString("yyMMdd") + result.Rows[0]["Homoclave"].ToString();
                    this.GuidAdd = GetGUIDnominas(instanceName, databaseName, userInstance, passwordInstance);
                    this.GuidContabilidadCompany = "";
                }
                else
                {
                    throw new Exception("No se encontró la información de la empresa en la base de datos: " + databaseName);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteInApplicactionLog("Error al intentar generar el respaldo de la base de datos de nóminas " + databaseName + ".");
                Logger.WriteExceptionInLog(ex, "");
                throw;
            }
        }

        string GetNominasCurrentVersion()
        {
            string result = "";
            // Reads the installed payroll version from the 32-bit registry view under WOW6432Node.
            // A missing key or value gives an empty string.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Computación en Acción, SA CV\CONTPAQ I NÓMINAS"))
            {
                if (key != null)
                {
                    object currentVersion = key.GetValue("VersiónActual");
                    if (currentVersion != null)
                    {
                        result = currentVersion.ToString();
                    }

                }
            }
            return result;
        }

        public static List<string> GetCompaniesList(string instance, string user, string password)
        {
            // Returns all company names on the instance in sorted order, leaving out the
            // "(Predeterminada)" row. A NULL name comes through as null, and query errors are not
            // caught here.
            return SqlServerFunctions.ReaderCommand("Select NombreEmpresa from nomgenerales.dbo.nom10000 where NombreEmpresa <> '(Predeterminada)' order by NombreEmpresa",
                instance, user, password, "nomgenerales").AsEnumerable().Select(dataRow => dataRow.Field<string>("NombreEmpresa")).ToList<string>();
        }


        string GetRutaEmpresaPath(string companyName)
        {
            var result = string.Empty;
            // Any exception is swallowed and the current value of result is returned, so this call
            // does not normally throw into the constructor.
            try
            {
                var dataTable = SqlServerFunctions
                    .ReaderCommand($"select * from NOM10000 where nombreempresa = '" + companyName?.Replace("'", "''") + "'", this.InstanceName, this.SqlServerUser, this.SqlServerPassword, "nomGenerales");
                if (dataTable.Rows.Count > 0)
                {
                    result = dataTable.Rows[0]["RutaEmpresa"].ToString();
                }
                else
                {
                    Logger.WriteExceptionInLog(new Exception("No se encontró la información de la empresa en la base de datos: nomGenerales"), "");
                }
                // Maps RutaEmpresa to a folder under the fixed Empresas base path, so "Emp1"
                // becomes ...\Empresas\Emp1. The path is kept only if that directory exists;
                // otherwise the result is empty.
                result = Path.Combine(@"C:\Compac\Empresas", result);
                if (!Directory.Exists(result))
                {
                    result = string.Empty;
                }
            }
            catch
            {
                
            }
            return result;
        }

        /// <summary>
        /// Crea el respaldo de la carpeta de la empresa de nóminas
        /// </summary>
        /// <param name="destinationFolder">Carpeta donde se guarda el archivo comprimido</param>
        public string CreateFolderCompanyBackup(string destinationFolder)
        {
            var result = string.Empty;

            try
            {
                // Creates the destination folder if needed and zips the company folder into it as
                // "<folder name>.zip", passing a list holding ".bak" to ZipFolder. Returns
                // ZipFolder's result, or an empty string when the company folder is missing.
                // Errors propagate to the caller.
                if (Directory.Exists(this.CompanyFolderPath))
                {
                    
                    Directory.CreateDirectory(destinationFolder);
                    result = new Zip().ZipFolder(this.CompanyFolderPath, destinationFolder + @"\" + new DirectoryInfo(this.CompanyFolderPath).Name + ".zip", CancellationToken.None, new List<string> { ".bak" });
                }
            }
            catch
            {
                throw;
            }
            return result;
        }
    }
}
