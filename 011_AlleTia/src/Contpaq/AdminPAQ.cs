using Alphaleonis.Win32.Filesystem;
using ZalviRix.Core.Entities;
using AlleTia.Commons;
using AlleTia.Schemas.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Threading;
using System.Threading.Tasks;

namespace AlleTia.Contpaq
{
    /// <summary>
    /// Backs up one AdminPAQ company by copying its data files into a Database folder, zipping it,
    /// and adding separate zips for the sibling Reportes and CACDD folders and the Doctos folder
    /// under the original company path.
    /// </summary>
    public class AdminPAQ
    {
        /// <summary>
        /// gets the list of file filters to include in the backup
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static List<string> GetFilesToBackup(string path)
        {
            // The path argument is not read; the filter list is the same for every company.
            List<string> filesToBackup = new List<string>();

            //HardCode
            //31-07-2019: se agrega el archivo MGW10049.* del query "SELECT  IDFORMADEPAGO,CCLAVESAT  FROM TFORMAPAGO"
            //25/08/2019: Se agregan los archivos MGW10055.*, MGW10056.*, MGW10057.*, MGW10058.*, MGW10059.* todos con extension en cadena
            filesToBackup = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>("[\"BACK10000.* \",\"BACK10006.* \",\"BACK10007.* \",\"IMG10001.* \",\"IMG10002.* \",\"MGW10000.* \",\"MGW10001.* \",\"MGW10002.* \",\"MGW10003.* \",\"MGW10004.* \",\"MGW10005.* \",\"MGW10006.* \",\"MGW10007.* \",\"MGW10008.* \",\"MGW10009.* \",\"MGW10010.* \",\"MGW10011.* \",\"MGW10012.* \",\"MGW10013.* \",\"MGW10014.* \",\"MGW10015.* \",\"MGW10016.* \",\"MGW10017.* \",\"MGW10018.* \",\"MGW10019.* \",\"MGW10020.* \",\"MGW10021.* \",\"MGW10022.* \",\"MGW10023.* \",\"MGW10024.* \",\"MGW10025.* \",\"MGW10026.* \",\"MGW10027.* \",\"MGW10028.* \",\"MGW10029.* \",\"MGW10030.* \",\"MGW10031.* \",\"MGW10032.* \",\"MGW10033.* \",\"MGW10034.* \",\"MGW10035.* \",\"MGW10036.* \",\"MGW10037.* \",\"MGW10038.* \",\"MGW10039.* \",\"MGW10040.* \",\"MGW10041.* \",\"MGW10042.* \",\"MGW10043.* \",\"Usuario.mgw\",\"CAC00004.* \",\"CAC00005.* \",\"CAC00006.* \",\"CAC00007.* \",\"CAC00008.* \",\"CAC00009.* \",\"MGW10045.* \",\"SECUDOC.* \",\"MGW10046.* \",\"LogoEmpresa.* \",\"MGW10047.* \",\"CAC60000.* \",\"CedulaEmpresa.* \",\"MGW10048.* \",\"MGW10049.* \",\"MGW10050.* \",\"MGW10055.* \",\"MGW10056.* \",\"MGW10057.* \",\"MGW10058.* \",\"MGW10059.* \"]");

            return filesToBackup;
        }

