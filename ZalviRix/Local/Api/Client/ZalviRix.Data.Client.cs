namespace ZalviRix.Local.Api.Client
{
	using System = global::System;

	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.3.0 (NJsonSchema v11.0.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class BackupResourceCreateDto 
	{
		private string _resourceName;
[Newtonsoft.Json.JsonPropertyAttribute("resourceName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string ResourceName 
		{
			get { return this._resourceName; }
			set { this._resourceName = value; }
		}

		private int _resourceTypeId;
[Newtonsoft.Json.JsonPropertyAttribute("resourceTypeId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int ResourceTypeId 
		{
			get { return this._resourceTypeId; }
			set { this._resourceTypeId = value; }
		}

		private string _hostAddress;
[Newtonsoft.Json.JsonPropertyAttribute("hostAddress", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string HostAddress 
		{
			get { return this._hostAddress; }
			set { this._hostAddress = value; }
		}

		private int? _hostPort;
[Newtonsoft.Json.JsonPropertyAttribute("hostPort", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? HostPort 
		{
			get { return this._hostPort; }
			set { this._hostPort = value; }
		}

		private string _databaseName;
[Newtonsoft.Json.JsonPropertyAttribute("databaseName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string DatabaseName 
		{
			get { return this._databaseName; }
			set { this._databaseName = value; }
		}

		private string _resourcePath;
[Newtonsoft.Json.JsonPropertyAttribute("resourcePath", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string ResourcePath 
		{
			get { return this._resourcePath; }
			set { this._resourcePath = value; }
		}

		private string _accessUsername;
[Newtonsoft.Json.JsonPropertyAttribute("accessUsername", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string AccessUsername 
		{
			get { return this._accessUsername; }
			set { this._accessUsername = value; }
		}

		private string _accessDomain;
[Newtonsoft.Json.JsonPropertyAttribute("accessDomain", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string AccessDomain 
		{
			get { return this._accessDomain; }
			set { this._accessDomain = value; }
		}

		private string _accessPassword;
[Newtonsoft.Json.JsonPropertyAttribute("accessPassword", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string AccessPassword 
		{
			get { return this._accessPassword; }
			set { this._accessPassword = value; }
		}

		private string _relatedApplication;
[Newtonsoft.Json.JsonPropertyAttribute("relatedApplication", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string RelatedApplication 
		{
			get { return this._relatedApplication; }
			set { this._relatedApplication = value; }
		}

		private string _notes;
[Newtonsoft.Json.JsonPropertyAttribute("notes", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Notes 
		{
			get { return this._notes; }
			set { this._notes = value; }
		}

		private string _metadataJson;
[Newtonsoft.Json.JsonPropertyAttribute("metadataJson", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string MetadataJson 
		{
			get { return this._metadataJson; }
			set { this._metadataJson = value; }
		}

		private int _taskId;
[Newtonsoft.Json.JsonPropertyAttribute("taskId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int TaskId 
		{
			get { return this._taskId; }
			set { this._taskId = value; }
		}
	}


	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.3.0 (NJsonSchema v11.0.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class BackupResourceUpdateDto 
	{
		private int _id;
[Newtonsoft.Json.JsonPropertyAttribute("id", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int Id 
		{
			get { return this._id; }
			set { this._id = value; }
		}

		private string _resourceName;
[Newtonsoft.Json.JsonPropertyAttribute("resourceName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string ResourceName 
		{
			get { return this._resourceName; }
			set { this._resourceName = value; }
		}

		private int _resourceTypeId;
[Newtonsoft.Json.JsonPropertyAttribute("resourceTypeId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int ResourceTypeId 
		{
			get { return this._resourceTypeId; }
			set { this._resourceTypeId = value; }
		}

		private string _hostAddress;
[Newtonsoft.Json.JsonPropertyAttribute("hostAddress", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string HostAddress 
		{
			get { return this._hostAddress; }
			set { this._hostAddress = value; }
		}

		private int? _hostPort;
[Newtonsoft.Json.JsonPropertyAttribute("hostPort", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? HostPort 
		{
			get { return this._hostPort; }
			set { this._hostPort = value; }
		}

		private string _databaseName;
[Newtonsoft.Json.JsonPropertyAttribute("databaseName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string DatabaseName 
		{
			get { return this._databaseName; }
			set { this._databaseName = value; }
		}

		private string _resourcePath;
[Newtonsoft.Json.JsonPropertyAttribute("resourcePath", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string ResourcePath 
		{
			get { return this._resourcePath; }
			set { this._resourcePath = value; }
		}

		private string _accessUsername;
[Newtonsoft.Json.JsonPropertyAttribute("accessUsername", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string AccessUsername 
		{
			get { return this._accessUsername; }
			set { this._accessUsername = value; }
		}

		private string _accessDomain;
[Newtonsoft.Json.JsonPropertyAttribute("accessDomain", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string AccessDomain 
		{
			get { return this._accessDomain; }
			set { this._accessDomain = value; }
		}

		private string _accessPassword;
[Newtonsoft.Json.JsonPropertyAttribute("accessPassword", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string AccessPassword 
		{
			get { return this._accessPassword; }
			set { this._accessPassword = value; }
		}

		private string _relatedApplication;
[Newtonsoft.Json.JsonPropertyAttribute("relatedApplication", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string RelatedApplication 
		{
			get { return this._relatedApplication; }
			set { this._relatedApplication = value; }
		}

		private string _notes;
[Newtonsoft.Json.JsonPropertyAttribute("notes", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Notes 
		{
			get { return this._notes; }
			set { this._notes = value; }
		}

		private string _metadataJson;
[Newtonsoft.Json.JsonPropertyAttribute("metadataJson", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string MetadataJson 
		{
			get { return this._metadataJson; }
			set { this._metadataJson = value; }
		}
	}


	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.3.0 (NJsonSchema v11.0.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class BackupsHistory 
	{
		private long _backupId;
[Newtonsoft.Json.JsonPropertyAttribute("backupId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long BackupId 
		{
			get { return this._backupId; }
			set { this._backupId = value; }
		}

		private string _backupDateTime;
[Newtonsoft.Json.JsonPropertyAttribute("backupDateTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string BackupDateTime 
		{
			get { return this._backupDateTime; }
			set { this._backupDateTime = value; }
		}

		private string _backupEndTime;
[Newtonsoft.Json.JsonPropertyAttribute("backupEndTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string BackupEndTime 
		{
			get { return this._backupEndTime; }
			set { this._backupEndTime = value; }
		}

		private string _cloudFolderId;
[Newtonsoft.Json.JsonPropertyAttribute("cloudFolderId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string CloudFolderId 
		{
			get { return this._cloudFolderId; }
			set { this._cloudFolderId = value; }
		}

		private long? _parentCloudId;
[Newtonsoft.Json.JsonPropertyAttribute("parentCloudId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long? ParentCloudId 
		{
			get { return this._parentCloudId; }
			set { this._parentCloudId = value; }
		}

		private bool _deleted;
[Newtonsoft.Json.JsonPropertyAttribute("deleted", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public bool Deleted 
		{
			get { return this._deleted; }
			set { this._deleted = value; }
		}

		private string _cloudPlatform;
[Newtonsoft.Json.JsonPropertyAttribute("cloudPlatform", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string CloudPlatform 
		{
			get { return this._cloudPlatform; }
			set { this._cloudPlatform = value; }
		}

		private long? _backupDone;
[Newtonsoft.Json.JsonPropertyAttribute("backupDone", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long? BackupDone 
		{
			get { return this._backupDone; }
			set { this._backupDone = value; }
		}

		private System.Collections.Generic.ICollection<IResult> _lastExecutionResult;
[Newtonsoft.Json.JsonPropertyAttribute("lastExecutionResult", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public System.Collections.Generic.ICollection<IResult> LastExecutionResult 
		{
			get { return this._lastExecutionResult; }
			set { this._lastExecutionResult = value; }
		}

		private string _account;
[Newtonsoft.Json.JsonPropertyAttribute("account", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Account 
		{
			get { return this._account; }
			set { this._account = value; }
		}

		private long? _scheduleId;
[Newtonsoft.Json.JsonPropertyAttribute("scheduleId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long? ScheduleId 
		{
			get { return this._scheduleId; }
			set { this._scheduleId = value; }
		}

		private Schedule _schedule;
[Newtonsoft.Json.JsonPropertyAttribute("schedule", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public Schedule Schedule 
		{
			get { return this._schedule; }
			set { this._schedule = value; }
		}
	}


	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.3.0 (NJsonSchema v11.0.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class BackupsHistoryCreate 
	{
		private string _backupDateTime;
[Newtonsoft.Json.JsonPropertyAttribute("backupDateTime", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string BackupDateTime 
		{
			get { return this._backupDateTime; }
			set { this._backupDateTime = value; }
		}

		private string _cloudFolderId;
[Newtonsoft.Json.JsonPropertyAttribute("cloudFolderId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string CloudFolderId 
		{
			get { return this._cloudFolderId; }
			set { this._cloudFolderId = value; }
		}

		private long? _parentCloudId;
[Newtonsoft.Json.JsonPropertyAttribute("parentCloudId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long? ParentCloudId 
		{
			get { return this._parentCloudId; }
			set { this._parentCloudId = value; }
		}

		private string _cloudPlatform;
[Newtonsoft.Json.JsonPropertyAttribute("cloudPlatform", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string CloudPlatform 
		{
			get { return this._cloudPlatform; }
			set { this._cloudPlatform = value; }
		}

		private string _account;
[Newtonsoft.Json.JsonPropertyAttribute("account", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Account 
		{
			get { return this._account; }
			set { this._account = value; }
		}

		private long? _scheduleId;
[Newtonsoft.Json.JsonPropertyAttribute("scheduleId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long? ScheduleId 
		{
			get { return this._scheduleId; }
			set { this._scheduleId = value; }
		}
	}


	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.3.0 (NJsonSchema v11.0.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class Company 
	{
		private long _companyId;
[Newtonsoft.Json.JsonPropertyAttribute("companyId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long CompanyId 
		{
			get { return this._companyId; }
			set { this._companyId = value; }
		}

		private string _companyName;
[Newtonsoft.Json.JsonPropertyAttribute("companyName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string CompanyName 
		{
			get { return this._companyName; }
			set { this._companyName = value; }
		}

		private string _created;
[Newtonsoft.Json.JsonPropertyAttribute("created", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Created 
		{
			get { return this._created; }
			set { this._created = value; }
		}

		private string _instance;
[Newtonsoft.Json.JsonPropertyAttribute("instance", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Instance 
		{
			get { return this._instance; }
			set { this._instance = value; }
		}

		private string _userDb;
[Newtonsoft.Json.JsonPropertyAttribute("userDb", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string UserDb 
		{
			get { return this._userDb; }
			set { this._userDb = value; }
		}

		private string _password;
[Newtonsoft.Json.JsonPropertyAttribute("password", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Password 
		{
			get { return this._password; }
			set { this._password = value; }
		}

		private string _type;
[Newtonsoft.Json.JsonPropertyAttribute("type", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Type 
		{
			get { return this._type; }
			set { this._type = value; }
		}

		private long _scheduleId;
[Newtonsoft.Json.JsonPropertyAttribute("scheduleId", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public long ScheduleId 
		{
			get { return this._scheduleId; }
			set { this._scheduleId = value; }
		}
	}


	[System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "14.0.3.0 (NJsonSchema v11.0.0.0 (Newtonsoft.Json v13.0.0.0))")]
	public class CompanyCreate 
	{
		private string _companyName;
[Newtonsoft.Json.JsonPropertyAttribute("companyName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string CompanyName 
		{
			get { return this._companyName; }
			set { this._companyName = value; }
		}

		private string _created;
[Newtonsoft.Json.JsonPropertyAttribute("created", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Created 
		{
			get { return this._created; }
			set { this._created = value; }
		}

		private string _instance;
[Newtonsoft.Json.JsonPropertyAttribute("instance", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Instance 
		{
			get { return this._instance; }
			set { this._instance = value; }
		}

		private string _userDb;
[Newtonsoft.Json.JsonPropertyAttribute("userDb", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string UserDb 
		{
			get { return this._userDb; }
			set { this._userDb = value; }
		}

		private string _password;
[Newtonsoft.Json.JsonPropertyAttribute("password", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Password 
		{
			get { return this._password; }
			set { this._password = value; }
		}

		private string _type;
[Newtonsoft.Json.JsonPropertyAttribute("type", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Type 
		{
			get { return this._type; }
			set { this._type = value; }
		}
	}
}
