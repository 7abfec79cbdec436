using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Microsoft.Win32;

namespace ZalviRix.Installers.SetupServices
{
    public static class InstallerActions
    {
        private static readonly string ExePath =
            @"c:\program files\northwind labs\zalvirix\api\ZalviRix.Local.App.exe";

        /// <summary>
        /// The second name is tried only when creating the first one fails. An existing
        /// ZalviRixLocalData, for example, leads to ZalviRixLocalData2 being installed next to it.
        /// </summary>
        public static async Task InstallService() 
        {
            string primaryServiceName = "ZalviRixLocalData";
            string secondaryServiceName = "ZalviRixLocalData2";

            // Intentar instalar el primer servicio
            bool success = await TryInstallService(primaryServiceName, "ZalviRix DataManager");

            if (!success)
            {
                Console.WriteLine($"No se pudo instalar el servicio '{primaryServiceName}'. Intentando con '{secondaryServiceName}'...");

                // Intentar instalar el segundo servicio
                success = await TryInstallService(secondaryServiceName, "ZalviRix DataManager (2)");

                if (!success)
                {
                    Console.WriteLine("❌ No se pudo instalar el servicio con ninguno de los nombres disponibles.");
                    Environment.ExitCode = 1;
                }
                else
                {
                    Console.WriteLine($"✅ Servicio '{secondaryServiceName}' instalado y configurado correctamente.");
                }
            }
            else
            {
                Console.WriteLine($"✅ Servicio '{primaryServiceName}' instalado y configurado correctamente.");
            }
        }

        private static async Task<bool> TryInstallService(string serviceName, string displayName)
        {
            // Only a nonzero exit from sc create counts as failure, and it makes the caller try
            // the next name. The config, failure, start and registry steps are not checked.
            int result = ExecuteCommand($"sc create {serviceName} binpath= \"{ExePath}\" DisplayName= \"{displayName}\"");

            if (result != 0)
            {
                return false; // Falló la instalación de este servicio
            }

            ExecuteCommand($"sc config {serviceName} start= delayed-auto");  // Inicio automático retardado
            // reset= 0 never clears the failure count, and restart/0 restarts with no delay on
            // every failure.
            ExecuteCommand($"sc failure {serviceName} reset= 0 actions= restart/0"); // Restart forzado
            ExecuteCommand($"sc start {serviceName}"); // Iniciar el servicio

            // Guardar el nombre del servicio en el registro
            SaveServiceNameToRegistry(serviceName);

            return true; // Servicio instalado correctamente
        }

        public static void AddFirewallRule()
        {
            ExecuteCommand("netsh advfirewall firewall add rule name=\"ZalviRix Local Data\" dir=in action=allow protocol=TCP localport=51605");
            Console.WriteLine("Regla de firewall agregada.");
        }

        public static void StopService()
        {
            ExecuteCommand("sc stop ZalviRixLocalData");
            ExecuteCommand("sc stop ZalviRixLocalData2");
            Console.WriteLine("Servicios detenidos correctamente.");
        }

        /// <summary>
        /// Both known names are stopped and then deleted, whichever one was installed. Commands for
        /// a service that does not exist only fail with a nonzero exit code, which is ignored.
        /// </summary>
        public static void UninstallService()
        {
            // Detener y desinstalar el primer servicio
            ExecuteCommand("sc stop ZalviRixLocalData");
            ExecuteCommand("sc delete ZalviRixLocalData");

            // Detener y desinstalar el segundo servicio
            ExecuteCommand("sc stop ZalviRixLocalData2");
            ExecuteCommand("sc delete ZalviRixLocalData2");

            Console.WriteLine("Servicios desinstalados correctamente.");
        }

        /// <summary>
        /// The command is run through cmd /C, so quotes and spaces in service names and paths are
        /// parsed by cmd. The call blocks until the command exits and returns its exit code.
        /// </summary>
        private static int ExecuteCommand(string command)
        {
            using var process = new Process();
            var startInfo = new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = "cmd.exe",
                Arguments = "/C " + command,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            process.StartInfo = startInfo;
            process.Start();
            process.WaitForExit();

            return process.ExitCode; // Devuelve el código de salida del comando
        }

        /// <summary>
        /// Guarda el nombre del servicio en el registro.
        /// </summary>
        private static void SaveServiceNameToRegistry(string serviceName)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ZalviRix\Service"))
                {
                    key.SetValue("ServiceName", serviceName, RegistryValueKind.String);
                }

                Console.WriteLine($"📝 Nombre del servicio '{serviceName}' guardado en el registro.");
            }
            catch (Exception ex)
            {
                Console.WriteLine($"❌ No se pudo guardar el nombre del servicio en el registro: {ex.Message}");
            }
        }

        /// <summary>
        /// Obtiene el nombre del servicio guardado en el registro.
        /// </summary>
        public static string GetInstalledServiceNameFromRegistry()
        {
            try
            {
                // The 64-bit view is read first. If the name is missing or empty there, the 32-bit
                // view is tried. On 64-bit Windows, a 32-bit process writing through
                // Registry.LocalMachine may land in the 32-bit view.
                using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                                        .OpenSubKey(@"SOFTWARE\ZalviRix\Service"))
                {
                    string serviceName = key?.GetValue("ServiceName")?.ToString();
                    if (!string.IsNullOrEmpty(serviceName))
                    {
                        return serviceName;
                    }
                }

                using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)
                                        .OpenSubKey(@"SOFTWARE\ZalviRix\Service"))
                {
                    return key?.GetValue("ServiceName")?.ToString();
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
