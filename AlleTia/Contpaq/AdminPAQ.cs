/*
 * Copies the data files of AdminPAQ companies, zips them for backup, and lists the companies from
 * AdminPAQ's own company table. GetCompaniesList reads the AdminPAQ folder from the general
 * configuration service and runs QueryTable on its company table. GetBackup takes one company's
 * paths and copies the matching data files plus two header resources into a temporary "Database"
 * folder. It then zips that folder and zips the sibling Reportes and CACDD folders and the Doctos
 * folder into the same temporary folder. Every member is static and no state is kept between
 * calls.
 */
using Alphaleonis.Win32.Filesystem;
using ZalviRix.Core.Entities;
using AlleTia.Commons;
using AlleTia.Schemas.Result;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AlleTia.Contpaq
{
    /// <summary>
    /// Static helpers only; the class holds no fields, so each call works only from its arguments
    /// and the configuration service.
    /// </summary>
    public class AdminPAQ
    {
        /// <summary>
        /// Builds the fixed set of file-name patterns for a company backup by deserializing the
        /// embedded JSON array into a new list on every call.
        /// </summary>
        private static List<string> GetFilesToBackup(string path)
        {
            // Most entries are wildcard patterns for Directory.EnumerateFiles, matching any
            // extension of that base name; "Usuario.mgw" is the one exact file name.
            return JsonConvert.DeserializeObject<List<string>>("[\"BACK10000.* \",\"BACK10006.* \",\"BACK10007.* \",\"IMG10001.* \",\"IMG10002.* \",\"MGW10000.* \",\"MGW10001.* \",\"MGW10002.* \",\"MGW10003.* \",\"MGW10004.* \",\"MGW10005.* \",\"MGW10006.* \",\"MGW10007.* \",\"MGW10008.* \",\"MGW10009.* \",\"MGW10010.* \",\"MGW10011.* \",\"MGW10012.* \",\"MGW10013.* \",\"MGW10014.* \",\"MGW10015.* \",\"MGW10016.* \",\"MGW10017.* \",\"MGW10018.* \",\"MGW10019.* \",\"MGW10020.* \",\"MGW10021.* \",\"MGW10022.* \",\"MGW10023.* \",\"MGW10024.* \",\"MGW10025.* \",\"MGW10026.* \",\"MGW10027.* \",\"MGW10028.* \",\"MGW10029.* \",\"MGW10030.* \",\"MGW10031.* \",\"MGW10032.* \",\"MGW10033.* \",\"MGW10034.* \",\"MGW10035.* \",\"MGW10036.* \",\"MGW10037.* \",\"MGW10038.* \",\"MGW10039.* \",\"MGW10040.* \",\"MGW10041.* \",\"MGW10042.* \",\"MGW10043.* \",\"Usuario.mgw\",\"CAC00004.* \",\"CAC00005.* \",\"CAC00006.* \",\"CAC00007.* \",\"CAC00008.* \",\"CAC00009.* \",\"MGW10045.* \",\"SECUDOC.* \",\"MGW10046.* \",\"LogoEmpresa.* \",\"MGW10047.* \",\"CAC60000.* \",\"CedulaEmpresa.* \",\"MGW10048.* \",\"MGW10049.* \",\"MGW10050.* \",\"MGW10055.* \",\"MGW10056.* \",\"MGW10057.* \",\"MGW10058.* \",\"MGW10059.* \"]");
        }

        /// <summary>
        /// Makes sure the xBase ODBC driver is registered under HKEY_LOCAL_MACHINE, creating its
        /// entry only when absent and adding it to the installed-drivers list only when its value
        /// is missing. Writing under LocalMachine needs administrative rights; any failure goes
        /// back to the caller.
        /// </summary>
        private static void VerifyAndAddRegistersForDEVARTDLL()
        {
            try
            {
                RegistryKey key;
                // An existing driver key is left untouched, so values already set there are not
                // overwritten by the defaults below.
                if (Registry.LocalMachine.OpenSubKey("SOFTWARE\\ODBC\\ODBCINST.INI\\Devart ODBC Driver for xBase") == null)
                {
                    key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\ODBC\\ODBCINST.INI\\Devart ODBC Driver for xBase");
                    key.SetValue("CPTimeout", "60");
                    key.SetValue("Driver", "C:\\Program Files\\Northwind Labs\\ZalviRix");
                    key.SetValue("DriverODBCVer", "03.51");
                    key.Close();
                }
                // Opened writable because SetValue is called on it; if this key does not exist,
                // OpenSubKey returns null and the next line throws.
                key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\ODBC\\ODBCINST.INI\\ODBC Drivers", true);
                if (key.GetValue("Devart ODBC Driver for xBase") == null)
                {
                    key.SetValue("Devart ODBC Driver for xBase", "Installed");
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reads every row of one Visual FoxPro table into a new DataTable through the vfpoledb OLE
        /// DB provider. If the connection does not reach the Open state, the empty table is
        /// returned.
        /// </summary>
        private static DataTable QueryTable(string filePath, string tableName)
        {
            DataTable response = new DataTable();
            try
            {
                // Data Source is a folder, and the table name is the DBF file name without
                // extension, so "mgw00001" reads mgw00001.DBF inside filePath.
                using (OleDbConnection conn = new OleDbConnection("Provider = vfpoledb; Data Source = " + filePath + "; Collating Sequence = machine; "))
                {
                    conn.Open();
                    if (conn.State == ConnectionState.Open)
                    {
                        // The table name is placed straight into the SQL text, so it must be a
                        // plain table name.
                        OleDbDataAdapter da = new OleDbDataAdapter(new OleDbCommand("select * from " + tableName, conn));
                        da.Fill(response);
                        conn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return response;
        }

        /// <summary>
        /// Returns the companies listed in AdminPAQ's company table, or an empty list when the
        /// configured folder or the table file does not exist, so callers can treat "not installed"
        /// as no companies.
        /// </summary>
        public static List<AdminPAQCompany> GetCompaniesList()
        {
            List<AdminPAQCompany> response = new List<AdminPAQCompany>();
            try
            {
                // The AdminPAQ root folder comes from the general configuration each time, so a
                // changed setting takes effect on the next call.
                string adminPAQPath = new ZalviRix.Local.Api.Client.GeneralConfigurationsService().Get().AdminPAQPath;
                if (!Directory.Exists(adminPAQPath))
                {
                    return response;
                }

                // Checked before querying so a missing table gives an empty list rather than an
                // OLE DB error.
                if (!File.Exists(adminPAQPath + "\\mgw00001.DBF"))
                {
                    return response;
                }

                DataTable dtCompanies = QueryTable(adminPAQPath, "mgw00001");
                foreach (DataRow drAdminPAQCompany in dtCompanies.Rows)
                {
                    //Se ignora la empresa Demo.
                    if (int.Parse(drAdminPAQCompany["CIDEMPRESA"].ToString().Trim()) > 1)
                    {
                        // Ids are trimmed before parsing, so " 3 " becomes 3 and is kept, while 1
                        // is skipped. A non-numeric id makes int.Parse throw, which ends the whole
                        // read in the catch below.
                        response.Add(new AdminPAQCompany
                        {
                            CompanyId = int.Parse(drAdminPAQCompany["CIDEMPRESA"].ToString().Trim()),
                            CompanyName = drAdminPAQCompany["CNOMBREE01"].ToString().Trim(),
                            DataPath = drAdminPAQCompany["CRUTADATOS"].ToString().Trim()
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Commons.Logger.WriteInApplicactionLog("Error al intentar obtener la lista de empresas de AdminPAQ y Factura electrónica.");
                Commons.Logger.WriteExceptionInLog(ex, "");

                // Any failure is logged and then rethrown wrapped, with the original as
                // InnerException, so callers get an exception instead of a partial list.
                throw new Exception("Error al intentar obtener la lista de empresas para el respaldo.", ex);
            }

            return response;
        }

        /// <summary>
        /// Este método ejecuta el respaldo de una empresa
        /// </summary>
        /// <param name="companyId"></param>
        /// <param name="temporalFolder"></param>
        /// <param name="companyDataPath"></param>
        /// <param name="companyName"></param>
        /// <param name="originalPathOfCompany"></param>
        /// <param name="copyCompacCompanyFolder"></param>
        /// <returns></returns>
        public static async Task<CompanyBackupResult> GetBackup(int companyId, string temporalFolder, string companyDataPath, string companyName, string originalPathOfCompany, bool copyCompacCompanyFolder, CancellationToken cancellationToken)
        {
            // Each backup stage below has its own try/catch that adds to ErrorsList and sets
            // HadErrors but lets the later stages run. A caller must therefore check HadErrors
            // even when ProcessCompleted is true.
            CompanyBackupResult response = new CompanyBackupResult();
            // Read once so the Reportes, CACDD and Doctos zips of one run carry the same
            // "-yyyyMMdd-HHmm" stamp.
            DateTime fecha = DateTime.Now;
            try
            {

                Commons.Logger.WriteInApplicactionLog("Obteniendo la lista de archivos a respaldar");
                // Database.zip carries no timestamp, so a second run into the same temporary
                // folder targets the same name.
                List<string> filesToBackup = GetFilesToBackup(companyDataPath + "\\ADMINRESP.DAT");
                string filePath = temporalFolder + "\\Database.zip";

                // The temporary folder must exist before the Database subfolder and the zip files
                // are written into it.
                if (!Directory.Exists(temporalFolder))
                {
                    Directory.CreateDirectory(temporalFolder);
                }

                #region Files Backup
                //Permiso para crear EventLogs cuando la aplicación se ejecuta en otro servidor.
                EventLog EVT = new EventLog();
                EVT.Source = "ZalviRix Activity";
                EVT.Log = "ZalviRix Activity Suppervision";

                string databaseFilesPath = Path.Combine(temporalFolder, "Database");

                /*Comienza el proceso de creación de carpeta y movimiento de archivos.*/
                #region Copía los documentos a la carpeta temporal
                foreach (string searchPattern in filesToBackup)
                {
                    // Only files directly inside companyDataPath are matched; subfolders are not
                    // searched.
                    IEnumerable<string> paths = Directory.EnumerateFiles(companyDataPath, searchPattern, System.IO.SearchOption.TopDirectoryOnly);
                    // Repeating this per pattern is harmless because CreateDirectory does nothing
                    // when the folder exists. It also guarantees the folder exists for the header
                    // copies and the zip even when no file matched.
                    Directory.CreateDirectory(databaseFilesPath);
                    foreach (string originalPath in paths)
                    {
                        try
                        {
                            // A file that fails to copy is recorded and skipped, so the remaining
                            // files and patterns are still copied.
                            CopyFiles.CopyFile(originalPath, databaseFilesPath);
                        }
                        catch (Exception ex)
                        {
                            string logMessage = "Error en el proceso de creación de respaldos de archivos de base de datos de AdminPaq, Empresa: " + companyName;
                            Commons.Logger.WriteInApplicactionLog(logMessage);
                            Commons.Logger.WriteExceptionInLog(ex, "");
                            response.HadErrors = true;
                            response.ErrorsList.Add(new ErrorItem(logMessage, JsonConvert.SerializeObject(ex), 4));
                        }
                    }
                }
                /*Se copian los archivos Header1 y Header2 necesarios para restaurar una base de datos compactada*/
                try
                {
                    // Both headers are read from the Resources folder next to the running
                    // executable.
                    CopyFiles.CopyFile(System.Windows.Forms.Application.StartupPath + "\\Resources\\Header1", databaseFilesPath);
                    CopyFiles.CopyFile(System.Windows.Forms.Application.StartupPath + "\\Resources\\Header2", databaseFilesPath);
                }
                catch (Exception ex)
                {
                    string logMessage = "Error en el proceso de creación de respaldos de archivos HEADER1 y 2 de base de datos de AdminPaq, Empresa: " + companyName;
                    Commons.Logger.WriteInApplicactionLog(logMessage);
                    Commons.Logger.WriteExceptionInLog(ex, "");
                    response.HadErrors = true;
                    response.ErrorsList.Add(new ErrorItem(logMessage, JsonConvert.SerializeObject(ex), 4));
                }
                #endregion

                #region Convert To Zip
                /*Se comprimen en zip*/
                try
                {
                    Zip z = new Zip();
                    // The folder is deleted only after ZipFolder returns without throwing. If
                    // zipping fails, the copied files stay in the temporary folder.
                    z.ZipFolder(databaseFilesPath, filePath, cancellationToken, null);
                    Directory.Delete(databaseFilesPath, true);
                }
                catch (Exception ex)
                {
                    string logMessage = "Error en el proceso de compresión de respaldos de archivos de base de datos de AdminPaq, Empresa: " + companyName;
                    Commons.Logger.WriteInApplicactionLog(logMessage);
                    Commons.Logger.WriteExceptionInLog(ex, "");
                    response.HadErrors = true;
                    response.ErrorsList.Add(new ErrorItem(logMessage, JsonConvert.SerializeObject(ex), 4));
                }
                #endregion

                #region Carpeta Reportes
                //Se respalda la carpeta de Reportes
                try
                {
                    // Takes the parent of companyDataPath and appends Reportes, so "C:\Empresas\X"
                    // gives "C:\Empresas\Reportes". A path with no backslash makes LastIndexOf
                    // return -1, Substring throws, and the error is recorded for this stage only.
                    string reportesPath = companyDataPath.Substring(0, companyDataPath.LastIndexOf("\\")) + "\\Reportes";
                    // filePath is reused for each zip; with the stamp format the name ends like
                    // "Reportes-20xxMMdd-HHmm.zip".
                    filePath = temporalFolder + "\\Reportes" + fecha.ToString("-yyyyMMdd-HHmm") + ".zip";

                    // A missing Reportes folder is skipped silently and adds no error.
                    if (Directory.Exists(reportesPath))
                    {
                        Zip zipReportes = new Zip();
                        zipReportes.ZipFolder(reportesPath, filePath, cancellationToken, null);
                    }
                }
                catch(Exception ex)
                {
                    string logMessage = "Error en el proceso de creación de respaldos de carpeta REPORTES de AdminPaq, Empresa: " + companyName;
                    Commons.Logger.WriteInApplicactionLog(logMessage);
                    Commons.Logger.WriteExceptionInLog(ex, "");
                    response.HadErrors = true;
                    response.ErrorsList.Add(new ErrorItem(logMessage, JsonConvert.SerializeObject(ex), 4));
                }
                #endregion

                #region Carpeta CACDD
                //Se respalda la carpeta CACDD que tiene configuraciones de la empresa, así como catálogos de conceptos de póliza y productos.
                try
                {
                    string cacddPath = companyDataPath.Substring(0, companyDataPath.LastIndexOf("\\")) + "\\CACDD";
                    filePath = temporalFolder + "\\CACDD" + fecha.ToString("-yyyyMMdd-HHmm") + ".zip";

                    if (Directory.Exists(cacddPath))
                    {
                        Zip zipReportes = new Zip();
                        // CACDD is zipped with ZipRecursiveFolder, unlike the other folders, which
                        // use ZipFolder.
                        zipReportes.ZipRecursiveFolder(cacddPath, filePath, "", cancellationToken, null);
                    }
                }
                catch (Exception ex)
                {
                    string logMessage = "Error en el proceso de creación de respaldos de carpeta CACDD de AdminPaq, Empresa: " + companyName;
                    Commons.Logger.WriteInApplicactionLog(logMessage);
                    Commons.Logger.WriteExceptionInLog(ex, "");
                    response.HadErrors = true;
                    response.ErrorsList.Add(new ErrorItem(logMessage, JsonConvert.SerializeObject(ex), 4));
                }
                #endregion

                #region Carpeta Doctos
                //Se respalda la carpeta Doctos
                try
                {
                    // Doctos is looked up under originalPathOfCompany, not under the parent of
                    // companyDataPath as Reportes and CACDD are.
                    string reportesPath = originalPathOfCompany + "\\Doctos";
                    filePath = temporalFolder + "\\Doctos" + fecha.ToString("-yyyyMMdd-HHmm") + ".zip";

                    if (Directory.Exists(reportesPath))
                    {
                        Zip zipReportes = new Zip();
                        zipReportes.ZipFolder(reportesPath, filePath, cancellationToken, null);
                        // Waits one second after the Doctos zip, and only when that folder
                        // existed.
                        Thread.Sleep(1_000);
                    }
                }
                catch (Exception ex)
                {
                    string logMessage = "Error en el proceso de creación de respaldos de carpeta DOCTOS de AdminPaq, Empresa: " + companyName;
                    Commons.Logger.WriteInApplicactionLog(logMessage);
                    Commons.Logger.WriteExceptionInLog(ex, "");
                    response.HadErrors = true;
                    response.ErrorsList.Add(new ErrorItem(logMessage, JsonConvert.SerializeObject(ex), 4));
                }
                #endregion

                /*Se notifica que se ha completado el proceso*/
                response.ProcessCompleted = true;
                #endregion
            }
            catch (Exception ex)
            {
                // Reached only by failures outside the per-stage handlers, such as creating the
                // temporary folder or reading the pattern list. In that case ProcessCompleted
                // stays false.
                string logMessage = "Error en el proceso de creación de respaldos de AdminPaq, Empresa: " + companyName;
                Commons.Logger.WriteInApplicactionLog(logMessage);
                Commons.Logger.WriteExceptionInLog(ex, "");
                response.HadErrors = true;
                response.ErrorsList.Add(new ErrorItem(logMessage, JsonConvert.SerializeObject(ex), 4));
            }
            // The result is always returned, never thrown; every error is reported through
            // HadErrors and ErrorsList.
            return response;
        }
    }

    /// <summary>
    /// One row of the company table, with each value trimmed. DataPath is the company's data folder
    /// as stored in the CRUTADATOS column.
    /// </summary>
    public class AdminPAQCompany
    {
        public int CompanyId { get; set; }
        public string CompanyName { get; set; }
        public string DataPath { get; set; }
    }
}
