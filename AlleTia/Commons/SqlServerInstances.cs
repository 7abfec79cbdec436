/*
 * Lists the SQL Server instances SMO finds on the network. It hands the list both to subscribers
 * of OnSqlInstancesGot and back to the caller.
 */
using ZalviRix.Core.EventArg;
using Microsoft.SqlServer.Management.Smo;
using System.Collections.Generic;
using System.Data;

namespace AlleTia.Commons
{
    public class SqlServerInstances
    {
        public delegate void GetSQLServerInstacesEventHandler(object sender, InstancesEventArgs args);

        public event GetSQLServerInstacesEventHandler OnSqlInstancesGot;

        public List<string> GetSQLServerInstaces()
        {
            // The argument false searches the network, not only this machine. This call can take
            // noticeable time.
            DataTable instancesTable = SmoApplication.EnumAvailableSqlServers(false);
            List<string> sqlServerInstances = new List<string>();
            foreach (DataRow row in instancesTable.Rows)
            {
                // Column 0 of each row is cast to string, giving one entry per instance found.
                sqlServerInstances.Add((string)row[0]);
            }

            OnGetInstancesFinished(sqlServerInstances);
            return sqlServerInstances;
        }

        /// <summary>
        /// Raises OnSqlInstancesGot only when there are subscribers; it runs on the caller's thread
        /// before GetSQLServerInstaces returns.
        /// </summary>
        protected virtual void OnGetInstancesFinished(List<string> listOfInstaces)
        {
            if (OnSqlInstancesGot != null)
            {
                OnSqlInstancesGot(this, new InstancesEventArgs
                {
                    Instances = listOfInstaces
                });
            }
        }
    }
}
