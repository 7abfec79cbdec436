/*
 * Input for adding a directory; it leaves out the id and the schedule link.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.DTOs
{
    public partial class DirectoryCreate
    {
        public string? DirectoryPath { get; set; }

        public long? Active { get; set; }

        public string? Created { get; set; }

        public string? DirectoryInfo { get; set; }
    }
}
