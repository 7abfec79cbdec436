/*
 * Result of UploadFileAsync: local path, sent flag, cloud id and parent folder.
 */
namespace ZalviRix.Core.Entities.Uploaders
{
    public class FileSended
    {
        public string FilePath { get; set; }

        public bool Sended { get; set; }

        public string CloudKeyId { get; set; }

        public string ParentFolderId { get; set; }
    }
}
