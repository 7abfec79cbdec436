/*
 * Special OneDrive folders; EnumMember supplies the serialised names, notably approot for
 * AppFolder and cameraroll for CameraRoll.
 */
using System.Runtime.Serialization;

namespace AlleTia.Uploaders.OneDrive.Enums
{
    public enum OneDriveKnownFolder
    {
        [EnumMember(Value = "approot")] AppFolder,
        [EnumMember(Value = "documents")] Documents,
        [EnumMember(Value = "photos")] Photos,
        [EnumMember(Value = "cameraroll")] CameraRoll,
        [EnumMember(Value = "public")] Public

    }
}
