/*
 * OneDrive drive kinds; EnumMember gives their wire strings, with SharePointDocumentLibrary
 * serialised as documentLibrary.
 */
using System.Runtime.Serialization;

namespace AlleTia.Uploaders.OneDrive.Enums
{
    public enum OneDriveDriveType
    {
        [EnumMember(Value = "personal")] Personal,
        [EnumMember(Value = "business")] Business,
        [EnumMember(Value = "documentLibrary")] SharePointDocumentLibrary,
    }
}
