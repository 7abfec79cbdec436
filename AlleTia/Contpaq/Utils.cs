/*
 * Finds SQL Server credentials for the installed accounting products and records newly found
 * companies for a backup schedule. GetConnectionInfo uses the registry to find the drive of the
 * application server directory, then reads instance, user and password from its config file.
 * RegisterAllProductCompanies picks one connection source. A non-empty connection list beats a
 * saved non-AdminPaq company, which in turn beats the config file. It then makes one pass per list
 * entry, or a single pass otherwise. Each pass queries each product's catalog and adds unsaved
 * companies to one shared list, which is handed to Companies.AddNewCompany once at the end.
 */
using AlleTia.Contpaq.Entities;
using AlleTia.Schemas;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;
using AlleTia.Commons;
using System.Linq;

namespace AlleTia.Contpaq
{
    public static class Utils
    {
        /// <summary>
        /// Reads instance, user and password from the application server's Saci.exe.config. Returns
        /// null when that file is absent. Each value is taken from the text after value=" with
        /// spaces and the closing "/&gt; removed.
        /// </summary>
        public static SqlServerConnectionInfo GetConnectionInfo()
        {
            string line;
            // This default is used when the registry key or its DIRECTORIOBASE value is missing.
            // It gives the config path "C:\Program Files (x86)\Compac\Servidor de
            // Aplicaciones\Saci.exe.config".
            var sqlServerPath = @"C:\Program Files (x86)\Compac";
            var connectionInfo = new SqlServerConnectionInfo();
            try
            {
                // The key is read under WOW6432Node, where 32-bit entries live on 64-bit Windows.
                // Any exception while opening or reading it is rethrown to the caller rather than
                // falling back to the default.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Computación en Acción, SA CV\CONTPAQ I Servidor de Aplicaciones"))
                {
                    if (key != null)
                    {
                        object baseDirectory = key.GetValue("DIRECTORIOBASE");
                        if (baseDirectory != null)
                        {
                            // GetPathRoot keeps only the drive, e.g. "D:\", so the config is
                            // looked for under the drive root.
                            sqlServerPath = Path.GetPathRoot(baseDirectory.ToString());
                        }

                    }
                }
            }
            catch (System.Exception)
            {

                throw;
            }

            // The fixed relative path is appended to whatever sqlServerPath holds, which is either
            // the default folder or the drive root from the registry.
            sqlServerPath = sqlServerPath + @"\Servidor de Aplicaciones\Saci.exe.config";

            // A null return is how callers learn there is no config source.
            // RegisterAllProductCompanies treats it as "no connection from file".
            if (File.Exists(sqlServerPath))
            {
                var file = new StreamReader(sqlServerPath);
                while ((line = file.ReadLine()) != null)
                {
                    // The three checks are independent and the loop reads to the end, so if a key
                    // appears on several lines, the last matching line wins. A field whose key
                    // never appears keeps its default value.
                    if (line.Contains("DBServerName"))
                    {
                        // The 7 skips the text value=" itself. For example, <add
                        // key="DBServerName" value="SRV\COMPAC" /> leaves SRV\COMPAC" />. Dropping
                        // spaces gives SRV\COMPAC"/>, and dropping "/> gives SRV\COMPAC.
                        var value = line.Substring(line.IndexOf("value=\"", System.StringComparison.OrdinalIgnoreCase) + 7);
                        connectionInfo.Instance = value.Replace(" ", "").Replace("\"/>", "");
                    }
                    if (line.Contains("DBUserName"))
                    {
                        var value = line.Substring(line.IndexOf("value=\"", System.StringComparison.OrdinalIgnoreCase) + 7);
                        connectionInfo.UserId = value.Replace(" ", "").Replace("\"/>", "");
                    }
                    if (line.Contains("DBPassword"))
                    {
                        var value = line.Substring(line.IndexOf("value=\"", System.StringComparison.OrdinalIgnoreCase) + 7);
                        connectionInfo.Password = value.Replace(" ", "").Replace("\"/>", "");
                    }
                }
            }
            else
            {
                return null;
            }
            return connectionInfo;
        }

