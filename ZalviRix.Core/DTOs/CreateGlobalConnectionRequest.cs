/*
 * Request naming a database type plus its connection parameters as name-value pairs.
 */
using System.Collections.Generic;

namespace ZalviRix.Core.DTOs
{
    public class CreateGlobalConnectionRequest
    {
        public int DatabaseTypeId { get; set; }
        public Dictionary<string, string> ConnectionParams { get; set; }
    }
}
