using AlleTia.Commons;
using System.Linq;

namespace AlleTia.Contpaq
{
    /// <summary>
    /// What the SQL Server companies (Contabilidad, Nóminas, Comercial) share.
    /// </summary>
    public abstract class CompanyBase
    {
        /// <summary>
        /// True when the instance holds the four ADD databases of the given guid (the ones that
        /// SqlServerBackupOperations.CreateADDBackupFromSQLServer backs up).
        /// </summary>
        public static bool VerifyIfAddExist(string guidAdd, string instanceName, string databaseName, string user, string password)
        {
            var addDatabases = new[] { $"other_{guidAdd}_metadata", $"other_{guidAdd}_content", $"document_{guidAdd}_metadata", $"document_{guidAdd}_content" };
            return addDatabases.All(name => SqlServerFunctions.CheckDatabaseExists(instanceName, user, password, name));
        }
    }
}
