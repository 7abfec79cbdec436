/*
 * Link row joining one schedule to one stored connection string, so a connection can serve many
 * schedules and a schedule many connections.
 */
using ZalviRix.Core.Models;
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.Models
{
    public class DatabaseConnectionTask
    {
        [Key]
        public int Id { get; set; }
        public long ScheduleId { get; set; }
        public int DatabaseConnectionStringId { get; set; }
        public virtual DatabaseConnectionString DatabaseConnectionString { get; set; }
        public virtual Schedule Schedule { get; set; }
    }
}
