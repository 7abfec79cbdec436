/*
 * Finds MySQL and MariaDB server instances on a Windows machine and describes each one as an
 * Instances record with type, executable path, port, file version, status and source. There are
 * three scans: running mysqld.exe processes through WMI, installed Windows services, and the
 * HKLM\SOFTWARE\MySQL AB registry key. DetectInstances uses only the process scan. A port is taken
 * from a --defaults-file argument on the command line, or else from a my.ini or my.cnf found next
 * to or above the bin directory, and is "3306" when neither gives one. ObtenerBasesDeDatos
 * connects with the given credentials and returns the databases that are not system schemas.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using Microsoft.Win32;
using ZalviRix.Core.Models.MySql;
using MySql.Data.MySqlClient;
using System.Management;
using System.Text.RegularExpressions;

namespace ZalviRix.Databases.MySQL
{
    public static class MySqlInstance
    {
        /// <summary>
        /// Keeps the first process for each port. Two mysqld processes that report the same port
        /// collapse into one entry, and that includes two that both fell back to "3306".
        /// </summary>
        public static List<Instances> DetectInstances()
        {
            // Solo procesos activos en memoria
            var processList = DetectFromWmiProcesses();
            var uniqueProcessList = processList
                .GroupBy(p => p.Port.ToLowerInvariant())
                .Select(g => g.First())
                .ToList();

            var result = new List<Instances>();
            result.AddRange(uniqueProcessList);

            return result;
        }

        /// <summary>
        /// Matches services whose names start with MySQL or MariaDB, ignoring case. For example,
        /// "MySQL80" gives type MySQL and "MariaDB" gives type MariaDB. A service is skipped when
        /// its ImagePath does not resolve to an existing file. Status is the
        /// ServiceControllerStatus text, such as "Running" or "Stopped".
        /// </summary>
        public static List<Instances> DetectFromServices()
        {
            var result = new List<Instances>();
            foreach (var svc in ServiceController.GetServices())
            {
                if (svc.ServiceName.StartsWith("MySQL", StringComparison.OrdinalIgnoreCase) ||
                    svc.ServiceName.StartsWith("MariaDB", StringComparison.OrdinalIgnoreCase))
                {
                    string exePath = GetServiceExecutablePath(svc.ServiceName);
                    string type = svc.ServiceName.StartsWith("MariaDB", StringComparison.OrdinalIgnoreCase) ? "MariaDB" : "MySQL";

                    if (!string.IsNullOrEmpty(exePath) && File.Exists(exePath))
                    {
                        result.Add(new Instances
                        {
                            Type = type,
                            ServiceOrProcessName = svc.ServiceName,
                            ExecutablePath = exePath,
                            Port = GetPortFromService(svc.ServiceName, exePath),
                            Version = GetFileVersion(exePath),
                            Status = svc.Status.ToString(),
                            Source = "Service"
                        });
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Any exception ends the scan and returns the processes collected so far. Processes whose
        /// ExecutablePath WMI does not report are skipped.
        /// </summary>
        public static List<Instances> DetectFromWmiProcesses()
        {
            var result = new List<Instances>();
            try
            {
                var query = "SELECT * FROM Win32_Process WHERE Name='mysqld.exe'";
                var searcher = new ManagementObjectSearcher(query);
                var processes = searcher.Get();

                foreach (ManagementObject proc in processes)
                {
                    string? exePath = proc["ExecutablePath"]?.ToString();
                    if (!string.IsNullOrEmpty(exePath))
                    {
                        // The test is case-sensitive, so a path containing "mariadb" in lowercase
                        // is typed as MySQL.
                        string type = exePath.Contains("MariaDB") ? "MariaDB" : "MySQL";
                        int pid = Convert.ToInt32(proc["ProcessId"]);
                        result.Add(new Instances
                        {
                            Type = type,
                            ServiceOrProcessName = Path.GetFileNameWithoutExtension(exePath),
                            ExecutablePath = exePath,
                            Port = GetPortFromConfig(pid, exePath),
                            Version = GetFileVersion(exePath),
                            Status = "Running",
                            Source = "Process"
                        });
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Each subkey of MySQL AB is treated as one installation. Its Location value is expected
        /// to hold bin\mysqld.exe, and every entry found this way is typed MySQL. An exception
        /// partway through returns the entries already added.
        /// </summary>
        public static List<Instances> DetectFromRegistry()
        {
            var result = new List<Instances>();
            try
            {
                using var mysqlKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MySQL AB");
                if (mysqlKey != null)
                {
                    foreach (var subkeyName in mysqlKey.GetSubKeyNames())
                    {
                        using var instanceDataKey = mysqlKey.OpenSubKey(subkeyName);
                        var location = instanceDataKey?.GetValue("Location")?.ToString();
                        if (!string.IsNullOrEmpty(location))
                        {
                            string exePath = Path.Combine(location, "bin", "mysqld.exe");
                            if (File.Exists(exePath))
                            {
                                result.Add(new Instances
                                {
                                    Type = "MySQL",
                                    ServiceOrProcessName = subkeyName,
                                    ExecutablePath = exePath,
                                    // A registered installation has no process to read a
                                    // command line from: only its config files are read.
                                    Port = GetPortFromConfig(null, exePath),
                                    Version = GetFileVersion(exePath),
                                    Status = "Unknown",
                                    Source = "Registry"
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Returns an empty string when the service key or its ImagePath is missing or when
        /// anything throws. A quoted path with no closing quote makes IndexOf return -1 and
        /// Substring throw, so it also ends here as an empty string.
        /// </summary>
        private static string GetServiceExecutablePath(string serviceName)
        {
            try
            {
                using var key = Registry.LocalMachine.OpenSubKey($@"SYSTEM\CurrentControlSet\Services\{serviceName}");
                if (key != null)
                {
                    string? imagePath = key.GetValue("ImagePath")?.ToString();
                    if (!string.IsNullOrEmpty(imagePath))
                    {
                        // A quoted executable is taken up to its closing quote, so "C:\x\mysqld.exe"
                        // --defaults-file=... becomes C:\x\mysqld.exe; an unquoted one is cut at the
                        // first " --".
                        imagePath = imagePath.StartsWith("\"") ? imagePath.Substring(1, imagePath.IndexOf('\"', 1) - 1) : imagePath;
                        // For a quoted path there are no arguments left, so this split changes
                        // nothing. For an unquoted one, "C:\mysql\bin\mysqld.exe
                        // --defaults-file=x" becomes "C:\mysql\bin\mysqld.exe". An unquoted path
                        // with no " --" is returned whole.
                        var splitted = imagePath.Split(new[] { " --" }, StringSplitOptions.None);
                        return splitted[0];
                    }
                }
            }
            catch { }
            return string.Empty;
        }

        /// <summary>
        /// Returns "Unknown" only when the file is missing. FileVersion itself can be null when the
        /// executable has no version resource.
        /// </summary>
        private static string GetFileVersion(string path)
        {
            if (File.Exists(path))
            {
                var info = FileVersionInfo.GetVersionInfo(path);
                return info.FileVersion;
            }
            return "Unknown";
        }

        /// <summary>
        /// Works in three steps. It reads the process command line (skipped when processId is
        /// null), falls back to the config files near the executable, and then reads the [mysqld]
        /// section. The regex accepts --defaults-file="C:\a b\my.ini", giving group 1 as C:\a
        /// b\my.ini, and --defaults-file=C:\x\my.ini, giving group 2. The first matching process
        /// row wins.
        /// </summary>
        private static string GetPortFromConfig(int? processId, string mysqldPath)
        {
            try
            {
                // Buscar CommandLine del proceso con WMI
                string? configPath = null;
                if (processId != null)
                {
                    var searcher = new ManagementObjectSearcher($"SELECT CommandLine FROM Win32_Process WHERE ProcessId = {processId}");
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        var commandLine = mo["CommandLine"]?.ToString() ?? "";
                        // Buscar la ruta del archivo de configuración
                        var match = Regex.Match(commandLine, @"--defaults-file=(?:""([^""]+)""|(\S+))");
                        if (match.Success)
                        {
                            configPath = match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value;
                            break;
                        }
                    }
                }

                // Fallback: buscar my.ini/my.cnf a partir de la ruta del exe
                if (string.IsNullOrEmpty(configPath))
                {
                    // Candidates are tried in order, parent directory first. For
                    // C:\mysql\bin\mysqld.exe that is C:\mysql\bin\..\my.ini, then ..\my.cnf, then
                    // the same two names inside bin. If none exists, configPath stays null.
                    string? binDir = Path.GetDirectoryName(mysqldPath);
                    configPath = new[]
                    {
                        Path.Combine(binDir, "..\\my.ini"),
                        Path.Combine(binDir, "..\\my.cnf"),
                        Path.Combine(binDir, "my.ini"),
                        Path.Combine(binDir, "my.cnf")
                    }.FirstOrDefault(File.Exists);
                }

                // Leer el archivo de configuración y buscar el puerto en la sección [mysqld]
                if (!string.IsNullOrEmpty(configPath) && File.Exists(configPath))
                {
                    // Section headers are lowercased, so [MYSQLD] also counts. Only lines under
                    // [mysqld] are checked, and the first "port = N" wins. Because the pattern is
                    // anchored at the start, a commented-out "# port=3307" does not match. A
                    // header written with inner spaces, such as "[ mysqld ]", does not select the
                    // section.
                    string? currentSection = null;
                    foreach (var line in File.ReadLines(configPath))
                    {
                        var trimmed = line.Trim();
                        if (trimmed.StartsWith("[") && trimmed.EndsWith("]"))
                        {
                            currentSection = trimmed.ToLower();
                        }
                        // Solo buscar el port en la sección [mysqld]
                        else if (currentSection == "[mysqld]")
                        {
                            var match = Regex.Match(trimmed, @"^port\s*=\s*(\d+)", RegexOptions.IgnoreCase);
                            if (match.Success)
                            {
                                return match.Groups[1].Value;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Silenciar error
            }
            // This is reached when no config file is found, no port line exists under [mysqld], or
            // any step throws.
            return "3306";
        }

        /// <summary>
        /// The service name is placed inside a WQL string literal, so backslashes and single quotes
        /// are escaped first. This WMI query has no try around it, so its exceptions reach
        /// DetectFromServices.
        /// </summary>
        private static string GetPortFromService(string serviceName, string exePath)
        {
            string escapedName = (serviceName ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            // The service's own command line, running or stopped: another mysqld of the same file
            // name may be another instance with another port.
            using (var searcher = new ManagementObjectSearcher("SELECT PathName FROM Win32_Service WHERE Name='" + escapedName + "'"))
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    var cmd = mo["PathName"]?.ToString() ?? "";

                    string? cfgFile = null;
                    var match = Regex.Match(cmd, @"--defaults-file=(?:""([^""]+)""|(\S+))");
                    if (match.Success)
                    {
                        cfgFile = match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value;
                    }
                    else
                    {
                        // Used when the service command line has no --defaults-file. The candidate
                        // order is the same as in GetPortFromConfig: the parent directory of bin
                        // first, then bin itself.
                        var dir = Path.GetDirectoryName(exePath);
                        cfgFile = new[]
                        {
                            Path.Combine(dir, "..", "my.ini"),
                            Path.Combine(dir, "..", "my.cnf"),
                            Path.Combine(dir, "my.ini"),
                            Path.Combine(dir, "my.cnf")
                        }.FirstOrDefault(File.Exists);
                    }

                    // A config file that cannot be read, or has no port line, gives the default port.
                    if (!string.IsNullOrEmpty(cfgFile) && File.Exists(cfgFile))
                    {
                        var cfgText = "";
                        try { cfgText = File.ReadAllText(cfgFile); } catch { }
                        // Unlike GetPortFromConfig, this pattern is unanchored and ignores
                        // sections. The first "port = N" anywhere in the file is taken, for
                        // example one under [client], and it can also match inside a longer key
                        // name that ends in "port".
                        var portMatch = Regex.Match(cfgText, @"port\s*=\s*(\d+)", RegexOptions.IgnoreCase);
                        if (portMatch.Success)
                        {
                            return portMatch.Groups[1].Value;
                        }
                    }
                }
            }
            return "3306";
        }

        /// <summary>
        /// The connection string is built from Server, Port, Uid and Pwd through the builder. SHOW
        /// DATABASES is run and the first column of each row is read.
        /// </summary>
        public static List<string> ObtenerBasesDeDatos(string servidor, string port , string usuario, string contraseña)
        {
            var bases = new List<string>();
            try
            {
                var builder = new MySqlConnectionStringBuilder();
                builder["Server"] = servidor;
                builder["Port"] = port;
                builder["Uid"] = usuario;
                builder["Pwd"] = contraseña;
                string connectionString = builder.ConnectionString;

                using (var connection = new MySqlConnection(connectionString))
                {
                    connection.Open();

                    // Usamos el comando SQL para listar las bases de datos
                    using (var command = new MySqlCommand("SHOW DATABASES;", connection))
                    using (var reader = command.ExecuteReader())
                    {
                        // Lee los resultados y añadelos a la lista
                        while (reader.Read())
                        {
                            string nombreBase = reader.GetString(0);
                            bases.Add(nombreBase);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is written to the console and then rethrown. A failed connection or
                // query therefore reaches the caller as an exception rather than as an empty list.
                Console.WriteLine("Error al obtener las bases de datos: " + ex.Message);

                throw ex; //lanzo la excepción al nivel superior o controlador que invoca el método para que pueda manejarla
            }

            //me eliminas from la lista las bases de datos del sistema
            bases.Remove("information_schema");
            bases.Remove("mysql");
            bases.Remove("performance_schema");
            bases.Remove("sys");
            // By this point information_schema, mysql, performance_schema and sys have been
            // removed by exact, case-sensitive name. Names that are absent are ignored, so the
            // result keeps the user databases in the order the server returned them.
            return bases;
        }
    }
}
