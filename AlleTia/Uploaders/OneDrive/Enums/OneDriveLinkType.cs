/*
 * Sharing link types, serialised through EnumMember as view or edit.
 */
using System.Runtime.Serialization;

namespace AlleTia.Uploaders.OneDrive.Enums
{
    public enum OneDriveLinkType
    {
        [EnumMember(Value = "view")] View,
        [EnumMember(Value = "edit")] Edit,
    }
}
