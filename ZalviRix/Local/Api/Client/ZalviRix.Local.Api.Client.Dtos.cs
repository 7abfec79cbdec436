namespace ZalviRix.Local.Api.Client
{
    // The client's models that the local API shares with ZalviRix.Core: each is the Core DTO
    // under the client's name, so the services and their callers keep the client namespace.
    public class Schedule : ZalviRix.Core.DTOs.Schedule { }
    public class ScheduleCreate : ZalviRix.Core.DTOs.ScheduleCreate { }
    public class SqlDatabase : ZalviRix.Core.DTOs.SqlDatabase { }
    public class SqlDatabaseCreate : ZalviRix.Core.DTOs.SqlDatabaseCreate { }
    public class Directory : ZalviRix.Core.DTOs.Directory { }
    public class DirectoryCreate : ZalviRix.Core.DTOs.DirectoryCreate { }
    public class BackupResource : ZalviRix.Core.DTOs.BackupResource { }
    public class GenerateBackup : ZalviRix.Core.DTOs.GenerateBackup { }
    public class SqlInstancesResponse : ZalviRix.Core.DTOs.SqlInstancesResponse { }
    public class IResult : ZalviRix.Core.DTOs.IResult { }
    public class GeneralConfiguration : ZalviRix.Core.Models.GeneralConfiguration { }
    public class CreateShutdownChainRequest : ZalviRix.Core.DTOs.ShutdownCoordinator.CreateShutdownChainRequest { }
    public class UpdateShutdownChainRequest : ZalviRix.Core.DTOs.ShutdownCoordinator.UpdateShutdownChainRequest { }
    public class RegisterShutdownTaskRequest : ZalviRix.Core.DTOs.ShutdownCoordinator.RegisterShutdownTaskRequest { }
    public class ScheduleShutdownRegistrationDto : ZalviRix.Core.DTOs.ShutdownCoordinator.ScheduleShutdownRegistrationDto { }
    public class ShutdownChainDto : ZalviRix.Core.DTOs.ShutdownCoordinator.ShutdownChainDto { }
    public class ShutdownChainMemberDto : ZalviRix.Core.DTOs.ShutdownCoordinator.ShutdownChainMemberDto { }
    public class CancelShutdownRequest : ZalviRix.Core.DTOs.ShutdownCoordinator.CancelShutdownRequest { }
    public class CancelShutdownResult : ZalviRix.Core.DTOs.ShutdownCoordinator.CancelShutdownResult { }

    /// <summary>
    /// A database of a SQL Server instance, as the local API lists it.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.3.0 (NJsonSchema v11.0.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class Database
    {
        [Newtonsoft.Json.JsonPropertyAttribute("name", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }
    }
}
