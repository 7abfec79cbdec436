/*
 * States of a OneDrive asynchronous job, numbered 0 to 2 and serialised under their own names.
 */
using System.Runtime.Serialization;

namespace AlleTia.Uploaders.OneDrive.Enums
{
    public enum OneDriveAsyncJobStatus
    {
        [EnumMember(Value = "NotStarted")] NotStarted = 0,
        [EnumMember(Value = "InProgress")] InProgress = 1,
        [EnumMember(Value = "Complete")] Complete = 2,
    }
}
