/*
 * Input for adding a company: the same descriptive and credential fields as the output shape, but
 * without the company id or schedule link.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.DTOs
{
    public partial class CompanyCreate
    {
        public string? CompanyName { get; set; }

        public string? Created { get; set; }

        public string? Instance { get; set; }

        public string? UserDb { get; set; }

        public string? Password { get; set; }

        public string? Type { get; set; }
    }
}
