/*
 * Drives the CustomActions installer class the way an installer host would and checks what it
 * appends to the shared InstallerLog.txt in the temp folder. Install records the log's length
 * before the call and returns only the text written after it, so entries from earlier runs do not
 * affect the assertions.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Text;
using Xunit;

namespace AlleTia.Tests
{
    public class CustomActionsTests
    {
        /// <summary>Does the installer host's part (the Context, then Install) and returns what Install added to its log.</summary>
        private static string Install<TException>(params string[] parameters) where TException : Exception
        {
            var log = Path.Combine(Path.GetTempPath(), "InstallerLog.txt");
            // The starting point is a byte offset into the file, taken before Install runs and
            // used below to decode only the appended bytes.
            var start = File.Exists(log) ? (int)new FileInfo(log).Length : 0;
            // InstallContext parses the NAME=value strings into its parameters. The log shows the
            // keys in lowercase, as "installdir" and "sourcedir".
            var actions = new CustomActions { Context = new InstallContext(null, parameters) };
            Assert.Throws<TException>(() => actions.Install(new Hashtable()));
            var bytes = File.ReadAllBytes(log);
            return Encoding.UTF8.GetString(bytes, start, bytes.Length - start);
        }

        [Fact]
        public void InstallLogsParametersAndFolderThenFailsOnWmiAndRefusesMissingInstallDir()
        {
            var folder = "/tmp/alletia-" + Guid.NewGuid().ToString("N") + "/";
            var log = Install<NotImplementedException>("INSTALLDIR=\"" + folder + "\"", "SOURCEDIR=/tmp/msi");
            Assert.Contains(": installdir: \"" + folder + "\"", log);
            Assert.Contains(": sourcedir: /tmp/msi", log);
            Assert.Contains(": Resolved INSTALLDIR: " + folder + Environment.NewLine, log);
            // WMI (Win32_OperatingSystem) is absent under Mono: logged by both steps and thrown.
            Assert.Contains(": ERROR in Custom Action: The method or operation is not implemented.", log);
            Assert.Contains(": ERROR in Install Method: The method or operation is not implemented.", log);

            // Without INSTALLDIR, Install throws ArgumentException before the folder is resolved,
            // so no "Resolved INSTALLDIR" line is written.
            log = Install<ArgumentException>("SOURCEDIR=/tmp/msi");
            Assert.Contains(": INSTALLDIR parameter is missing or empty.", log);
            Assert.Contains(": ERROR in Install Method: INSTALLDIR parameter is missing or empty.", log);
            Assert.DoesNotContain("Resolved INSTALLDIR", log);
        }
    }
}
