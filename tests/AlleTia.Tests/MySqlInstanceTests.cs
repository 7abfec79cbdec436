/*
 * Checks MySqlInstance against the local MariaDB server and against registry keys it reads. The
 * tests cover the database listing with system schemas left out, a wrong password reaching the
 * caller as MySqlException, and the port of a registered installation read from its my.ini. They
 * also cover the executable taken from a service's quoted ImagePath. Registry keys get unique
 * names and are removed in finally blocks, so a failing assertion leaves none behind.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using MySql.Data.MySqlClient;
using Xunit;
using ZalviRix.Databases.MySQL;

namespace AlleTia.Tests
{
    public class MySqlInstanceTests
    {
        // .ci/run creates this user and its database on the local MariaDB.
        private const string User = "backend_test", Password = "backend_pw";

        [Fact]
        public void ListsUserDatabasesOfTheLocalServer()
        {
            // Host and port are passed as strings.
            var bases = MySqlInstance.ObtenerBasesDeDatos("localhost", "3306", User, Password);
            Assert.Contains("backend_mysql_l3", bases);
            // None of the server's system schemas may appear in the list.
            Assert.Empty(bases.Intersect(new[] { "information_schema", "mysql", "performance_schema", "sys" }));
        }

        [Fact]
        public void WrongPasswordReachesTheCaller()
        {
            // The driver's exception is expected to pass through unchanged.
            Assert.Throws<MySqlException>(() => MySqlInstance.ObtenerBasesDeDatos("localhost", "3306", User, "wrong"));
        }

        [Fact]
        public void RegisteredInstallationTakesThePortOfItsMysqldSection()
        {
            var location = Path.Combine(Path.GetTempPath(), "mysql-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(location, "bin"));
            File.WriteAllText(Path.Combine(location, "bin", "mysqld.exe"), "");
            // The [client] section names another port first, so the expected 3307 shows the port
            // is taken from the [mysqld] section.
            File.WriteAllText(Path.Combine(location, "my.ini"), "[client]\nport=3300\n[mysqld]\nport=3307\n");
            var key = @"SOFTWARE\MySQL AB\" + Path.GetFileName(location);
            using (var k = Registry.LocalMachine.CreateSubKey(key)) k.SetValue("Location", location);
            try
            {
                // The installation is reported under its key's name, which is the folder name.
                var found = MySqlInstance.DetectFromRegistry().Single(i => i.ServiceOrProcessName == Path.GetFileName(location));
                Assert.Equal("3307", found.Port);
                Assert.Equal("Registry", found.Source);
                // The running processes come from WMI, which Mono lacks: none is reported.
                Assert.Empty(MySqlInstance.DetectInstances());
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(key);
            }
        }

        [Fact]
        public void ServiceImagePathGivesItsQuotedExecutable()
        {
            // The installer's layout: quoted executable, then its arguments. Windows services are not
            // listed under Mono, so the service's path is read as DetectFromServices reads it.
            var name = "MySQL" + Guid.NewGuid().ToString("N");
            var key = @"SYSTEM\CurrentControlSet\Services\" + name;
            using (var k = Registry.LocalMachine.CreateSubKey(key))
                k.SetValue("ImagePath", "\"/opt/MySQL Server 8.0/bin/mysqld.exe\" --defaults-file=\"/opt/MySQL Server 8.0/my.ini\" " + name);
            try
            {
                // The parser is private and static, so it is reached through reflection.
                var read = typeof(MySqlInstance).GetMethod("GetServiceExecutablePath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                // Only the quoted part is kept: the spaces inside it stay, and the arguments after
                // it are dropped.
                Assert.Equal("/opt/MySQL Server 8.0/bin/mysqld.exe", read.Invoke(null, new object[] { name }));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(key);
            }
        }
    }
}
