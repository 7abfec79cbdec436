using System.Collections.Generic;
using ZalviRix.Core.Entities;

namespace AlleTia
{
    /// <summary>
    /// State left by a folder synchronisation: the files sent and the cloud folders, keyed by path.
    /// </summary>
    public class DiferentialProcessResult
    {
        public Dictionary<string, DiferentialFileInfo> DirectoryResult { get; set; }
        public Dictionary<string, DifferentialFolderInfo> FolderResult { get; set; }
    }
}
