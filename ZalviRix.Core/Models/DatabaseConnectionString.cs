/*
 * Stored connection string of a given database type; the Global flag marks it, and
 * DatabaseConnectionTask rows link it to schedules.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.Models
{
    public class DatabaseConnectionString
    {
        [Key]
        public int Id { get; set; }
        public string? ConnectionString { get; set; }
        public int DatabaseTypeId { get; set; }
        public virtual DatabaseType DatabaseType { get; set; }
        public bool Global { get; set; }
        public ICollection<DatabaseConnectionTask> DatabaseConnectionTasks { get; set; }

    }
}
