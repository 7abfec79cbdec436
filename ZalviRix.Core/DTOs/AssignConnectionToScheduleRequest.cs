/*
 * Request body carrying the id of a stored connection string to attach to a schedule.
 */
namespace ZalviRix.Core.DTOs
{
    public class AssignConnectionToScheduleRequest
    {
        public int DatabaseConnectionStringId { get; set; }
    }
}
