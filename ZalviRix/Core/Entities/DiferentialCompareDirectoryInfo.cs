/*
 * Same members as DiferentialComapareDirectoryInfo: file id, parent folder id and differential
 * status.
 */
using ZalviRix.Core.Enumerations;
using AlleTia;

namespace ZalviRix.Core.Entities
{
    public class DiferentialCompareDirectoryInfo
    {

        public string FileId { get; set; }

        public string ParentFoldeId { get; set; }

        public DiferentialFileStatus DiferentialFileStatus { get; set; }
    }
}
