/*
 * Describes one connection setting: its key, its label, whether it is required, and its default
 * value.
 */
namespace ZalviRix.Core.DTOs
{
    public class ConnectionParameterSchema
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public bool Required { get; set; }
        public string DefaultValue { get; set; }
    }
}