        /// <summary>
        /// Finds companies of every supported product and stores those not yet saved for the
        /// schedule. Returns the count from AddNewCompany, or 0 when no connection source exists at
        /// all.
        /// </summary>
        public static int RegisterAllProductCompanies(int scheduleId, List<string> dbConnectionsList)
        {
            var runFromGroups = false;
            var savedCompaniesForThisSchedule = new List<Companies>();
            if (dbConnectionsList == null)
            {
                dbConnectionsList = new List<string>();
            }
            SqlServerConnectionInfo connectionInfo = Utils.GetConnectionInfo();
            bool createNewConnectionFromGroupsList = true;
            int connectionIndex = 0;
            // This list is loaded once and not refreshed during the loop. The per-product checks
            // below compare against it, and only the AdminPaq check also looks at companies found
            // earlier in this call.
            var savedCompanies = Companies.GetSavedCompanies(scheduleId);
            // This returns 0 when there is no config file, no list entries and no saved companies,
            // before anything else runs.
            if (connectionInfo == null && !dbConnectionsList.Any() && (savedCompanies == null || !savedCompanies.Any()))
            {
                return 0;
            }
            // A saved non-AdminPaq company's credentials take precedence over the config file.
            // AdminPaq rows keep a company id and data path in Instance and User, so they cannot
            // be used here.
            if (savedCompanies != null && savedCompanies.Any())
            {
                // The first non-AdminPaq row in the order GetSavedCompanies returns is used. Its
                // credentials replace those from the config file even when that file was found.
                var companyWithKnowServerData = savedCompanies.Where(c => c.Type != "AdminPaq").FirstOrDefault();
                if (companyWithKnowServerData != null)
                {
                    connectionInfo = new SqlServerConnectionInfo { Instance = companyWithKnowServerData.Instance, Password = companyWithKnowServerData.Password, UserId = companyWithKnowServerData.User };
                }
            }
            // A non-empty connection list overrides every other source. The loop then walks the
            // list from index 0.
            runFromGroups = dbConnectionsList != null && dbConnectionsList.Any();
            if (runFromGroups)
            {
                // Clearing connectionInfo makes the first pass below take entry 0 of the list
                // instead of the saved or config credentials.
                connectionInfo = null;
            }
            // Only AdminPaq companies saved and no other source: nothing to connect to, as above.
            if (connectionInfo == null && !runFromGroups)
            {
                return 0;
            }
            // With a two-entry list, pass 1 uses entry 0 and connectionIndex becomes 1, so the
            // loop repeats (1 < 2). Pass 2 uses entry 1, and connectionIndex becomes 2, which ends
            // the loop.
            do
            {
                // The first pass uses the list entry when running from groups. Later passes always
                // use the entry at connectionIndex.
                if (connectionInfo == null && runFromGroups || connectionIndex > 0)
                {
                    // Each entry is parsed as a connection string, for example "Data
                    // Source=SRV;User ID=sa;Password=x". An entry that cannot be parsed throws out
                    // of the method, so nothing found so far is stored.
                    var oSqlConnectionSettings = new SqlConnectionStringBuilder(dbConnectionsList[connectionIndex]);
                    var sqlServerInstance = oSqlConnectionSettings.DataSource;
                    var sqlServerUserId = oSqlConnectionSettings.UserID;
                    var sqlServerPassword = oSqlConnectionSettings.Password;
                    connectionInfo = new SqlServerConnectionInfo { Instance = sqlServerInstance, UserId = sqlServerUserId, Password = sqlServerPassword };
                }
                else
                {
                    createNewConnectionFromGroupsList = false;
                }
                connectionIndex++;

                // The loop repeats while list entries remain. An empty list gives exactly one pass
                // with connectionInfo.
                createNewConnectionFromGroupsList = connectionIndex < dbConnectionsList.Count;
                #region Contabilidad backup

                // connectionInfo cannot be null here: the early returns and the list branch ensure
                // this.
                Logger.WriteInApplicactionLog("Buscando nuevas empresas en:" + connectionInfo.Instance + ", usuario: " + connectionInfo.UserId);
                var contabilidadActualDb = "GeneralesSQL";
                // Each product is detected by its catalog database. When that database is absent,
                // the product is skipped silently for this connection.
                if (SqlServerFunctions.CheckDatabaseExists(connectionInfo.Instance, connectionInfo.UserId, connectionInfo.Password, contabilidadActualDb))
                {
                    var contabilidadCompaniesList = Contabilidad.GetCompaniesList(connectionInfo.Instance, connectionInfo.UserId, connectionInfo.Password, contabilidadActualDb);
                    if (contabilidadCompaniesList.Count > 0)
                    {
                        foreach (string company in contabilidadCompaniesList)
                        {
                            // Duplicates are checked only against companies saved before this
                            // call. The same company name found through two list entries is
                            // therefore added once per entry, each with its own instance.
                            if (savedCompanies.Any(c => c.CompanyName == company && c.Type == "Contabilidad") == false)
                            {
                                savedCompaniesForThisSchedule.Add(new Companies
                                {
                                    Instance = connectionInfo.Instance,
                                    CompanyName = company,
                                    User = connectionInfo.UserId,
                                    Password = connectionInfo.Password,
                                    Created = DateTime.Now.ToString(),
                                    Type = "Contabilidad",
                                    ScheduleId = scheduleId
                                });
                            }

                        }
                    }
                }
                #endregion Contabilidad brackup

                #region Nominas backup

                var nominasActualDb = "nomgenerales";
                var nominasCompaniesList = new List<string>();
                if (SqlServerFunctions.CheckDatabaseExists(connectionInfo.Instance, connectionInfo.UserId, connectionInfo.Password, nominasActualDb))
                {
                    // The list stays empty when nomgenerales does not exist, so the count check
                    // below skips the loop.
                    nominasCompaniesList = Nominas.GetCompaniesList(connectionInfo.Instance, connectionInfo.UserId, connectionInfo.Password);
                    if (nominasCompaniesList.Count > 0)
                    {
                        foreach (string companyName in nominasCompaniesList)
                        {
                            if (savedCompanies.Any(c => c.CompanyName == companyName && c.Type == "Nominas") == false)
                            {
                                savedCompaniesForThisSchedule.Add(new Companies
                                {
                                    Instance = connectionInfo.Instance,
                                    CompanyName = companyName,
                                    User = connectionInfo.UserId,
                                    Password = connectionInfo.Password,
                                    Created = DateTime.Now.ToString(),
                                    Type = "Nominas",
                                    ScheduleId = scheduleId
                                });
                            }
                        }
                    }
                }

                #endregion Nominas backup

                #region Comercial Premium backup

                var comercialPremiumCompanies = new List<string>();
                var comercialPremiumActualDb = "CompacWAdmin";
                if (SqlServerFunctions.CheckDatabaseExists(connectionInfo.Instance, connectionInfo.UserId, connectionInfo.Password, comercialPremiumActualDb))
                {
                    // Comercial Premium is detected through the CompacWAdmin catalog database,
                    // with the same saved-company check as the other products.
                    comercialPremiumCompanies = ComercialPremium.GetCompaniesList(connectionInfo.Instance, connectionInfo.UserId, connectionInfo.Password);
                    if (comercialPremiumCompanies.Count > 0)
                    {
                        foreach (string company in comercialPremiumCompanies)
                        {
                            if (savedCompanies.Any(c => c.CompanyName == company && c.Type == "ComercialPremium") == false)
                            {
                                savedCompaniesForThisSchedule.Add(new Companies
                                {
                                    Instance = connectionInfo.Instance,
                                    CompanyName = company,
                                    User = connectionInfo.UserId,
                                    Password = connectionInfo.Password,
                                    Created = DateTime.Now.ToString(),
                                    Type = "ComercialPremium",
                                    ScheduleId = scheduleId
                                });
                            }
                        }
                    }
                }
                #endregion Comercial Premium backup

                #region Comercial Pro brackup

                try
                {
                    // Comercial Pro has no catalog-database check. Its discovery errors are logged
                    // and swallowed, so the AdminPAQ section still runs.
                    var comercialProCompanies = ComercialPro.ListDatabases(connectionInfo.Instance, connectionInfo.UserId, connectionInfo.Password);
                    if (comercialProCompanies.Count > 0)
                    {
                        foreach (string company in comercialProCompanies)
                        {
                            // The type string here is "Comercial Pro", with a space. The other
                            // products use single-word type names, and matching against saved rows
                            // depends on the exact text.
                            if (savedCompanies.Any(c => c.CompanyName == company && c.Type == "Comercial Pro") == false)
                            {
                                savedCompaniesForThisSchedule.Add(new Companies
                                {
                                    Instance = connectionInfo.Instance,
                                    CompanyName = company,
                                    User = connectionInfo.UserId,
                                    Password = connectionInfo.Password,
                                    Created = DateTime.Now.ToString(),
                                    Type = "Comercial Pro",
                                    ScheduleId = scheduleId
                                });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteExceptionInLog(ex, "No fue posible encontrar bases de datos de Comercial PRO.");
                }

                #endregion Comercial Pro Backup

                #region AdminPaq Backup
                // AdminPAQ companies don't depend on the SQL connection, so a multi-entry list
                // re-reads them on every pass. Matching by name plus CompanyId (stored in
                // Instance) keeps already saved ones and those found in an earlier pass out.
                try //Usamos este bloque try catch para manejar posibles errores al ejecutar el servicio en 64, ya que la configuración de AdminPAQ se encuentra en el registro de WOW6432
                {
                    // The list comes from the local machine, not from connectionInfo. This is why
                    // the duplicate check below also covers companies found in earlier passes.
                    var adminPAQCompanies = AdminPAQ.GetCompaniesList();
                    if (adminPAQCompanies.Count() > 0)
                    {
                        foreach (var company in adminPAQCompanies)
                        {
                            if (savedCompanies.Concat(savedCompaniesForThisSchedule).Any(c =>
                            {
                                if (c.CompanyName == company.CompanyName)
                                {
                                    // CompanyId is compared as text with the Instance column,
                                    // where AdminPaq rows keep their id. A name match alone does
                                    // not count as a duplicate.
                                    if (company.CompanyId.ToString() == c.Instance)
                                    {
                                        return c.Type == "AdminPaq";
                                    }
                                }
                                return false;
                            }
                        ) == false)
                            {
                                // For AdminPaq, Instance holds the company id and User holds the
                                // data path.
                                savedCompaniesForThisSchedule.Add(new Companies
                                {
                                    Instance = company.CompanyId.ToString(),
                                    CompanyName = company.CompanyName,
                                    User = company.DataPath,
                                    Password = "",
                                    Created = DateTime.Now.ToString(),
                                    Type = "AdminPaq",
                                    ScheduleId = scheduleId
                                });
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // The failure is logged and the loop continues, so the companies found for the
                    // SQL-based products in this pass are still kept.
                    Logger.WriteInApplicactionLog("Error al intentar agregar empresas de AdminPAQ por ejecución del servicio en plataforma de 64 bits.");
                    Logger.WriteExceptionInLog(ex);
                }
                #endregion
            }
            while (createNewConnectionFromGroupsList);
            #region Insert to SQLite
            // Companies found in every pass are inserted in a single call after the loop ends. The
            // value returned is whatever AddNewCompany reports.
            return Companies.AddNewCompany(savedCompaniesForThisSchedule);
            #endregion Insert to SQLite
        }
    }
}
