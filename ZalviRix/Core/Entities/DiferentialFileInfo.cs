/*
 * Ties a file path and its last change, held as a string, to file and parent-folder ids.
 */
namespace ZalviRix.Core.Entities
{
    public class DiferentialFileInfo
    {
        public string FilePath { get; set; }

        public string LastChange { get; set; }

        public string FileId { get; set; }

        public string ParentFoldeId { get; set; }
    }
}
