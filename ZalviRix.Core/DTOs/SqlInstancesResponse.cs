/*
 * List of discovered SQL instance names; Count is computed from the list and is zero while it is
 * empty.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ZalviRix.Core.DTOs
{
    public partial class SqlInstancesResponse
    {
        public int Count => Instances.Count;
        public List<string> Instances { get; set; } = new List<string>();
    }
}
