using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ZalviRix.Core.Entities;
using AlleTia.Commons;
using AlleTia.Schemas.Result;
using Newtonsoft.Json;

namespace AlleTia.Contpaq
{
    public class Contabilidad : CompanyBase
    {
        public string GuidCompany
        {
            get; set;
        }
        public string CompanyName
        {
            get; set;
        }
        public string Alias
        {
            get; set;
        }
        public string RFC
        {
            get; set;
        }
        public string CompanyFolderPath
        {
            get; private set;
        }

        public string ContabilidadBDDVersion
        {
            get; set;
        }

        public string InstanceName
        {
            get;
            private set;
        }
        public string SqlServerUser
        {
            get;
            private set;
        }
        public string SqlServerPassword
        {
            get;
            private set;
        }

        public string GuidAdd 
        {
            get;
            private set;
        }
        public string DataBaseName
        {
            get;
            private set;
        }

        /// <summary>
        /// Resolves the database name from the company display name through ListaEmpresas in
        /// GeneralesSQL. First() throws when no row matches, and when several rows share the name,
        /// the first row returned wins.
        /// </summary>
        public Contabilidad(string instanceName, string companyName, string userInstance, string passwordInstance)
        {
            InstanceName = instanceName;
            SqlServerUser = userInstance;
            SqlServerPassword = passwordInstance;

            try
            {
                DataBaseName = GetCompanyDbName(instanceName, companyName, userInstance, passwordInstance).First();
            }
            catch (Exception)
            {
                throw;
            }

            CompanyName = companyName;
            try
            {
                GetCompanyInfo(instanceName, DataBaseName, userInstance, passwordInstance);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Use when the database name is already known. A failure reading Parametros is wrapped
        /// with the database name.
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
            {

                throw new Exception("Error al intentar obtener información de la base de datos: " + dataBaseName + " de contabilidad.", ex);
            }

        }

        /// <summary>
        /// Loads company metadata from the first Parametros row. It throws when the table is empty,
        /// and a NULL column becomes an empty string.
        /// </summary>
        private void GetCompanyInfo(string instanceName, string databaseName, string userInstance, string passwordInstance)
        {
            try
            {
                DataTable dataSql = SqlServerFunctions.ReaderCommand("select * from Parametros", instanceName, userInstance, passwordInstance, databaseName);

                GuidCompany = dataSql.Rows[0]["GuidEmpresa"].ToString();
                ContabilidadBDDVersion = dataSql.Rows[0]["VersionBDD"].ToString();
                RFC = dataSql.Rows[0]["RFC"].ToString();
                GuidAdd = dataSql.Rows[0]["GuidDSL"].ToString();
                // RutaRespaldo becomes CompanyFolderPath, the folder that
                // CreateFolderCompanyBackup zips.
                CompanyFolderPath = dataSql.Rows[0]["RutaRespaldo"].ToString();
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static List<string> GetCompanyDbName(string instanceName, string companyName, string userInstance, string passwordInstance)
        {
            List<String> companyDbName = new List<string>();
            try
            {
                // The company name is embedded as a literal with quotes doubled. A null name
                // searches for an empty name.
                DataTable dataSql = SqlServerFunctions.ReaderCommand($"select AliasBDD from ListaEmpresas Where Nombre = '{(companyName ?? "").Replace("'", "''")}'", instanceName, userInstance, passwordInstance, "GeneralesSQL");

                foreach (DataRow dataRow in dataSql.Rows)
                {
                    companyDbName.Add(dataRow["AliasBDD"].ToString());
                }
                return companyDbName;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Crea el respaldo de una empresa de contabilidad.
        /// </summary>
        public async Task<CompanyBackupResult> CreateContabilidadBackup(String temporalFolder, bool createCompacCompanyFolder)
        {
            CompanyBackupResult contabilidadBackupResult = new CompanyBackupResult();
            try
            {
                DateTime fechaHoraRespaldo = DateTime.Now;
                // A missing database ends the backup early with an error and leaves
                // ProcessCompleted false.
                if (!SqlServerFunctions.CheckDatabaseExists(InstanceName, SqlServerUser, SqlServerPassword, DataBaseName))
                {
                    Logger.WriteInApplicactionLog("Error: " + $"La base de datos {DataBaseName} no existe");
                    contabilidadBackupResult.HadErrors = true;
                    contabilidadBackupResult.ErrorsList.Add(new ErrorItem("Crear respaldo de empresa de contabilidad", "Error: " + $"La base de datos {DataBaseName} no existe", Enums.ErrorType.ApplicationError));
                    return contabilidadBackupResult;
                }
                if (!Directory.Exists(temporalFolder))
                {
                    Directory.CreateDirectory(temporalFolder);
                }

                List<String> DatabasesBackupsPathList = new List<String>();
                // Shared catalogs go to a sibling of temporalFolder named after the instance part
                // following the last backslash, in upper case. For example, "PC\COMPAC" gives
                // "...\Complementos de respaldo Instancia COMPAC_Contabilidad"; an instance
                // without a backslash uses the whole name.
                String folderRespaldoContabilidad = Directory.GetParent(temporalFolder).ToString() + @"\Complementos de respaldo Instancia " + this.InstanceName.Substring(this.InstanceName.LastIndexOf("\\") + 1, this.InstanceName.Length - this.InstanceName.LastIndexOf("\\") - 1).ToUpper() + "_Contabilidad";
                // GeneralesSQL, DB_Directory and ADD_Catalogos are shared by all companies. An
                // existing zip skips that catalog, so backing up several companies into the same
                // parent folder produces each catalog once.
                if (!File.Exists(folderRespaldoContabilidad + ("\\" + "GeneralesSQL.zip")))
                {
                    SqlServerBackupResult respaldoPreviamente = await SqlServerFunctions.GetBackUpAsync(this.InstanceName, "GeneralesSQL", SqlServerUser, SqlServerPassword, folderRespaldoContabilidad, "GeneralesSQL", "", "", "");
                    if (!String.IsNullOrEmpty(respaldoPreviamente.FilePathResult))
                    {
                        string ruta = String.Empty;
                        // When zipping succeeds, the raw .bak is deleted. When it yields no path,
                        // the unzipped .bak is listed instead.
                        ruta = AlleTia.Commons.Zip.ZipBackupFile(new FileInfo(respaldoPreviamente.FilePathResult));

                        if (!String.IsNullOrEmpty(ruta))
                        {
                            File.Delete(respaldoPreviamente.FilePathResult);
                        }
                        else
                        {
                            ruta = respaldoPreviamente.FilePathResult;
                        }
                        DatabasesBackupsPathList.Add(ruta);
                    }
                }
                if (!File.Exists(folderRespaldoContabilidad + ("\\" + "DB_Directory.zip")))
                {
                    SqlServerBackupResult respaldoPreviamente = await SqlServerFunctions.GetBackUpAsync(this.InstanceName, "DB_Directory", SqlServerUser, SqlServerPassword, folderRespaldoContabilidad, "DB_Directory", "", "", "");
                    if (!String.IsNullOrEmpty(respaldoPreviamente.FilePathResult))
                    {
                        string ruta = String.Empty;
                        ruta = AlleTia.Commons.Zip.ZipBackupFile(new FileInfo(respaldoPreviamente.FilePathResult));

                        if (!String.IsNullOrEmpty(ruta))
                        {
                            File.Delete(respaldoPreviamente.FilePathResult);
                        }
                        else
                        {
                            ruta = respaldoPreviamente.FilePathResult;
                        }
                        DatabasesBackupsPathList.Add(ruta);
                    }
                }
                if (!File.Exists(folderRespaldoContabilidad + ("\\" + "ADD_Catalogos.zip")))
                {
                    SqlServerBackupResult respaldoPreviamente = await SqlServerFunctions.GetBackUpAsync(this.InstanceName, "ADD_Catalogos", SqlServerUser, SqlServerPassword, folderRespaldoContabilidad, "ADD_Catalogos", "", "", "");
                    if (!String.IsNullOrEmpty(respaldoPreviamente.FilePathResult))
                    {
                        string ruta = String.Empty;
                        ruta = AlleTia.Commons.Zip.ZipBackupFile(new FileInfo(respaldoPreviamente.FilePathResult));

                        if (!String.IsNullOrEmpty(ruta))
                        {
                            File.Delete(respaldoPreviamente.FilePathResult);
                        }
                        else
                        {
                            ruta = respaldoPreviamente.FilePathResult;
                        }
                        DatabasesBackupsPathList.Add(ruta);
                    }
                }

                // The file name gets a minute-resolution timestamp, for example
                // "Empresa-20240131-1405". The company name, "CT" and the database version are
                // passed as extra backup arguments.
                SqlServerBackupResult respaldoDatosContpaq = await SqlServerFunctions.GetBackUpAsync(this.InstanceName, this.DataBaseName, this.SqlServerUser, this.SqlServerPassword, temporalFolder, this.CompanyName + fechaHoraRespaldo.ToString("-yyyyMMdd-HHmm"), this.CompanyName, "CT", this.ContabilidadBDDVersion);
                if (!String.IsNullOrEmpty(respaldoDatosContpaq.FilePathResult))
                {
                    DatabasesBackupsPathList.Add(respaldoDatosContpaq.FilePathResult);
                }

                // An empty GuidDSL skips the ADD backup. A non-empty value that is not a valid
                // GUID makes new Guid throw, which the outer catch records.
                if (!String.IsNullOrEmpty(GuidAdd))
                {
                    if (!VerifyIfAddExist(GuidAdd, InstanceName, this.DataBaseName, SqlServerUser, SqlServerPassword))
                    {
                        contabilidadBackupResult.HadErrors = true;
                        contabilidadBackupResult.ErrorsList.Add(new ErrorItem("No se encontraron las bases de datos del ADD para de la empresa " + CompanyName + "de Contabilidad.", "", Enums.ErrorType.ApplicationError));
                    }
                    else
                    {
                        var resultAddRespaldo = await SqlServerBackupOperations.CreateADDBackupFromSQLServer(new Guid(GuidAdd), fechaHoraRespaldo, InstanceName, DataBaseName, SqlServerUser, SqlServerPassword, temporalFolder, this.CompanyName, this.RFC);
                        // Any error from the ADD backup marks the whole result as failed.
                        foreach (var errorItem in resultAddRespaldo.ErrorsList)
                        {
                            contabilidadBackupResult.HadErrors = true;
                            contabilidadBackupResult.ErrorsList.Add(errorItem);
                        }
                    }
                }
                // Uses &, so both operands are evaluated; the zip runs only when both are true. A
                // zip failure is recorded without aborting the rest.
                if (!String.IsNullOrEmpty(CompanyFolderPath) & createCompacCompanyFolder)
                {
                    try
                    {
                        CreateFolderCompanyBackup(temporalFolder + @"\Complementos de respaldo");
                    }
                    catch (Exception ex)
                    {
                        contabilidadBackupResult.HadErrors = true;
                        contabilidadBackupResult.ErrorsList.Add(new ErrorItem("Error al crear el respaldo de carpeta de la empresa " + CompanyName + " de contabilidad.", JsonConvert.SerializeObject(ex), Enums.ErrorType.ApplicationError));
                    }
                }
                contabilidadBackupResult.ProcessCompleted = true;

            }
            catch (Exception ex)
            {
                string errorString = $"Se detectó un impedimento para la creación del respaldo de la empresa \"{this.CompanyName}\" de contabilidad.";
                Logger.WriteInApplicactionLog(errorString + Environment.NewLine + "Error: " + ex.Message + JsonConvert.SerializeObject(ex));
                contabilidadBackupResult.HadErrors = true;
                contabilidadBackupResult.ErrorsList.Add(new ErrorItem(errorString, JsonConvert.SerializeObject(ex), Enums.ErrorType.ApplicationError));

            }
            return contabilidadBackupResult;
        }

        /// <summary>
        /// Returns every company name from listaempresas in the given database, ordered by Nombre.
        /// The Nombre column must be a string, otherwise Field&lt;string&gt; throws.
        /// </summary>
        public static List<string> GetCompaniesList(string instance, string user, string password, string databaseName)
        {
            return SqlServerFunctions.ReaderCommand("Select * from listaempresas order by Nombre", instance, user, password, databaseName).AsEnumerable().Select(dataRow => dataRow.Field<string>("Nombre")).ToList();
        }
        /// <summary>
        /// Zips CompanyFolderPath into destinationFolder, passing ".bak" to ZipFolder without a
        /// cancellation token. Does nothing when the folder is missing, and always returns an empty
        /// string.
        /// </summary>
        public String CreateFolderCompanyBackup(String destinationFolder)
        {
            String returnMessage = String.Empty;

            try
            {
                if (Directory.Exists(CompanyFolderPath))
                {
                    Directory.CreateDirectory(destinationFolder);
                    Zip zipObj = new Zip();
                    zipObj.ZipFolder(CompanyFolderPath, destinationFolder + "\\" + new DirectoryInfo(CompanyFolderPath).Name + ".zip", default, new List<string>() { ".bak"});
                }

            }
            catch
            {
                throw;
            }
            return returnMessage;
        }
    }
}
