/*
 * Kind of database, with a connection string template and all stored connection strings of that
 * kind.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.Models
{
    public class DatabaseType
    {
        [Key]
        public int Id { get; set; }
        public string Name { get; set; }
        public string StringConnectionTemplate { get; set; }
        public ICollection<DatabaseConnectionString> DatabaseConnectionStrings { get; set; }
    }
}
