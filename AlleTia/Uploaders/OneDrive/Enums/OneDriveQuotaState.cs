using System.Runtime.Serialization;

namespace AlleTia.Uploaders.OneDrive.Enums
{
     /// <summary>
     /// Quota states from Normal (0) upward; the EnumMember names are lower-case except Ok, which
     /// keeps its capital O.
     /// </summary>
     public enum OneDriveQuotaState
     {
          [EnumMember(Value = "normal")] Normal = 0,
          [EnumMember(Value = "nearing")] Nearing,
          [EnumMember(Value = "critical")] Critical,
          [EnumMember(Value = "exceeded")] Exceeded,
          [EnumMember(Value = "Ok")] Ok
     }
}
