/*
 * Pairs a file id and its parent folder id with a New, Modified or Deleted status.
 */
using ZalviRix.Core.Enumerations;
using AlleTia;

namespace ZalviRix.Core.Entities
{
    public class DiferentialComapareDirectoryInfo
    {
        public string FileId { get; set; }

        public string ParentFoldeId { get; set; }

        public DiferentialFileStatus DiferentialFileStatus { get; set; }
    }
}
