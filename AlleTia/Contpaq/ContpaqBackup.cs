/*
 * Reads the installed accounting application's version from its properties file. It tries the file
 * under Program Files (x86) and then the same path without " (x86)", and returns the text after
 * the version key on the first line that holds it. A missing file, a missing key or a read error
 * all give an empty string.
 */
using AlleTia.Commons;
using AlleTia.Contpaq.Entities;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;

namespace AlleTia.Contpaq
{
    public static class ContpaqBackup
    {
        public static string GetCurrentContabilidadVersion()
        {
            var result = "";
            try
            {
                var filePath = @"C:\\Program Files (x86)\Compac\Contabilidad\Contpaq.properties";
                if (!File.Exists(filePath))
                {
                    // Falls back to the same path without " (x86)", for installs under the plain
                    // Program Files folder.
                    filePath = filePath.Replace(" (x86)", "");
                }
                if (File.Exists(filePath))
                {
                    var fileText = File.ReadAllLines(filePath);
                    foreach (var line in fileText)
                    {
                        if (line.Contains("aplicacion.version= "))
                        {
                            // The key includes the trailing space, so "aplicacion.version= 11.2"
                            // yields "11.2", wherever the key starts in the line.
                            result = line.Substring(line.IndexOf("aplicacion.version= ") + "aplicacion.version= ".Length);
                            // Only the first matching line is used.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result = "";
            }

            return result;
        }       
    }
}
