/*
 * Stored resource type: an id and a name, referenced by backup resources.
 */
namespace ZalviRix.Core.Models
{
    public partial class ResourceType
    {
        public int Id { get; set; }
        public string TypeName { get; set; }
    }
}
