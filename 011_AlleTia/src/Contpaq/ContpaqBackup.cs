using System;
using System.IO;

namespace AlleTia.Contpaq
{
    public static class ContpaqBackup
    {
        /// <summary>
        /// Reads the installed Contabilidad version from Contpaq.properties, trying Program Files
        /// (x86) first and then Program Files. Returns an empty string when the file, the key or
        /// the read fails.
        /// </summary>
        public static String GetCurrentContabilidadVersion()
        {
            String buildNumber = "";
            try
            {
                String contabilidadAssemblyPath = @"C:\\Program Files (x86)\Compac\Contabilidad\Contpaq.properties";

                if (!File.Exists(contabilidadAssemblyPath))
                {
                    contabilidadAssemblyPath = contabilidadAssemblyPath.Replace(" (x86)", "");
                }
                if (File.Exists(contabilidadAssemblyPath))
                {
                    String[] lines = File.ReadAllLines(contabilidadAssemblyPath);
                    foreach (string line in lines)
                    {
                        // The key must be followed by exactly one space to match.
                        if (line.Contains("aplicacion.version= "))
                        {
                            // The length is the line length minus the key length, so this is
                            // correct only when the key starts the line. Leading text makes
                            // Substring throw, and the catch then returns an empty string.
                            buildNumber = line.Substring(line.IndexOf("aplicacion.version= ") + ("aplicacion.version= ").Length, line.Length - ("aplicacion.version= ").Length);
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                buildNumber = "";
            }
            return buildNumber;
        }
    }
}
