/*
 * OneDrive asynchronous job kinds: DownloadUrl (0) or CopyItem (1), serialised under those names.
 */
using System.Runtime.Serialization;

namespace AlleTia.Uploaders.OneDrive.Enums
{
    public enum OneDriveAsyncJobType
    {
        [EnumMember(Value = "DownloadUrl")] DownloadUrl = 0,
        [EnumMember(Value = "CopyItem")] CopyItem = 1

    }
}
