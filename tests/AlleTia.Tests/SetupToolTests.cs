/*
 * These tests run the installer's entry point in the same process with command-line arguments and
 * capture what it writes to the console. The command tools it calls are resolved from stubs/bin,
 * placed first on PATH, and those tools keep their services and a command log under a fresh
 * SC_STUB_DIR directory. The first test installs twice, then runs a mixed argument list and
 * inspects that directory. The second test reads Environment.ExitCode after failed steps. Both
 * tests change process-wide PATH and exit code, so they depend on the assembly running tests one
 * at a time.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;
using ZalviRix.Installers.SetupServices;

namespace AlleTia.Tests
{
    public class SetupToolTests
    {
        /// <summary>
        /// Calls the assembly's entry point through reflection, passing args as its single string[]
        /// parameter. Console.Out is restored in finally, so output stays intact even when Main
        /// throws.
        /// </summary>
        private static string RunMain(params string[] args)
        {
            var output = new StringWriter();
            var previous = Console.Out;
            Console.SetOut(output);
            try { typeof(InstallerActions).Assembly.EntryPoint.Invoke(null, new object[] { args }); }
            finally { Console.SetOut(previous); }
            return output.ToString();
        }

        /// <summary>A fresh state of the cmd stand-in, found first on PATH.</summary>
        private static string NewStubState()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call gets its own state
            // directory.
            var state = Path.Combine(Path.GetTempPath(), "sc-stub-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("SC_STUB_DIR", state);
            // ':' is the Unix PATH separator, and prepending makes stubs/bin win over any other sc
            // or netsh. Each call prepends it again.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(TestEnv.RepoRoot, "stubs", "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
            return state;
        }

        [Fact]
        public void InstallTakesSecondNameWhenFirstExistsThenStopsAndUninstallsBoth()
        {
            var state = NewStubState();

            // With no arguments the output names the 'install' option.
            Assert.Contains("'install'", RunMain());

            var first = RunMain("install");
            Assert.Contains("'ZalviRixLocalData' instalado", first);
            Assert.Contains("Regla de firewall agregada.", first);
            Assert.Equal("ZalviRixLocalData", InstallerActions.GetInstalledServiceNameFromRegistry());

            // The first name is now taken, so the install retries with "2" appended, and the
            // registry then reports that second name.
            var second = RunMain("install");
            Assert.Contains("Intentando con 'ZalviRixLocalData2'", second);
            Assert.Equal("ZalviRixLocalData2", InstallerActions.GetInstalledServiceNameFromRegistry());
            Assert.Equal(2, Directory.GetFiles(Path.Combine(state, "services")).Length);

            // 'reinstall' is rejected as unrecognized, yet the uninstall in the same call still
            // removes both services, as the empty directory shows.
            Assert.Contains("Argumento no reconocido", RunMain("stop", "reinstall", "uninstall"));
            Assert.Empty(Directory.GetFiles(Path.Combine(state, "services")));
            var commands = File.ReadAllLines(Path.Combine(state, "commands.log"));
            Assert.Contains("sc config ZalviRixLocalData2 start= delayed-auto", commands);
            Assert.Contains("sc delete ZalviRixLocalData2", commands);
            // One firewall rule is added per install, so there are two.
            Assert.Equal(2, commands.Count(c => c.StartsWith("netsh advfirewall firewall add rule")));
        }

        /// <summary>A calling installer reads a failed step from the exit code: both names taken, or
        /// no command tool to run.</summary>
        [Fact]
        public void FailedStepsEndWithExitCodeOne()
        {
            NewStubState();
            var path = Environment.GetEnvironmentVariable("PATH");
            try
            {
                // One run with two installs takes both names and exits 0. A third install finds
                // both taken and sets the exit code to 1.
                RunMain("install", "install");
                Assert.Equal(0, Environment.ExitCode);
                Assert.Contains("ninguno de los nombres", RunMain("install"));
                Assert.Equal(1, Environment.ExitCode);

                // ExitCode is process-wide and keeps the last value set, so it is cleared before
                // the next check.
                Environment.ExitCode = 0;
                // With no command tool on PATH, uninstall prints an "Error: " line and exits with
                // 1.
                Environment.SetEnvironmentVariable("PATH", "/nonexistent");
                Assert.Contains("Error: ", RunMain("uninstall"));
                Assert.Equal(1, Environment.ExitCode);
            }
            finally
            {
                // Restored so later tests start with a zero exit code and the earlier PATH.
                Environment.ExitCode = 0;
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
