/*
 * Resync instructions; NoResyncRequired serialises as none, while the other two use their member
 * names as EnumMember strings.
 */
using System.Runtime.Serialization;

namespace AlleTia.Uploaders.OneDrive.Enums
{
     public enum OneDriveResyncLogicTypes
     {
          [EnumMember(Value = "none")] NoResyncRequired,
          [EnumMember(Value = "ResetCacheAndFullSync")]  ResetCacheAndFullSync,
          [EnumMember(Value = "FullSyncAndUploadDifferences")] FullSyncAndUploadDifferences
     }
}
