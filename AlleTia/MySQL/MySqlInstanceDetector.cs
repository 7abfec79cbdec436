/*
 * Finds MySQL and MariaDB servers on Windows and describes each as a MySqlInstanceInfo with type,
 * executable path, port, file version, status and source. There are three independent sources:
 * running mysqld.exe processes found through WMI, Windows services whose names start with MySQL or
 * MariaDB, and install locations under the MySQL AB registry key. DetectInstances uses only the
 * WMI process list and removes duplicates by path. Every source passes the executable path to the
 * same helpers, which read the port from a nearby my.ini or my.cnf and the version from the file's
 * version resource.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace AlleTia.MySQL
{
    /// <summary>
    /// Detector para instancias MySQL/MariaDB en Windows
    /// </summary>
    public static class MySqlInstanceDetector
    {
        /// <summary>
        /// Detecta todas las instancias de MySQL/MariaDB en el sistema
        /// </summary>
        public static List<MySqlInstanceInfo> DetectInstances()
        {
            // Usar WMI para detectar instancias, ya que el descubrimiento por servicio y registro funciona de manera incorrecta(la version de MySql y la ruta)

            var wmiInstances = DetectFromWmiProcesses();

            // Evitar duplicados
            var distinctInstances = wmiInstances
                .GroupBy(p => p.ExecutablePath.ToLowerInvariant())
                .Select(g => g.First())
                .ToList();

            // Processes started from the same mysqld.exe, even with different letter case in the
            // path, count as one entry, and the first process WMI reported is kept. ExecutablePath
            // is not null here because DetectFromWmiProcesses skips empty paths.
            return distinctInstances.ToList();
        }

        /// <summary>
        /// Detecta instancias MySQL/MariaDB desde servicios de Windows
        /// </summary>
        public static List<MySqlInstanceInfo> DetectFromServices()
        {
            var instances = new List<MySqlInstanceInfo>();

            // GetServices is outside any try block, so a failure listing services reaches the
            // caller; the WMI and registry detectors instead return whatever they collected.
            var services = ServiceController.GetServices();

            foreach (var service in services)
            {
                // Buscar servicios MySQL o MariaDB
                if (service.ServiceName.StartsWith("MySQL", StringComparison.OrdinalIgnoreCase) ||
                    service.ServiceName.StartsWith("MariaDB", StringComparison.OrdinalIgnoreCase))
                {
                    // This is an empty string when the service key or its ImagePath is absent, and
                    // the helpers below then report Unknown for both port and version.
                    string executablePath = GetServiceExecutablePath(service.ServiceName);
                    // The type follows the service name only, so a service named MySQL80 is
                    // reported as MySQL whatever binary it runs.
                    string type = service.ServiceName.StartsWith("MariaDB", StringComparison.OrdinalIgnoreCase)
                        ? "MariaDB"
                        : "MySQL";

                    instances.Add(new MySqlInstanceInfo
                    {
                        Type = type,
                        ServiceOrProcessName = service.ServiceName,
                        ExecutablePath = executablePath,
                        Port = GetPortFromConfig(executablePath),
                        Version = GetFileVersion(executablePath),
                        Status = service.Status.ToString(),
                        Source = "Service"
                    });
                }
            }

            return instances;
        }

        /// <summary>
        /// Detecta instancias usando WMI
        /// </summary>
        public static List<MySqlInstanceInfo> DetectFromWmiProcesses()
        {
            var instances = new List<MySqlInstanceInfo>();

            // Any exception ends the search silently and returns the instances gathered so far,
            // possibly none.
            try
            {
                // Buscar procesos por nombre
                var searcher = new ManagementObjectSearcher(
                    "SELECT * FROM Win32_Process WHERE Name='mysqld.exe'");

                // Each process yields one entry, so several servers launched from one binary
                // appear more than once until DetectInstances removes the duplicates.
                foreach (ManagementObject process in searcher.Get())
                {
                    string exePath = process["ExecutablePath"]?.ToString();
                    // ExecutablePath is null or empty when WMI does not supply it, and such
                    // processes are skipped.
                    if (string.IsNullOrEmpty(exePath)) continue;

                    // The check is case-sensitive and looks anywhere in the path, so C:\Program
                    // Files\MariaDB 10.6\bin\mysqld.exe gives MariaDB while a folder named mariadb
                    // gives MySQL.
                    bool isMariaDb = exePath.Contains("MariaDB");
                    string type = isMariaDb ? "MariaDB" : "MySQL";

                    // ServiceOrProcessName becomes the file name without extension, which for this
                    // query is mysqld; Status is fixed to Running because the query returns only
                    // live processes.
                    instances.Add(new MySqlInstanceInfo
                    {
                        Type = type,
                        ServiceOrProcessName = Path.GetFileNameWithoutExtension(exePath),
                        ExecutablePath = exePath,
                        Port = GetPortFromConfig(exePath),
                        Version = GetFileVersion(exePath),
                        Status = "Running",
                        Source = "Process"
                    });
                }
            }
            catch (Exception)
            {
            }

            return instances;
        }

        /// <summary>
        /// Detección alternativa leyendo el Registro de Windows (para MySQL clásico)
        /// </summary>
        public static List<MySqlInstanceInfo> DetectFromRegistry()
        {
            var instances = new List<MySqlInstanceInfo>();

            try
            {
                // MySQL registra en HKLM\SOFTWARE\MySQL AB
                using (var mysqlKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\MySQL AB"))
                {
                    // A missing key gives an empty result rather than an error.
                    if (mysqlKey != null)
                    {
                        foreach (string subKeyName in mysqlKey.GetSubKeyNames())
                        {
                            using (var instanceKey = mysqlKey.OpenSubKey(subKeyName))
                            {
                                // Each subkey is treated as one installation whose Location value
                                // names the install root.
                                string location = instanceKey?.GetValue("Location")?.ToString();

                                if (!string.IsNullOrEmpty(location))
                                {
                                    string mysqldPath = Path.Combine(location, "bin", "mysqld.exe");
                                    // An entry is added only when bin\mysqld.exe exists under that
                                    // root. Type is always MySQL and Status is Unknown, because no
                                    // service or process is consulted.
                                    if (File.Exists(mysqldPath))
                                    {
                                        instances.Add(new MySqlInstanceInfo
                                        {
                                            Type = "MySQL",
                                            ServiceOrProcessName = subKeyName,
                                            ExecutablePath = mysqldPath,
                                            Port = GetPortFromConfig(mysqldPath),
                                            Version = GetFileVersion(mysqldPath),
                                            Status = "Unknown",
                                            Source = "Registry"
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return instances;
        }

        /// <summary>
        /// Obtiene la ruta del ejecutable de un servicio desde el ImagePath
        /// </summary>
        private static string GetServiceExecutablePath(string serviceName)
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey($@"SYSTEM\CurrentControlSet\Services\{serviceName}"))
                {
                    if (key != null)
                    {
                        string imagePath = key.GetValue("ImagePath")?.ToString();
                        if (!string.IsNullOrEmpty(imagePath))
                        {
                            // A quoted path ends at its closing quote; the arguments follow it.
                            if (imagePath.StartsWith("\"") && imagePath.IndexOf('"', 1) > 0)
                            {
                                // For an ImagePath of "C:\Program Files\MySQL\bin\mysqld.exe"
                                // --defaults-file=x the result is C:\Program
                                // Files\MySQL\bin\mysqld.exe, keeping the space inside the path.
                                return imagePath.Substring(1, imagePath.IndexOf('"', 1) - 1);
                            }

                            // Limpiar la ruta (puede tener argumentos entre comillas)
                            imagePath = imagePath.Trim('"');

                            // Si tiene argumentos, tomar solo la ruta del ejecutable
                            string[] parts = imagePath.Split(new[] { " --" }, StringSplitOptions.None);
                            // Unquoted example: C:\mysql\bin\mysqld.exe
                            // --defaults-file=C:\mysql\my.ini is split at the first space followed
                            // by two dashes, giving C:\mysql\bin\mysqld.exe; a path with no such
                            // arguments is returned whole.
                            return parts[0].Trim('"');
                        }
                    }
                }
            }
            catch { }

            // Reached when the key or value is absent or reading the registry throws.
            return string.Empty;
        }

        /// <summary>
        /// Obtiene la versión del archivo ejecutable
        /// </summary>
        private static string GetFileVersion(string path)
        {
            if (File.Exists(path))
            {
                // FileVersion is the string from the version resource, and it can be null when the
                // binary carries none.
                return FileVersionInfo.GetVersionInfo(path).FileVersion;
            }

            return "Unknown";
        }

        /// <summary>
        /// Intenta extraer el puerto configurado leyendo archivos de configuración comunes
        /// </summary>
        private static string GetPortFromConfig(string mysqldPath)
        {
            // An empty or nonexistent path gives Unknown, which differs from the default-port text
            // returned when the binary exists but no port setting is found.
            if (string.IsNullOrEmpty(mysqldPath) || !File.Exists(mysqldPath)) return "Unknown";

            try
            {
                // Los archivos my.ini suelen estar en ProgramData o un nivel arriba de bin para ZIPs
                var dir = Path.GetDirectoryName(mysqldPath);
                // Order matters: the parent of the binary's folder is checked before the folder
                // itself, and .ini before .cnf, and the first file holding a port line wins.
                string[] possibleConfigs = {
                    Path.Combine(dir, @"..\my.ini"),
                    Path.Combine(dir, @"..\my.cnf"),
                    Path.Combine(dir, "my.ini"),
                    Path.Combine(dir, "my.cnf")
                };

                foreach (var conf in possibleConfigs)
                {
                    if (File.Exists(conf))
                    {
                        string text = File.ReadAllText(conf);
                        // Takes the first port = number anywhere in the file, whatever section it
                        // sits in; a file containing port=3307 gives 3307.
                        var match = Regex.Match(text, @"port\s*=\s*(\d+)", RegexOptions.IgnoreCase);
                        if (match.Success) return match.Groups[1].Value;
                    }
                }
            }
            catch { }

            // Used when no candidate file exists, none has a port line, or reading throws; 3306 is
            // the standard MySQL port.
            return "3306 (default)";
        }
    }
}
