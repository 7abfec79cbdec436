namespace AlleTia
{
    /// <summary>
    /// One file waiting to be uploaded by a synchronisation worker, with its cloud folder.
    /// </summary>
    public class UploadWorkItem
    {
        public string FilePath { get; set; }
        public string FolderId { get; set; }
    }
}
