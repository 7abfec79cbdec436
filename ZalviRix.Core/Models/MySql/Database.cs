/*
 * A MySQL database found on a server, identified by name only.
 */
using System.Text.Json.Serialization;

namespace ZalviRix.Core.Models.MySql
{
    public class Database
    {
        public string Name { get; set; }
    }
}
