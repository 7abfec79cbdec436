using ZalviRix.Core.Entities;
using AlleTia.Commons;
using AlleTia.Schemas.Result;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace AlleTia.Contpaq
{
    /// <summary>
    /// Class where is stored the information of a Contabilidad Company.
    /// </summary>
    public class Contabilidad : CompanyBase
    {
        /// <summary>
        /// GUID of the Company
        /// </summary>
        public string GuidCompany
        {
            get;
            set;
        }

        /// <summary>
        /// Name of the Company
        /// </summary>
        public string CompanyName
        {
            get;
            set;
        }

        /// <summary>
        /// Alias of the company
        /// </summary>
        public string Alias
        {
            get;
            set;
        }

        /// <summary>
        /// RFC of the company
        /// </summary>
        public string RFC
        {
            get;
            set;
        }


        /// <summary>
        /// Path where is the folder of the company
        /// </summary>
        public string CompanyFolderPath
        {
            get;
            private set;
        }


        /// <summary>
        /// Version of the contabilidad with which the Company was created.
        /// </summary>
        public string ContabilidadBDDVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Instance name where is located the Company
        /// </summary>
        public string InstanceName
        {
            get;
            private set;
        }

        /// <summary>
        /// SQL Server instance user for the Company
        /// </summary>
        public string SqlServerUser
        {
            get;
            private set;
        }

        /// <summary>
        /// SQL Server instance password for the Company
        /// </summary>
        public string SqlServerPassword
        {
            get;
            private set;
        }

        /// <summary>
        /// Guid of the ADD
        /// </summary>
        public string GuidAdd
        {
            get;
            private set;
        }

        /// <summary>
        /// Database name of the Contabilidad company
        /// </summary>
        public string DataBaseName
        {
            get;
            private set;
        }



        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instanceName">SQL Instance</param>
        /// <param name="companyName">Company name</param>
        /// <param name="userInstance">User to connect in server instance.</param>
        /// <param name="passwordInstance">Password to connect in server instance.</param>
        public Contabilidad(string instanceName, string companyName, string userInstance, string passwordInstance)
        {
            InstanceName = instanceName;
            SqlServerUser = userInstance;
            SqlServerPassword = passwordInstance;

            //Check if contabilidad database exists.
            try
            {
                // Only the first matching AliasBDD is used. With no matching company, First throws
                // InvalidOperationException, which propagates out of the constructor.
                DataBaseName = GetCompanyDbName(instanceName, companyName, userInstance, passwordInstance).First();


            }
            catch (Exception)
            { throw; }
            CompanyName = companyName;
            try
            {
                GetCompanyInfo(instanceName, DataBaseName, userInstance, passwordInstance);
            }
            catch (Exception)
            { throw; }
        }

        /// <summary>
        /// This overload skips the lookup in ListaEmpresas and trusts the given database name.
        /// Failures are wrapped with that database name in the message.
        /// </summary>
        public Contabilidad(string instanceName, string dataBaseName, string userInstance, string passwordInstance, string companyName)
        {
            InstanceName = instanceName;
            SqlServerUser = userInstance;
            SqlServerPassword = passwordInstance;
            DataBaseName = dataBaseName;
            CompanyName = companyName;
            try
            {
                GetCompanyInfo(instanceName, DataBaseName, userInstance, passwordInstance);
            }
            catch (Exception ex)
            { throw new Exception("Error al intentar obtener información de la base de datos: " + dataBaseName + " de contabilidad.", ex); }
        }


        /// <summary>
        /// Get the information of the Contabilidad Company.
        /// </summary>
        /// <param name="instanceName">Instance of SQL Server</param>
        /// <param name="databaseName">Database name of the Contabilidad</param>
        /// <param name="userInstance">User to connect in server instance.</param>
        /// <param name="passwordInstance">Password to connect in server instance.</param>
        private void GetCompanyInfo(string instanceName, string databaseName, string userInstance, string passwordInstance)
        {
            try
            {
                // Only the first row of Parametros is read. An empty table makes Rows[0] throw.
                System.Data.DataTable dt = SqlServerFunctions.ReaderCommand("select * from Parametros", instanceName, userInstance, passwordInstance, databaseName);

                GuidCompany = dt.Rows[0]["GuidEmpresa"]?.ToString();
                ContabilidadBDDVersion = dt.Rows[0]["VersionBDD"]?.ToString();
                RFC = dt.Rows[0]["RFC"]?.ToString();
                GuidAdd = dt.Rows[0]["GuidDSL"]?.ToString();
                // RutaRespaldo feeds CompanyFolderPath, which the folder backup later zips.
                CompanyFolderPath = dt.Rows[0]["RutaRespaldo"]?.ToString();
            }
            catch (Exception)
            { throw; }
        }

        /// <summary>
        /// Gets the company name from the company list
        /// </summary>
        /// <param name="instanceName">Instance of SQL Server</param>
        /// <param name="companyName">Company name</param>
        /// <param name="userInstance">User to connect in server instance.</param>
        /// <param name="passwordInstance">Password to connect in server instance.</param>
        /// <returns></returns>
        public static List<string> GetCompanyDbName(string instanceName, string companyName, string userInstance, string passwordInstance)
        {
            List<string> ret = new List<string>();
            try
            {
                // Single quotes are doubled so a name such as O'Brien stays one string literal in
                // the query. A null companyName becomes an empty string.
                string query = string.Format("select AliasBDD from ListaEmpresas Where Nombre = '{0}'", companyName?.Replace("'", "''"));
                // ListaEmpresas is read from the GeneralesSQL database. Several rows can share a
                // name, so every alias is returned.
                DataTable dataTable = SqlServerFunctions.ReaderCommand(query, instanceName, userInstance, passwordInstance, "GeneralesSQL");
                foreach (DataRow row in dataTable.Rows)
                {
                    ret.Add(row["AliasBDD"].ToString());
                }
                return ret;
            }
            catch (Exception)
            { throw; }
        }

        /// <summary>
        /// Method to create the backup of the contabilidad
        /// </summary>
        /// <param name="temporalFolder">Path where the file will be created.</param>
        /// <returns>Result of the backup process, with the errors found.</returns>
        public async Task<CompanyBackupResult> CreateContabilidadBackup(string temporalFolder, bool createCompacCompanyFolder)
        {
            CompanyBackupResult backupResult = new CompanyBackupResult();
            try
            {
                //Verify that database exists
                DateTime fechaHoraRespaldo = DateTime.Now;


                // A missing company database ends the run early with ProcessCompleted left false,
                // before any folder is created or any shared database is backed up.
                if (!SqlServerFunctions.CheckDatabaseExists(InstanceName, SqlServerUser, SqlServerPassword, DataBaseName))
                {
                    Logger.WriteInApplicactionLog("Error: " + string.Format("La base de datos {0} no existe", DataBaseName));
                    backupResult.HadErrors = true;
                    backupResult.ErrorsList.Add(new ErrorItem("Crear respaldo de empresa de contabilidad", "Error: " + string.Format("La base de datos {0} no existe", DataBaseName), TypeMessage.ERROR));


                    return backupResult;
                }
                if (!Directory.Exists(temporalFolder))
                {
                    Directory.CreateDirectory(temporalFolder);
                }

                List<string> DatabasesBackupsPathList = new List<string>();
                // The suffix is the part of InstanceName after the last backslash, upper-cased.
                // For example, "SERVER\compac" gives "...Instancia COMPAC_Contabilidad", and a
                // name without a backslash is used whole because LastIndexOf returns -1. The
                // folder sits next to temporalFolder, not inside it, so every company on the same
                // instance shares it.
                string folderRespaldoContabilidad = Directory.GetParent(temporalFolder).ToString() + "\\Complementos de respaldo Instancia " + InstanceName.Substring(InstanceName.LastIndexOf("\\") + 1, InstanceName.Length - InstanceName.LastIndexOf("\\") - 1).ToUpper() + "_Contabilidad";


                //Create respaldo de GeneralesSQL y DB_Directory, ADD_Catalogos del DST donde esta la empresa


                //Create backup por carpetas
                //GeneralesSQL

                SqlServerBackupResult resultGeneralesSQL;

                string backupResultPath = "";
                // The shared databases are backed up once per instance. If the zip already exists
                // in the shared folder from an earlier company, this step is skipped and nothing
                // is added to DatabasesBackupsPathList for it.
                if (!File.Exists(folderRespaldoContabilidad + "\\" + "GeneralesSQL.zip"))
                {
                    resultGeneralesSQL = await SqlServerFunctions.GetBackUpAsync(InstanceName, "GeneralesSQL", SqlServerUser, SqlServerPassword, folderRespaldoContabilidad, "GeneralesSQL", "", "", "");
                    if (!string.IsNullOrEmpty(resultGeneralesSQL.FilePathResult))
                    {
                        //Function to Zip Backup file.
                        // An empty zip path means zipping failed. In that case the raw .bak is
                        // kept and listed instead, so it is only deleted once a zip exists.
                        backupResultPath = Zip.ZipBackupFile(new FileInfo(resultGeneralesSQL.FilePathResult));
                        if (!string.IsNullOrEmpty(backupResultPath))
                        {
                            File.Delete(resultGeneralesSQL.FilePathResult);
                        }
                        else
                        {
                            backupResultPath = resultGeneralesSQL.FilePathResult;
                        }

                        DatabasesBackupsPathList.Add(backupResultPath);
                    }
                }
                //DB_Directory
                if (!File.Exists(folderRespaldoContabilidad + "\\" + "DB_Directory.zip"))
                {
                    SqlServerBackupResult resultDirectorySQL = await SqlServerFunctions.GetBackUpAsync(InstanceName, "DB_Directory", SqlServerUser, SqlServerPassword, folderRespaldoContabilidad, "DB_Directory", "", "", "");
                    if (!string.IsNullOrEmpty(resultDirectorySQL.FilePathResult))
                    {
                        //Function to Zip Backup file.
                        backupResultPath = Zip.ZipBackupFile(new FileInfo(resultDirectorySQL.FilePathResult));
                        if (!string.IsNullOrEmpty(backupResultPath))
                        {
                            File.Delete(resultDirectorySQL.FilePathResult);
                        }
                        else
                        {
                            backupResultPath = resultDirectorySQL.FilePathResult;
                        }
                        DatabasesBackupsPathList.Add(backupResultPath);
                    }
                }
                //ADD_Catalogos
                if (!File.Exists(folderRespaldoContabilidad + "\\" + "ADD_Catalogos.zip"))
                {
                    SqlServerBackupResult resultADDCatalogoSQL = await SqlServerFunctions.GetBackUpAsync(InstanceName, "ADD_Catalogos", SqlServerUser, SqlServerPassword, folderRespaldoContabilidad, "ADD_Catalogos", "", "", "");
                    if (!string.IsNullOrEmpty(resultADDCatalogoSQL.FilePathResult))
                    {
                        //Function to Zip Backup file.
                        backupResultPath = Zip.ZipBackupFile(new FileInfo(resultADDCatalogoSQL.FilePathResult));
                        if (!string.IsNullOrEmpty(backupResultPath))
                        {
                            File.Delete(resultADDCatalogoSQL.FilePathResult);
                        }
                        else
                        {
                            backupResultPath = resultADDCatalogoSQL.FilePathResult;
                        }
                        DatabasesBackupsPathList.Add(backupResultPath);
                    }
                }



                //Database
                SqlServerBackupResult resultBackupDataBase;
                // The file name is CompanyName plus the local start time, so two runs within the
                // same minute produce the same name. For example, "Acme" at 14:05 on 3 Feb 2024
                // gives "Acme-20240203-1405". Unlike the shared databases, this backup is not
                // zipped here.
                resultBackupDataBase = await SqlServerFunctions.GetBackUpAsync(InstanceName, DataBaseName, SqlServerUser, SqlServerPassword, temporalFolder, CompanyName + fechaHoraRespaldo.ToString("-yyyyMMdd-HHmm"), CompanyName, "CT", ContabilidadBDDVersion);
                if (!string.IsNullOrEmpty(resultBackupDataBase.FilePathResult))
                {
                    DatabasesBackupsPathList.Add(resultBackupDataBase.FilePathResult);
                }



                //Verify that add exists.
                if (!string.IsNullOrEmpty(GuidAdd))
                {


                    bool checkIfAddExist = CompanyBase.VerifyIfAddExist(GuidAdd, InstanceName, DataBaseName, SqlServerUser, SqlServerPassword);
                    if (!checkIfAddExist)
                    {
                        backupResult.HadErrors = true;
                        backupResult.ErrorsList.Add(new ErrorItem("No se encontraron las bases de datos del ADD para de la empresa " + CompanyName + "de Contabilidad.", "", TypeMessage.ERROR));
                    }
                    else
                    {

                        var resultCreateADD = await SqlServerBackupOperations.CreateADDBackupFromSQLServer(new Guid(GuidAdd), fechaHoraRespaldo, InstanceName, DataBaseName, SqlServerUser, SqlServerPassword, temporalFolder, CompanyName, RFC);

                        // ADD errors are copied into this result without stopping the run, so the
                        // folder backup still follows.
                        if (resultCreateADD.ErrorsList.Count > 0)
                        {
                            foreach (ErrorItem errorItem in resultCreateADD.ErrorsList)
                            {
                                backupResult.HadErrors = true;
                                backupResult.ErrorsList.Add(errorItem);
                            }
                        }
                    }
                }
                //CRear respaldo de la carpeta de la empresa
                if (!string.IsNullOrEmpty(CompanyFolderPath) & createCompacCompanyFolder)
                {
                    try
                    {
                        // Folder backup failures are recorded here rather than rethrown, so
                        // ProcessCompleted is still set.
                        CreateFolderCompanyBackup(temporalFolder + "\\Complementos de respaldo");
                    }
                    catch (Exception ex)
                    {
                        backupResult.HadErrors = true;
                        backupResult.ErrorsList.Add(new ErrorItem("Error al crear el respaldo de carpeta de la empresa " + CompanyName + " de contabilidad.", JsonConvert.SerializeObject(ex), TypeMessage.ERROR));
                    }
                }

                // ProcessCompleted is reached only when nothing threw. It can be true while
                // HadErrors is also true.
                backupResult.ProcessCompleted = true;
            }
            catch (Exception ex)
            {
                // Any unexpected exception ends the run, is logged, and is returned as an error
                // item rather than thrown to the caller.
                string errorMessage = string.Format("Se detectó un impedimento para la creación del respaldo de la empresa \"{0}\" de contabilidad.", CompanyName);

                Logger.WriteInApplicactionLog(errorMessage + Environment.NewLine + "Error: " + ex.Message + JsonConvert.SerializeObject(ex));
                backupResult.HadErrors = true;
                backupResult.ErrorsList.Add(new ErrorItem(errorMessage, JsonConvert.SerializeObject(ex), TypeMessage.ERROR));
            }

            return backupResult;
        }

        /// <summary>
        /// Refresh the list of companies
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="user"></param>
        /// <param name="password"></param>
        /// <param name="databaseName"></param>
        /// <returns></returns>
        public static List<string> GetCompaniesList(string instance, string user, string password, string databaseName)
        {
            // The Nombre column is read as a string, and rows holding NULL give null entries.
            return SqlServerFunctions.ReaderCommand("Select * from listaempresas order by Nombre", instance, user, password, databaseName)
                                    .AsEnumerable()
                                    .Select(dataRow => dataRow.Field<string>("Nombre"))
                                    .ToList();
        }


        /// <summary>
        /// Method to create a zip where is stored the XML files and Headboards of the company.
        /// </summary>
        /// <param name="destinationFolder">Path where the file will be created</param>
        /// <returns></returns>
        public string CreateFolderCompanyBackup(string destinationFolder)
        {
            string zipfilepath = string.Empty;
            try
            {
                if (Directory.Exists(CompanyFolderPath))
                {
                    Directory.CreateDirectory(destinationFolder);
                    Zip zipObj = new Zip();
                    // Files ending in .bak are passed as an exclusion list. The zip is named after
                    // the company folder's last segment. The cancellation token is a fresh default
                    // one, so it is never cancelled.
                    zipfilepath = zipObj.ZipFolder(CompanyFolderPath, destinationFolder + "\\" + new DirectoryInfo(CompanyFolderPath).Name + ".zip", new System.Threading.CancellationToken(), new List<string>() { ".bak" });

                }
            }
            catch { throw; }
            return zipfilepath;
        }
    }
}
