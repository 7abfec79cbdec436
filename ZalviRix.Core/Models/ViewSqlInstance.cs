/*
 * Projection of a SQL database entry that leaves out the password and dates, with every value
 * nullable.
 */
using System.Text.Json.Serialization;

namespace ZalviRix.Core.Models
{
    public class ViewSqlInstance
    {
        public long? SqldatabaseId { get; set; }

        public string? InstanceName { get; set; }

        public string? DatabaseName { get; set; }

        public string? UserInstance { get; set; }

        public long? ActiveBackup { get; set; }

        public long? Existsdb { get; set; }

        public long? ScheduleId { get; set; }

    }
}
