/*
 * Runs as an installer custom action: Install logs every setup parameter to a temp log file, reads
 * and unquotes INSTALLDIR into a shared field, then calls CheckWindowsVersionAndExecute. That
 * method reads the OS version through WMI. If the version is new enough and the registry shows no
 * WebView2, it runs the WebView2 setup bundled in INSTALLDIR and waits for it to finish. On older
 * versions it logs the fact and shows a message box in front of the setup window. Every failure is
 * logged and rethrown so the install fails, and installDir must be set by Install before the other
 * methods run.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;

using Microsoft.Win32;

using System.Windows.Forms;

/// <summary>
/// Sequential layout with CharSet.Auto matches the Win32 OSVERSIONINFO structure, so it can be
/// passed by ref to GetVersionEx; szCSDVersion is marshalled inline as a fixed 128-character
/// buffer.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
public struct OSVERSIONINFO
{
    public int dwOSVersionInfoSize;
    public int dwMajorVersion;
    public int dwMinorVersion;
    public int dwBuildNumber;
    public int dwPlatformId;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
    public string szCSDVersion;
}

[RunInstaller(true)]

public class CustomActions : Installer
{
    /// <summary>
    /// Log entries are appended across runs and are never cleared.
    /// </summary>
    private string logFilePath = Path.Combine(Path.GetTempPath(), "InstallerLog.txt");
    /// <summary>
    /// Null until Install assigns it; the process launches below build their paths from it.
    /// </summary>
    string installDir;

    [DllImport("kernel32.dll")]
    public static extern bool GetVersionEx(ref OSVERSIONINFO osVersionInfo);

    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool SetForegroundWindow(IntPtr hWnd);

    [DllImport("user32.dll")]
    public static extern IntPtr GetActiveWindow();

    [DllImport("user32.dll")]
    public static extern IntPtr GetForegroundWindow();

    [DllImport("user32.dll", SetLastError = true)]
    public static extern bool AttachThreadInput(uint idAttach, uint idAttachTo, bool fAttach);

    [DllImport("kernel32.dll")]
    public static extern uint GetCurrentThreadId();

    [DllImport("user32.dll")]
    public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

    public override void Install(System.Collections.IDictionary stateSaver)
    {
        base.Install(stateSaver);
        try
        {
            LogToFile("Starting Install method.");

            // Parameters are logged before INSTALLDIR is validated, so the log still shows what
            // setup passed when validation fails.
            foreach (string key in this.Context.Parameters.Keys)
            {
                LogToFile(key + ": " + this.Context.Parameters[key]);
            }

            // Get INSTALLDIR parameter
            installDir = this.Context.Parameters["INSTALLDIR"];
            if (string.IsNullOrEmpty(installDir))
            {
                LogToFile("INSTALLDIR parameter is missing or empty.");
                throw new ArgumentException("INSTALLDIR parameter is missing or empty.");
            }

            // Clean up INSTALLDIR if it has surrounding quotes
            installDir = installDir.Trim('"');
            LogToFile("Resolved INSTALLDIR: " + installDir);

            CheckWindowsVersionAndExecute();
        }
        catch (Exception ex)
        {
            LogToFile("ERROR in Install Method: " + ex.Message);
            // A bare throw keeps the original exception and stack, and letting it escape makes the
            // installer treat the install as failed.
            throw;
        }
    }

    private void RunDatababaseMigration()
    {
        // The folder name is joined by plain concatenation, so a separator comes only from
        // installDir itself; for example, "C:\App\" gives
        // "C:\App\dbmigration\ZalviRix.DatabaseMigrator.exe".
        string exePath = Path.Combine(installDir + "dbmigration", "ZalviRix.DatabaseMigrator.exe");
        LogToFile("Exe Path: " + exePath);
        if (File.Exists(exePath))
        {
            ProcessStartInfo psi = new ProcessStartInfo(exePath);
            psi.WorkingDirectory = installDir; // Set the working directory
            psi.UseShellExecute = false; // Avoid CreateNoWindow error
            // Unlike the WebView2 setup, this process shows its window.
            psi.CreateNoWindow = false;

            using (Process process = Process.Start(psi))
            {
                // Blocks the install until the tool exits; any non-zero exit code becomes an
                // exception.
                process.WaitForExit();
                int exitCode = process.ExitCode;
                if (exitCode != 0)
                {
                    LogToFile($"El proceso terminó con código de salida {exitCode}");
                    throw new Exception($"El proceso terminó con código de salida {exitCode}");
                }
            }
        }
        else
        {
            LogToFile("File not found: " + exePath);
            throw new FileNotFoundException("File not found: " + exePath);
        }
    }

    private void LogToFile(string message)
    {
        // Opens and closes the file for every message, prefixing each line with the local time.
        using (StreamWriter writer = new StreamWriter(logFilePath, true))
        {
            writer.WriteLine($"{DateTime.Now}: {message}");
        }
    }

    private Version GetOSVersion()
    {
        using ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT Version FROM Win32_OperatingSystem");
        using ManagementObjectCollection results = query.Get();
        foreach (ManagementObject mo in results)
        {
            return new Version(mo["Version"]?.ToString() ?? "0.0.0.0");
        }

        // Reached only when WMI returns no rows.
        throw new InvalidOperationException("No operating system information found.");
    }

    public void CheckWindowsVersionAndExecute()
    {
        try
        {
            var osVersion = GetOSVersion();
            if (osVersion != null)
            {
                // Version(6, 3) leaves build unset, and an unset part compares lower than any set
                // one. So "10.0.19045" and also "6.3.9600" compare greater, while "6.2.9200" does
                // not.
                var osWindows10 = new System.Version(6, 3);
                if (osVersion > osWindows10)
                {
                    // Returns before touching the bundled setup, so that file is needed only when
                    // WebView2 is missing.
                    if (IsWebView2Installed())
                    {
                        LogToFile("WebView2 is already installed. Skipping installation.");
                        return;
                    }

                    string exePath = Path.Combine(installDir, "MicrosoftEdgeWebview2Setup.exe");
                    LogToFile("Exe Path: " + exePath);
                    if (File.Exists(exePath))
                    {
                        // The setup gets "/Install" and runs hidden; the install waits for it and
                        // fails on a non-zero exit code.
                        ProcessStartInfo psi = new ProcessStartInfo(exePath, "/Install");
                        psi.WorkingDirectory = installDir; // Set the working directory
                        psi.UseShellExecute = false; // Avoid CreateNoWindow error
                        psi.CreateNoWindow = true; // Run process without showing a window

                        using (Process process = Process.Start(psi))
                        {
                            process.WaitForExit();
                            int exitCode = process.ExitCode;
                            if (exitCode != 0)
                            {
                                LogToFile($"El proceso terminó con código de salida {exitCode}");
                                throw new Exception($"El proceso terminó con código de salida {exitCode}");
                            }
                        }
                    }
                    else
                    {
                        LogToFile("File not found: " + exePath);
                        throw new FileNotFoundException("File not found: " + exePath);
                    }
                }
                else
                {
                    LogToFile("La versión de Windows no es compatible.");
                    // This branch does not throw, so the install goes on after the user closes the
                    // message.
                    Console.WriteLine("La versión de Windows no es compatible.");
                    string message = "No se instalará OneDrive como opción de respaldo porque la versión del sistema operativo no es compatible con esta característica.";
                    ShowMessage(message);
                }
            }
        }
        catch (Exception ex)
        {
            LogToFile("ERROR in Custom Action: " + ex.Message);
            throw;
        }
    }

    /// <summary>
    /// Attaches this thread's input to the foreground window's thread so the message box can appear
    /// in front of it. The finally block detaches the threads again even if showing the box fails.
    /// </summary>
    private void ShowMessage(string message)
    {
        var foregroundWindow = GetForegroundWindow();
        var currentThreadId = GetCurrentThreadId();
        // Only the thread id is needed; the process id is discarded.
        var activeWindowThreadId = GetWindowThreadProcessId(foregroundWindow, out _);

        AttachThreadInput(activeWindowThreadId, currentThreadId, true);
        try
        {
            MessageBox.Show(message, "Compatibilidad con OneDrive", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        finally
        {
            AttachThreadInput(activeWindowThreadId, currentThreadId, false);
        }
    }

    private bool IsWebView2Installed()
    {
        // Both the native and the WOW6432Node paths are checked, so a registration under either
        // registry view is found.
        string[] registryPaths = new[]
        {
        @"SOFTWARE\Microsoft\EdgeUpdate\Clients",
        @"SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients"
        };

        foreach (var path in registryPaths)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(path))
            {
                if (key != null)
                {
                    // Scans every client subkey for a "name" value containing "WebView2"; the
                    // match is case-sensitive.
                    foreach (var subKeyName in key.GetSubKeyNames())
                    {
                        using (var subKey = key.OpenSubKey(subKeyName))
                        {
                            // A subkey that cannot be opened gives null here and is skipped.
                            var name = subKey?.GetValue("name") as string;
                            if (!string.IsNullOrEmpty(name) && name.Contains("WebView2"))
                            {
                                LogToFile("WebView2 is already installed.");
                                return true;
                            }
                        }
                    }
                }
            }
        }
        // Reached when neither path exists or no subkey matched.
        LogToFile("WebView2 is not installed.");
        return false;
    }


}
