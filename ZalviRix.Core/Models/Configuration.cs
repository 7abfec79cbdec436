/*
 * Name and value pair of text settings; both are declared non-null.
 */
namespace ZalviRix.Core.Models
{
    public partial class Configuration
    {
        public string ConfigName { get; set; } = null!;
        public string Value { get; set; } = null!;
    }
}