        /// <summary>
        /// Verifies and add registers for DevArt driver in the register of Windows
        /// </summary>
        private static void VerifyAndAddRegistersForDEVARTDLL()
        {
            try
            {
                // Opening without the writable flag is enough here, because a missing key is
                // created through CreateSubKey instead.
                var registryRootSubKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ODBC\\ODBCINST.INI\\Devart ODBC Driver for xBase");
                if (registryRootSubKey == null)
                {
                    registryRootSubKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey("SOFTWARE\\ODBC\\ODBCINST.INI\\Devart ODBC Driver for xBase");
                    registryRootSubKey.SetValue("CPTimeout", "60");
                    registryRootSubKey.SetValue("Driver", "C:\\Program Files\\Example Vendor\\ZalviRix");
                    registryRootSubKey.SetValue("DriverODBCVer", "03.51");
                    registryRootSubKey.Close();
                }
                // This key is opened writable because SetValue needs it. OpenSubKey returns null
                // if the key is absent, and then GetValue throws.
                registryRootSubKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\ODBC\\ODBCINST.INI\\ODBC Drivers", true);
                if (registryRootSubKey.GetValue("Devart ODBC Driver for xBase") == null)
                {
                    registryRootSubKey.SetValue("Devart ODBC Driver for xBase", "Installed");
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Queries the table.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <returns></returns>
        private static DataTable QueryTable(string filePath, string tableName)
        {
            DataTable dataTable = new DataTable();
            try
            {
                // Data Source is the folder that holds the DBF tables, not a single file. The
                // table name is joined into the SQL text as is, so callers pass only fixed names.
                using (OleDbConnection oledbConn = new OleDbConnection("Provider = vfpoledb; Data Source = " + filePath + "; Collating Sequence = machine; "))
                {
                    oledbConn.Open();
                    if (oledbConn.State == ConnectionState.Open)
                    {
                        OleDbDataAdapter da = new OleDbDataAdapter(new OleDbCommand("select * from " + tableName, oledbConn));
                        da.Fill(dataTable);
                        oledbConn.Close();
                    };
                };
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this method.
                throw ex;
            }
            return dataTable;
        }

        /// <summary>
        /// gets the list of companies in some of the servers that use this software
        /// </summary>
        /// <returns></returns>
        public static List<AdminPAQCompany> GetCompaniesList()
        {
            List<AdminPAQCompany> companiesList = new List<AdminPAQCompany>();

            try
            {
                string AdminPAQPath = new GeneralConfigurationsService().Get().AdminPAQPath;

                // A missing install folder or a missing catalog file both give an empty list, not
                // an exception.
                if (!Directory.Exists(AdminPAQPath))
                {
                    return companiesList;
                }

                //El archivo mgw00001.DBF contiene catalogo de empresas, en caso de no existir la base de datos no tiene empresas.
                if (!File.Exists(AdminPAQPath + "\\mgw00001.DBF"))
                {
                    return companiesList;
                }

                // The table name mgw00001 resolves to mgw00001.DBF inside AdminPAQPath.
                DataTable companies = QueryTable(AdminPAQPath, "mgw00001");

                foreach (DataRow row in companies.Rows)
                {
                    // CIDEMPRESA must parse as an integer or the whole list fails and is rethrown
                    // below. Id 1 and lower are skipped.
                    if (int.Parse(row["CIDEMPRESA"].ToString().Trim()) > 1)//avoid return the default company
                        companiesList.Add(new AdminPAQCompany
                        {
                            CompanyId = int.Parse(row["CIDEMPRESA"].ToString().Trim()),
                            CompanyName = row["CNOMBREE01"].ToString().Trim(),
                            DataPath = row["CRUTADATOS"].ToString().Trim()
                        });
                }
            }
            catch (Exception ex)
            {
                Commons.Logger.WriteInApplicactionLog("Error al intentar obtener la lista de empresas de AdminPAQ y Factura electrónica.");
                Commons.Logger.WriteExceptionInLog(ex);
                // The original exception is kept as the inner exception, so callers can see the
                // cause.
                throw new Exception("Error al intentar obtener la lista de empresas para el respaldo.", ex);
            }

            return companiesList;
        }

        /// <summary>
        /// Each step records its own failure in the result and moves on. ProcessCompleted is false
        /// only if something outside those steps throws.
        /// </summary>
        public static async Task<CompanyBackupResult> GetBackup(int companyId, string temporalFolder, string companyDataPath, string companyName, string originalPathOfCompany, bool copyCompacCompanyFolder, CancellationToken cancellationToken)
        {
            CompanyBackupResult companyBackupResult = new CompanyBackupResult();
            // Taken once so that the Reportes, CACDD and Doctos zips share one timestamp suffix,
            // for example "-20240105-0930".
            DateTime fechaHoraRespaldo = DateTime.Now;

            try
            {
                Commons.Logger.WriteInApplicactionLog("Obteniendo la lista de archivos a respaldar");
                // The ADMINRESP.DAT path is passed in, but the filter list never depends on it.
                List<string> filesToBackup = GetFilesToBackup(companyDataPath + @"\ADMINRESP.DAT");

                string zipFilePath = temporalFolder + "\\Database.zip";

                if (!Directory.Exists(temporalFolder))
                {
                    Directory.CreateDirectory(temporalFolder);
                }

                System.Diagnostics.EventLog ev = new System.Diagnostics.EventLog();
                ev.Source = "ZalviRix Activity";
                ev.Log = "ZalviRix Activity Suppervision";

                // All matched files are copied flat into this one folder, which is then zipped as
                // Database.zip.
                string tmpFolder = Path.Combine(temporalFolder, "Database");
                foreach (string filter in filesToBackup)
                {

                    // Only the top level of the data folder is searched. A filter that matches
                    // nothing adds no files.
                    IEnumerable<string> files = Directory.EnumerateFiles(companyDataPath,
                        filter, System.IO.SearchOption.TopDirectoryOnly);

                    // CreateDirectory runs again for each filter, which does nothing when the
                    // folder already exists. If the list is empty, the folder is only created by
                    // the header copy.
                    Directory.CreateDirectory(tmpFolder);
                    foreach (string file in files)
                    {
                        // A single file that fails to copy is logged and recorded, and the
                        // remaining files are still copied.
                        try
                        {
                            CopyFiles.CopyFile(file, tmpFolder);
                        }
                        catch (Exception e)
                        {
                            string errorMessage = $"Error en el proceso de creación de respaldos de archivos de base de datos de AdminPaq, Empresa: {companyName}";
                            Commons.Logger.WriteInApplicactionLog($"{errorMessage}");
                            Commons.Logger.WriteExceptionInLog(e);

                            companyBackupResult.HadErrors = true;
                            companyBackupResult.ErrorsList.Add(new ErrorItem(errorMessage, JsonConvert.SerializeObject(e), (int)ErrorType.Uncontrolled));
                        }
                    }
                }

                try
                {
                    //Archivos Header 1 y 2
                    CopyFiles.CopyFile(System.Windows.Forms.Application.StartupPath + "\\Resources\\Header1", tmpFolder);
                    // The header files go into the same folder, so they end up inside
                    // Database.zip.
                    CopyFiles.CopyFile(System.Windows.Forms.Application.StartupPath + "\\Resources\\Header2", tmpFolder);
                }
                catch (Exception e)
                {
                    string errorMessage = $"Error en el proceso de creación de respaldos de archivos HEADER1 y 2 de base de datos de AdminPaq, Empresa: {companyName}";
                    Commons.Logger.WriteInApplicactionLog($"{errorMessage}");
                    Commons.Logger.WriteExceptionInLog(e);

                    companyBackupResult.HadErrors = true;
                    companyBackupResult.ErrorsList.Add(new ErrorItem(errorMessage, JsonConvert.SerializeObject(e), (int)ErrorType.Uncontrolled));
                }

                try
                {
                    var zipFIle = new Zip();
                    // Errors from zipping or deleting are swallowed with no log or result entry,
                    // so a missing Database.zip is never reported.
                    zipFIle.ZipFolder(tmpFolder, zipFilePath, cancellationToken);

                    // The folder is deleted only after a successful zip, so a failed zip leaves
                    // the copied files behind.
                    Directory.Delete(tmpFolder, true);
                }
                catch (Exception) { }

                //empaqueta la carpeta REPORTES de la empresa y la agrega al archivo que contiene el respaldo de la empresa.
                try
                {
                    // This strips the last path segment and uses the parent folder. For example,
                    // C:\Empresas\Emp1 becomes C:\Empresas\Reportes. If there is no backslash,
                    // Substring throws and the error is recorded.
                    string companyReportsFolderPath = companyDataPath.Substring(0, companyDataPath.LastIndexOf("\\")) + "\\" + "Reportes";
                    // zipFilePath is reused, so each zip below builds its own file name.
                    zipFilePath = temporalFolder + $"\\Reportes{fechaHoraRespaldo.ToString("-yyyyMMdd-HHmm")}.zip";

                    if (Directory.Exists(companyReportsFolderPath))
                    {
                        var zipFIle = new Zip();
                        zipFIle.ZipFolder(companyReportsFolderPath, zipFilePath, cancellationToken);
                    }
                }
                catch (Exception e)
                {
                    string errorMessage = $"Error en el proceso de creación de respaldos de carpeta REPORTES de AdminPaq, Empresa: {companyName}";
                    Commons.Logger.WriteInApplicactionLog($"{errorMessage}");
                    Commons.Logger.WriteExceptionInLog(e);

                    companyBackupResult.HadErrors = true;
                    companyBackupResult.ErrorsList.Add(new ErrorItem(errorMessage, JsonConvert.SerializeObject(e), (int)ErrorType.Uncontrolled));
                }

                try
                {
                    string companyCACDDFolderPath = companyDataPath.Substring(0, companyDataPath.LastIndexOf("\\")) + "\\" + "CACDD";
                    zipFilePath = temporalFolder + $"\\CACDD{fechaHoraRespaldo.ToString("-yyyyMMdd-HHmm")}.zip";

                    if (Directory.Exists(companyCACDDFolderPath))
                    {
                        var zipFile = new Zip();
                        // Unlike Reportes and Doctos, this folder is zipped recursively.
                        zipFile.ZipRecursiveFolder(companyCACDDFolderPath, zipFilePath, "", cancellationToken);
                    }
                }
                catch (Exception e)
                {
                    string errorMessage = $"Error en el proceso de creación de respaldos de carpeta CACDD de AdminPaq, Empresa: {companyName}";
                    Commons.Logger.WriteInApplicactionLog($"{errorMessage}");
                    Commons.Logger.WriteExceptionInLog(e);

                    companyBackupResult.HadErrors = true;
                    companyBackupResult.ErrorsList.Add(new ErrorItem(errorMessage, JsonConvert.SerializeObject(e), (int)ErrorType.Uncontrolled));
                }

                try
                {
                    // Doctos is found under originalPathOfCompany, not under the parent of the
                    // data path.
                    string companyDoctosFolderPath = originalPathOfCompany + "\\" + "Doctos";
                    zipFilePath = temporalFolder + $"\\Doctos{fechaHoraRespaldo.ToString("-yyyyMMdd-HHmm")}.zip";

                    if (Directory.Exists(companyDoctosFolderPath))
                    {
                        var zipFile = new Zip();
                        zipFile.ZipFolder(companyDoctosFolderPath, zipFilePath, cancellationToken);
                        Thread.Sleep(1000);
                    }
                }
                catch (Exception e)
                {
                    string errorMessage = $"Error en el proceso de creación de respaldos de carpeta DOCTOS de AdminPaq, Empresa: {companyName}";
                    Commons.Logger.WriteInApplicactionLog($"{errorMessage}");
                    Commons.Logger.WriteExceptionInLog(e);

                    companyBackupResult.HadErrors = true;
                    companyBackupResult.ErrorsList.Add(new ErrorItem(errorMessage, JsonConvert.SerializeObject(e), (int)ErrorType.Uncontrolled));
                }
                // Set only when every step ran, even if some of them recorded errors.
                companyBackupResult.ProcessCompleted = true;
            }
            catch (Exception e)
            {
                string errorMessage = $"Error en el proceso de creación de respaldos de AdminPaq, Empresa: {companyName}";
                Commons.Logger.WriteInApplicactionLog($"{errorMessage}");
                Commons.Logger.WriteExceptionInLog(e);

                companyBackupResult.HadErrors = true;
                companyBackupResult.ErrorsList.Add(new ErrorItem(errorMessage, JsonConvert.SerializeObject(e), (int)ErrorType.Uncontrolled));
            }

            return companyBackupResult;
        }
    }

    public class AdminPAQCompany
    {
        public int CompanyId { get; set; }

        public string CompanyName { get; set; }

        public string DataPath { get; set; }

    }
}
