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
            var bases = MySqlInstance.ObtenerBasesDeDatos("localhost", "3306", User, Password);
            Assert.Contains("backend_mysql_l3", bases);
            Assert.Empty(bases.Intersect(new[] { "information_schema", "mysql", "performance_schema", "sys" }));
        }

        [Fact]
        public void WrongPasswordReachesTheCaller()
        {
            Assert.Throws<MySqlException>(() => MySqlInstance.ObtenerBasesDeDatos("localhost", "3306", User, "wrong"));
        }

        [Fact]
        public void RegisteredInstallationTakesThePortOfItsMysqldSection()
        {
            var location = Path.Combine(Path.GetTempPath(), "mysql-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(location, "bin"));
            File.WriteAllText(Path.Combine(location, "bin", "mysqld.exe"), "");
            File.WriteAllText(Path.Combine(location, "my.ini"), "[client]\nport=3300\n[mysqld]\nport=3307\n");
            var key = @"SOFTWARE\MySQL AB\" + Path.GetFileName(location);
            using (var k = Registry.LocalMachine.CreateSubKey(key)) k.SetValue("Location", location);
            try
            {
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
    }
}
