/*
 * Outgoing resource type: its numeric id and display name.
 */
namespace ZalviRix.Core.DTOs
{
    public partial class ResourceType
    {
        public int Id { get; set; }
        public string TypeName { get; set; }
    }
}
