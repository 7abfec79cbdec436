using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using AlleTia.Commons;
using Microsoft.Win32;

namespace AlleTia
{
    /// <summary>
    /// Network folder helpers used by the credentials dialog and the backup processes.
    /// </summary>
    public static class Utils
    {
        [DllImport("mpr.dll")]
        private static extern int WNetGetConnection(string localName, StringBuilder remoteName, ref int length);

        /// <summary>
        /// True for a UNC path (\\server\share...) and for a path on a drive mapped to a share.
        /// </summary>
        public static bool IsNetworkFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            if (path.StartsWith(@"\\"))
            {
                return true;
            }
            var root = Path.GetPathRoot(path);
            return !string.IsNullOrEmpty(root) && new DriveInfo(root).DriveType == DriveType.Network;
        }

        /// <summary>
        /// The share behind a path: a UNC path as it is; for a mapped drive, e.g. "Z:\dir", the share
        /// the drive maps ("\\server\share"); any other path as it is.
        /// </summary>
        public static string GetNetWorkPath(string path)
        {
            if (path.StartsWith(@"\\") || path.Length < 2 || path[1] != ':')
            {
                return path;
            }
            var remoteName = new StringBuilder(1024);
            var length = remoteName.Capacity;
            return WNetGetConnection(path.Substring(0, 2), remoteName, ref length) == 0 ? remoteName.ToString() : path;
        }

        /// <summary>
        /// Connects to the share with the given credentials and checks that the folder can be
        /// reached. The connection stays open for the rest of the process, as the callers go on
        /// using the path. Any failure is logged and gives false.
        /// </summary>
        public static bool ConnectToNetworkDrive(string networkPath, string user, string password)
        {
            try
            {
                var connection = new NetworkConnection(networkPath, new NetworkCredential(user, password));
                GC.SuppressFinalize(connection);
                return Directory.Exists(networkPath);
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, "No fue posible conectar al directorio de red: " + networkPath);
                return false;
            }
        }

        /// <summary>
        /// The SQL Server instances installed on this machine, from the registry's list
        /// (MSSQLSERVER is the machine name itself, any other "machine\instance"); none when absent.
        /// </summary>
        public static List<string> GetLocalSqlServerInstances()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server"))
            {
                return ((key?.GetValue("InstalledInstances") as string[]) ?? new string[0])
                    .Select(i => i == "MSSQLSERVER" ? Environment.MachineName : Environment.MachineName + "\\" + i).ToList();
            }
        }
    }
}
