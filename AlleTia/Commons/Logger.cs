using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace AlleTia.Commons
{
    /// <summary>
    /// All log writes swallow their own failures, so logging never interrupts a backup. Only
    /// ExportLogFile lets errors through.
    /// </summary>
    public static class Logger
    {
        public static readonly string LogFilePath = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\\Welvenix\\ApplicationLog.txt";
        public static readonly string ServiceLogFilePath = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\\Welvenix\\ServiceLog.txt";
        private static EventLog eventLog = new EventLog()
        {
            Source = "Welvenix Service",
            Log = "Welvenix Respaldos"
        };

        /// <summary>
        /// Escribe en el archivo txt de registro de operaciones. Necesitará permisos de administrador
        /// </summary>
        /// <param name="textToLog">Texto de registro</param>
        public static void WriteInApplicactionLog(string textToLog)
        {
            // Any I/O or permission error drops this entry without notice.
            try
            {
                // Only this method rotates the log; the other writers append to LogFilePath
                // whatever its size. 2097152 bytes is 2 × 1024 × 1024.
                if (File.Exists(LogFilePath) && new FileInfo(LogFilePath).Length > 2097152) //2MB
                    File.Move(LogFilePath, LogFilePath.Replace("ApplicationLog.txt", $"ApplicationLog{DateTime.Now.ToString("yyyy-MM-dd HH-mm")}.txt"));

                var error = new StringBuilder(textToLog);
                // The header is written only when the file is absent. Every entry then begins with
                // a newline, so the header line never shares a line with an entry.
                if (!File.Exists(LogFilePath))
                {
                    using (StreamWriter writer = File.AppendText(LogFilePath))
                    {
                        writer.Write($"Application Log created at: {DateTime.Now.ToString("yyyyMMddHHmmssffff")}");
                        var zalvirixVersion = Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
                        writer.WriteLine($"ZalviRix Version: {zalvirixVersion}");
                    }
                }
                // Each entry is prefixed with an 18-digit local timestamp in parentheses, from
                // years down to ten-thousandths of a second.
                File.AppendAllText(LogFilePath, $"{Environment.NewLine}({DateTime.Now.ToString("yyyyMMddHHmmssffff")}){error.ToString()}");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Escribe en el archivo txt de registro de operaciones desde el servicio en segundo plano. Necesitará permisos de administrador
        /// </summary>
        /// <param name="textToLog">Texto de registro</param>
        public static void WriteInServiceLog(string textToLog)
        {
            try
            {
                var error = new StringBuilder(textToLog);
                if (!File.Exists(ServiceLogFilePath))
                {
                    using (StreamWriter writer = File.AppendText(ServiceLogFilePath))
                    {
                        writer.Write($"Application Log created at: {DateTime.Now.ToString("yyyyMMddHHmmssffff")}");
                        var zalvirixVersion = Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
                        writer.WriteLine($"ZalviRix Version: {zalvirixVersion}");
                    }
                }
                // Service entries carry no timestamp, unlike the entries in the application log.
                File.AppendAllText(ServiceLogFilePath, $"{Environment.NewLine}{error.ToString()}");
            }
            catch { }
        }

        /// <summary>
        /// Escribe en el archivo txt de registro de operaciones. Necesitará permisos de administrador
        /// </summary>
        /// <param name="textToLog">Texto de registro</param>
        public static void WriteInOperationLog(string textToLog)
        {
            try
            {
                var error = new StringBuilder(textToLog);
                if (!File.Exists(LogFilePath))
                {
                    using (StreamWriter writer = File.AppendText(LogFilePath))
                    {
                        writer.Write($"Application Log created at: {DateTime.Now.ToString("yyyyMMddHHmmssffff")}");
                        var zalvirixVersion = Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
                        writer.WriteLine($"ZalviRix Version: {zalvirixVersion}");
                    }
                }
                File.AppendAllText(LogFilePath, $"{Environment.NewLine}({DateTime.Now.ToString("yyyyMMddHHmmssffff")}){error.ToString()}");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Escribe en el visor de eventos de windows
        /// </summary>
        public static void WriteExceptionInEventLog(Exception ex, string textTolog = "")
        {
            try
            {
                // Writing requires the event source to be registered. If it is not, or the caller
                // lacks rights, the entry is dropped without notice.
                eventLog.WriteEntry($"{textTolog} --- {ex.Message}", EventLogEntryType.Error);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Escribe en el visor de eventos de windows
        /// </summary>
        public static void WriteInformationInEventLog(string textTolog = "")
        {
            try
            {
                eventLog.WriteEntry(textTolog, EventLogEntryType.Information);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Escribe en el archivo txt de registro de exceptions. Necesitará permisos de administrador
        /// </summary>
        public static void WriteExceptionInLog(Exception ex, string textTolog = "")
        {
            try
            {
                // The whole exception is serialized to JSON, including inner exceptions and the
                // stack trace, so one entry can span several lines of the file.
                var error = new StringBuilder(JsonConvert.SerializeObject(ex));
                if (!File.Exists(LogFilePath))
                {
                    using (StreamWriter writer = File.AppendText(LogFilePath))
                    {
                        writer.Write($"Application Log created at: {DateTime.Now.ToString("yyyyMMddHHmmssffff")}");
                        var zalvirixVersion = Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
                        writer.WriteLine($"ZalviRix Version: {zalvirixVersion}");
                    }
                }
                File.AppendAllText(LogFilePath, $"{Environment.NewLine}({DateTime.Now.ToString("yyyyMMddHHmmssffff")}) Error: {textTolog}; Descripción técnica del error:{error.ToString()}"); // _Error Run date_;_Exception in json_
            }
            catch { }
        }

        /// <summary>
        /// Exporta el archivo txt de registro de operaciones a otra carpeta
        /// </summary>
        /// <param name="fileExportPath">Ruta a donde se va a exportar</param>
        public static void ExportLogFile(string fileExportPath)
        {
            try
            {
                if (Directory.Exists(fileExportPath))
                {
                    var zalvirixVersion = Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
                    // This entry is written before the copy so that the exported file already
                    // records its own export.
                    WriteInApplicactionLog($"Exportando Log de operaciones: {DateTime.Now.ToString("yyyyMMddHHmmssffff")}, versión de ZalviRix {zalvirixVersion}");
                    // The export name uses minute precision, so a second export to the same folder
                    // within a minute throws on the existing file. That exception reaches the
                    // caller.
                    File.Copy(LogFilePath, $@"{fileExportPath}\LogdeAplicacion{DateTime.Now.ToString("yyyyMMdd HHmm")}.txt");
                }
            }
            catch (Exception)
            {
                // Unlike the write methods, export failures are rethrown so the caller can report
                // them. A folder that does not exist is skipped without any error.
                throw;
            }
        }

        /// <summary>
        /// Copia el LOG a la carpeta temporal de usuario para poder ser consultado desde el cliente
        /// </summary>
        public static string GetLogCopy()
        {
            string fileTemp = string.Empty;
            try
            {
                fileTemp = $@"{Path.GetTempPath()}\BlackboxBackups";

                if (!Directory.Exists(fileTemp))
                {
                    Directory.CreateDirectory(fileTemp);
                }

                fileTemp = $@"{fileTemp}\LogdeAplicacion{DateTime.Now.ToString("yyyyMMdd HHmmss")}.txt";
                // A copy taken in the same second overwrites the earlier one instead of throwing.
                File.Copy(LogFilePath, fileTemp, true);

                return fileTemp;
            }
            catch
            {
            }

            // If the copy fails, an empty path is returned, which the callers take as no copy.
            return string.Empty;
        }
    }
}
