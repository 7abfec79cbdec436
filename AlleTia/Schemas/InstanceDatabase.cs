/*
 * Holds one SQL Server database chosen for backup and moves such entries to and from a schedule
 * through ScheduleService. AddNewInstanceBd saves a batch, GetSeletedDbsForBackup reads the
 * schedule's list, and RemoveInstanceBd deletes one entry by id.
 */
using ZalviRix.Local.Api.Client;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlleTia.Schemas
{
    public class InstanceDatabase
    {
        public long sqldatabaseId { get; set; }
        public string instanceName { get; set; }
        public string databaseName { get; set; }
        public string lastupdate { get; set; }
        public long existdb { get; set; }
        public string userInstance { get; set; }
        public string passwordInstance { get; set; }
        public int ScheduleId { get; set; }

      
        /// <summary>
        /// All entries are saved in one call under the first item's ScheduleId. A null or empty
        /// list makes no call and still returns 1, and any exception is thrown again to the caller.
        /// </summary>
        public static int AddNewInstanceBd(List<InstanceDatabase> instanceDatabasesList)
        {
            try
            {
                var scheduleService = new ScheduleService();
                if (instanceDatabasesList != null && instanceDatabasesList.Any())
                {
                   
                    var sqlItems = new List<SqlDatabaseCreate>();

                    foreach (InstanceDatabase db in instanceDatabasesList)
                    {
                        sqlItems.Add(new SqlDatabaseCreate() { InstanceName = db.instanceName, DatabaseName = db.databaseName, UserInstance = db.userInstance, PasswordInstance = db.passwordInstance });
                    }

                    scheduleService.CreateSqlDatabaseCreateList(instanceDatabasesList.First().ScheduleId, sqlItems);

                }
                return 1;

            }
            catch (Exception ex)
            {
                throw ex;
            }


        }

        /// <summary>
        /// Failures from the service are caught and reported as false; the id is narrowed to int
        /// for the call.
        /// </summary>
        public static bool RemoveInstanceBd(long sqlInstanceId)
        {
            try
            {
             
                new ScheduleService().DeleteSqlDatabase(0, (int)sqlInstanceId);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// The SQL Server databases saved in the schedule.
        /// </summary>
        public static List<InstanceDatabase> GetSeletedDbsForBackup(int scheduleId)
        {
            List<InstanceDatabase> instanceDatabaseList = new List<InstanceDatabase>();

            ScheduleService scheduleService = new ScheduleService();
            var schedule = scheduleService.GetById(scheduleId);

            // A missing schedule, or one without SQL databases, yields an empty list.
            if (schedule != null && schedule.SqlDatabases.Any())
            {
                foreach (var db in schedule.SqlDatabases)
                {
                    // passwordInstance, lastupdate and ScheduleId are not filled from the
                    // schedule, so they keep their defaults.
                    instanceDatabaseList.Add(new InstanceDatabase { sqldatabaseId = db.SqldatabaseId, instanceName = db.InstanceName, databaseName = db.DatabaseName, existdb = db.Existsdb, userInstance = db.UserInstance });
                }
            }

            return instanceDatabaseList;
        }
    }
}
