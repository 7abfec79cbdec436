/*
 * Sharing scopes Anonymous (0) and Organization (1), serialised as lower-case strings through
 * EnumMember.
 */
using System.Runtime.Serialization;

namespace AlleTia.Uploaders.OneDrive.Enums
{
    public enum OneDriveSharingScope
    {
        [EnumMember(Value = "anonymous")] Anonymous = 0,
        [EnumMember(Value = "organization")] Organization = 1

    }
}
