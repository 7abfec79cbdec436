/*
 * Runs an external backup tool as a child process and reports its progress, after making sure the
 * backup feature is available. CreateNewBackup runs the feature check and calls
 * EnableWindowsBackupService only if that check fails; if enabling also returns false, it logs and
 * throws before any backup starts. It then builds the tool's arguments from the destination, the
 * source and, for network folders, credentials. It reads the output line by line, and on each
 * changed line it updates OperationMessage and ProgressValue and raises Progress. The static
 * helpers decide by searching lower-cased output lines for fixed keywords.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using ZalviRix.Core.Entities;
using AlleTia.Commons;
using Microsoft.Win32;
using Text;

namespace ZalviRix.ImageCreator
{
    using Process = System.Diagnostics.Process;

    /// <summary>
    /// _operationMessage and _progressValue are the only instance state; subscribers read them
    /// through the two properties while Progress is being raised.
    /// </summary>
    public class WindowsBackup
    {
        #region Event Handlers
        public delegate void ProgressEventHandler(object sender, EventArgs args);
        public event ProgressEventHandler Progress;
        #endregion
        /// <summary>
        /// Holds the last distinct output line, which CreateNewBackup compares each new line
        /// against.
        /// </summary>
        private string _operationMessage = string.Empty;
        private int _progressValue;
        public int ProgressValue => _progressValue;
        public string OperationMessage => _operationMessage;
        
        public async Task CreateNewBackup(WindowsBackupMessage backupInfo)
        {
            Logger.WriteInApplicactionLog(StringTable.BackupStartLogMessage());
            
            if (!VerifyWindowsServerBackupFeatureIsEnable())
            {
                if (!EnableWindowsBackupService())
                {
                    Logger.WriteInApplicactionLog(StringTable.BackupFailedMessage());
                    throw new Exception(StringTable.BackupFailedMessage());
                }
            }
               
            var backUp = new Process();
            var processInfo = new ProcessStartInfo(StringTable.BackupToolPath());
            // The pieces are joined with nothing added between them, so any spacing or quoting
            // must come from the StringTable parts.
            processInfo.Arguments = StringTable.BackupArgumentsPrefix() + backupInfo.Destiny + StringTable.BackupArgumentsMiddle() + backupInfo.Source + StringTable.BackupArgumentsSuffix();

            // Credential is read only on this branch; for local folders it is never touched.
            if (backupInfo.IsNetworkFolder)
            {
                processInfo.Arguments += StringTable.NetworkUserArgument() + backupInfo.Credential.User + StringTable.NetworkPasswordArgument() + backupInfo.Credential.Password;
            }

            // Redirecting output requires UseShellExecute to be false, and CreateNoWindow keeps
            // the tool's console hidden.
            processInfo.RedirectStandardOutput = true;
            processInfo.UseShellExecute = false;
            processInfo.CreateNoWindow = true;
            backUp.StartInfo = processInfo;
            Logger.WriteInApplicactionLog(StringTable.BackupStartedLogMessage());
            try
            {
                backUp.Start();

                // Reads until the tool closes its output, so the method only finishes after the
                // tool's output ends.
                while (!backUp.StandardOutput.EndOfStream)
                {
                    var backupConsoleLine = backUp.StandardOutput.ReadLine();
                    Logger.WriteInApplicactionLog(backupConsoleLine);
                    // Repeated identical lines are still logged and printed, but they do not
                    // change state or raise Progress again.
                    if (_operationMessage != backupConsoleLine)
                    {
                        _operationMessage = backupConsoleLine;
                        if (backupConsoleLine.Contains(StringTable.PercentProgressKeyword()))
                        {
                            var position = 0;
                            // The number starts 8 characters past PercentMarker and ends at the
                            // last ProgressEndMarker. If the marker starts at index 10, the digits
                            // start at 18; with the end marker last found at 21, the length is 21
                            // - 18 = 3, so characters 18 to 20 are parsed.
                            Int32.TryParse(backupConsoleLine.Substring(backupConsoleLine.IndexOf(StringTable.PercentMarker()) + 8,
                                backupConsoleLine.LastIndexOf(StringTable.ProgressEndMarker()) - (backupConsoleLine.IndexOf(StringTable.PercentMarker()) + 8)), out position);
                            // TryParse leaves position at 0 when the slice is not a number, so
                            // such a line resets ProgressValue to 0.
                            _progressValue = position;
                        }

                        // Both checks can match the same line; when they do, this second parse
                        // overwrites the first value.
                        if (backupConsoleLine.Contains(StringTable.ProgressKeyword()))
                        {
                            var position = 0;
                            Int32.TryParse(backupConsoleLine.Substring(backupConsoleLine.IndexOf(StringTable.ProgressKeyword()) + 9,
                                (backupConsoleLine.LastIndexOf(StringTable.ProgressEndMarker())) - (backupConsoleLine.IndexOf(StringTable.ProgressKeyword()) + 9)), out position);
                            _progressValue = position;
                        }

                        // Raised once per distinct line, even when no progress number was found,
                        // so subscribers also get updates that carry only a message.
                        ProgressPercentaje();
                    }
                    Console.WriteLine(backupConsoleLine);
                }
            }
            catch (Exception e)
            {
                // Logs with empty context text and then rethrows, so the caller still gets the
                // original exception with its stack.
                Logger.WriteExceptionInLog(e, "");
                throw;
            }
        }

        /// <summary>
        /// Starts the same tool with the stop arguments and echoes its output to the console until
        /// the output ends. It is static, so no instance is needed to call it.
        /// </summary>
        public static void StopBackupJob()
        {
            Logger.WriteInApplicactionLog(StringTable.StopBackupLogMessage());
            var stopBackupProcess = new Process();
            var processInfo = new ProcessStartInfo(StringTable.BackupToolPath());
            processInfo.Arguments = StringTable.StopBackupArguments();
            processInfo.RedirectStandardOutput = true;
            processInfo.UseShellExecute = false;
            processInfo.CreateNoWindow = true;
            stopBackupProcess.StartInfo = processInfo;
            stopBackupProcess.Start();
            while (!stopBackupProcess.StandardOutput.EndOfStream)
            {
                Console.WriteLine(stopBackupProcess.StandardOutput.ReadLine());
            }
        }

        /// <summary>
        /// Returns true if any lower-cased output line contains one of the two feature keywords
        /// and, on that same line, one of the two enabled keywords. Matches spread over separate
        /// lines do not count, and reading continues to the end after a match.
        /// </summary>
        private static bool VerifyWindowsServerBackupFeatureIsEnable()
        {
            Logger.WriteInApplicactionLog(StringTable.VerifyFeatureLogMessage());
            var result = false;
            var backupServerProcess = new Process();
            var processInfo = new ProcessStartInfo(StringTable.FeatureToolPath());
            processInfo.Arguments = StringTable.VerifyFeatureArguments();
            processInfo.RedirectStandardOutput = true;
            processInfo.UseShellExecute = false;
            processInfo.CreateNoWindow = true;
            backupServerProcess.StartInfo = processInfo;
            backupServerProcess.Start();
            while (!backupServerProcess.StandardOutput.EndOfStream)
            {
                var backupServerInfo = backupServerProcess.StandardOutput.ReadLine().ToLower();

                Logger.WriteInApplicactionLog(backupServerInfo);

                if (backupServerInfo.Contains(StringTable.FeatureKeywordOne()) || backupServerInfo.Contains(StringTable.FeatureKeywordTwo()))
                {
                    if (backupServerInfo.Contains(StringTable.EnabledKeywordOne()) || backupServerInfo.Contains(StringTable.EnabledKeywordTwo()))
                    {
                        result = true;
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Returns false when FriendlyName yields an empty string. Errors are logged and then
        /// rethrown.
        /// </summary>
        private static bool IsWindowsServerVersion()
        {
            Logger.WriteInApplicactionLog(StringTable.ServerCheckLogMessage());
            var result = false;

            try
            {
                var friendlyName = FriendlyName().ToLower();

                Logger.WriteInApplicactionLog(StringTable.FriendlyNameLogPrefix() + friendlyName);
                if (friendlyName.Contains(StringTable.ServerEditionKeyword()))
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                Logger.WriteExceptionInLog(e, string.Empty);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Returns the empty string when the subkey is missing or anything throws, including a
        /// value that fails the cast to string.
        /// </summary>
        private static string HKLM_GetString(string path, string key)
        {
            try
            {
                var rk = Registry.LocalMachine.OpenSubKey(path);
                if (rk == null) return string.Empty;
                return (string)rk.GetValue(key);
            }
            catch { return string.Empty; }
        }

        /// <summary>
        /// With a product name P that does not start with ServerPrefix and an edition id E, the
        /// result is NamePrefix + P + NameSeparator + E. If P does start with ServerPrefix,
        /// NamePrefix is dropped; an empty edition id drops the separator as well. An empty product
        /// name gives an empty result.
        /// </summary>
        private static string FriendlyName()
        {
            Logger.WriteInApplicactionLog(StringTable.FriendlyNameLogMessage());
            var productName = HKLM_GetString(StringTable.WindowsVersionRegistryPath(), StringTable.ProductNameValue());
            var editionId = HKLM_GetString(StringTable.WindowsVersionRegistryPath(), StringTable.EditionIdValue());
            if (productName != string.Empty)
            {
                return (productName.StartsWith(StringTable.ServerPrefix()) ? "" : StringTable.NamePrefix()) +
                        productName +
                        (editionId != string.Empty ? StringTable.NameSeparator() + editionId : "");
            }
            return string.Empty;
        }

        private static bool InternalEnableWindowsServerBackUpService()
        {
            Logger.WriteInApplicactionLog(StringTable.EnableServiceLogMessage());
            var result = false;
            var backupServerProcess = new Process();
            var processInfo = new ProcessStartInfo(StringTable.FeatureToolPath());
            processInfo.Arguments = StringTable.EnableServiceArguments();
            processInfo.RedirectStandardOutput = true;
            processInfo.UseShellExecute = false;
            processInfo.CreateNoWindow = true;
            backupServerProcess.StartInfo = processInfo;
            backupServerProcess.Start();
            while (!backupServerProcess.StandardOutput.EndOfStream)
            {
                var backupServerInfo = backupServerProcess.StandardOutput.ReadLine().ToLower();

                if (backupServerInfo.Contains(StringTable.EnabledStatusKeywordOne()) || backupServerInfo.Contains(StringTable.EnabledStatusKeywordTwo()))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// On a server edition it repeats the feature check and tries the enable run only when that
        /// check fails, returning that run's result; if the check passes here, result stays false.
        /// Otherwise it asks VerifyWbaminIsEnabled first and falls back to
        /// InternalEnableWindowsBackUpService when that returns false.
        /// </summary>
        public static bool EnableWindowsBackupService()
        {
            var result = false;

            if (IsWindowsServerVersion())
            {
                if (!VerifyWindowsServerBackupFeatureIsEnable())
                {
                    result = InternalEnableWindowsServerBackUpService();

                }
            }
            else
            {
                result = VerifyWbaminIsEnabled();
                if (!result)
                {
                    result = InternalEnableWindowsBackUpService();
                }
            }
            return result;
        }

        /// <summary>
        /// Logs and returns true without starting any process.
        /// </summary>
        private static bool InternalEnableWindowsBackUpService()
        {
            Logger.WriteInApplicactionLog(StringTable.EnableClientLogMessage());

            return true;

        }

        /// <summary>
        /// Logs and returns true without starting any process, so the non-server branch above takes
        /// its result from here.
        /// </summary>
        private static bool VerifyWbaminIsEnabled()
        {
            Logger.WriteInApplicactionLog(StringTable.VerifyClientLogMessage());

            return true;
        }

        #region Protected Methods
        /// <summary>
        /// Raises Progress with empty EventArgs; handlers get the data by reading ProgressValue and
        /// OperationMessage from the sender.
        /// </summary>
        protected virtual void ProgressPercentaje()
        {
            if (Progress != null)
                Progress(this, new EventArgs());
        }
        #endregion
    }
}
