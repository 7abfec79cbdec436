/*
 * Input for adding a SQL Server database: instance, database name and login only.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.DTOs
{
    public partial class SqlDatabaseCreate
    {
        public string? InstanceName { get; set; }

        public string? DatabaseName { get; set; }

        public string? UserInstance { get; set; }

        public string? PasswordInstance { get; set; }

    }
}
