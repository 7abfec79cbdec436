using System.Data.SqlClient;
using System.IO;
using AlleTia.Commons;
using Xunit;

namespace AlleTia.Tests
{
    public class SqlServerFunctionsTests
    {
        // No SQL Server runs here: nothing listens on port 1, as on a machine whose server is down.
        private const string Instance = "localhost,1";

        [Fact]
        public void UnreachableServerHasNoDatabaseAndItsListingThrows()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Logger.LogFilePath));
            Assert.False(SqlServerFunctions.CheckDatabaseExists(Instance, "sa", "pw", "GeneralesSQL"));
            Assert.Contains("Error al revisar si la base de datos existe.", File.ReadAllText(Logger.LogFilePath));
            Assert.Throws<SqlException>(() => SqlServerFunctions.GetDatabaseListFromInstance(Instance, "sa", "pw"));
        }
    }
}
