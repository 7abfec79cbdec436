/*
 * Name-conflict choices, serialised through EnumMember as the lower-case strings fail, replace and
 * rename.
 */
using System.Runtime.Serialization;

namespace AlleTia.Uploaders.OneDrive.Enums
{
     public enum NameConflictBehavior
     {
          [EnumMember(Value = "fail")] Fail,
          [EnumMember(Value = "replace")] Replace,
          [EnumMember(Value = "rename")] Rename
     }
}
