/*
 * Uploader event kinds numbered from 1, so 0 matches none of them.
 */
namespace ZalviRix.Core.Entities
{
    public enum UploaderEventType
    {
        UploadProgress = 1,
        Message = 2,
        GeneralProgress = 3
    }
}
