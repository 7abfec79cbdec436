namespace ZalviRix.Local.Api.Client
{
    using System = global::System;

    /// <summary>
    /// One persisted operational log entry.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.0.3.0 (NJsonSchema v11.0.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class ShutdownCoordinatorLogEntry 
    {

        private System.DateTimeOffset _timestampUtc;

        private string _action;

        private CoordinatorPhase _phase;

        private System.Nullable<long> _scheduleId;

        private string _message;

        private string _reason;

        /// <remarks>
        /// Defines the time (UTC) when the action occurred.
        /// </remarks>
        [Newtonsoft.Json.JsonPropertyAttribute("timestampUtc", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.DateTimeOffset TimestampUtc
        {
            get
            {
                return _timestampUtc;
            }
            set 
            {
                _timestampUtc = value;
            }
        }

        /// <remarks>
        /// Defines the logical action label (for example evaluate, request, cancel, complete).
        /// </remarks>
        [Newtonsoft.Json.JsonPropertyAttribute("action", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Action
        {
            get
            {
                return _action;
            }
            set 
            {
                _action = value;
            }
        }

        /// <remarks>
        /// Defines the coordinator phase at the time the entry was persisted or returned by the API.
        /// </remarks>
        [Newtonsoft.Json.JsonPropertyAttribute("phase", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public CoordinatorPhase Phase
        {
            get
            {
                return _phase;
            }
            set 
            {
                _phase = value;
            }
        }

        /// <remarks>
        /// Defines the associated schedule identifier, when the entry is tied to one schedule.
        /// </remarks>
        [Newtonsoft.Json.JsonPropertyAttribute("scheduleId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<long> ScheduleId
        {
            get
            {
                return _scheduleId;
            }
            set 
            {
                _scheduleId = value;
            }
        }

        /// <remarks>
        /// Defines the human-readable audit or diagnostic message.
        /// </remarks>
        [Newtonsoft.Json.JsonPropertyAttribute("message", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Message
        {
            get
            {
                return _message;
            }
            set 
            {
                _message = value;
            }
        }

        /// <remarks>
        /// Defines the optional persisted reason code for request, cancellation or completion of the shutdown flow.
        /// </remarks>
        [Newtonsoft.Json.JsonPropertyAttribute("reason", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Reason
        {
            get
            {
                return _reason;
            }
            set 
            {
                _reason = value;
            }
        }

    }
    /// <summary>
    /// Current Shutdown Coordinator state exposed by the local IPC API.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.0.3.0 (NJsonSchema v11.0.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class ShutdownCoordinatorState 
    {

        private CoordinatorPhase _phase;
        private System.Collections.Generic.ICollection<long> _activeTaskIds;
        private System.Nullable<long> _waitingChainId;
        private bool _canCancelPendingShutdown;

        private System.Nullable<System.DateTimeOffset> _graceStartedAtUtc;

        private System.Nullable<System.DateTimeOffset> _graceEndsAtUtc;

        private System.Nullable<int> _remainingGraceSeconds;

        private int _shutdownDelaySeconds;

        private string _lastError;

        /// <remarks>
        /// Define a fase atual do coordenador.
        /// </remarks>
        [Newtonsoft.Json.JsonPropertyAttribute("phase", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public CoordinatorPhase Phase
        {
            get
            {
                return _phase;
            }
            set 
            {
                _phase = value;
            }
        }

        /// <summary>
        /// Lista de taks Ids de schedules ativas
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("activeTaskIds", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Collections.Generic.ICollection<long> ActiveTaskIds
        {
            get
            {
                return _activeTaskIds;
            }
            set 
            {
                _activeTaskIds = value;
            }
        }

        /// <summary>
        /// Define o id da task do agendamento aguardando o desligamento
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("waitingChainId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<long> WaitingChainId
        {
            get
            {
                return _waitingChainId;
            }
            set 
            {
                _waitingChainId = value;
            }
        }

        /// <summary>
        /// Indica se o desligamento pendente pode ser cancelado
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("canCancelPendingShutdown", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool CanCancelPendingShutdown
        {
            get
            {
                return _canCancelPendingShutdown;
            }
            set 
            {
                _canCancelPendingShutdown = value;
            }
        }

        /// <summary>
        /// Data e hora UTC do inicio do período de cancelamento
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("graceStartedAtUtc", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTimeOffset> GraceStartedAtUtc
        {
            get
            {
                return _graceStartedAtUtc;
            }
            set 
            {
                _graceStartedAtUtc = value;
            }
        }

        /// <summary>
        /// Data e hora UTC do fim do período de cancelamento
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("graceEndsAtUtc", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<System.DateTimeOffset> GraceEndsAtUtc
        {
            get
            {
                return _graceEndsAtUtc;
            }
            set 
            {
                _graceEndsAtUtc = value;
            }
        }

        /// <summary>
        /// Tempo restante em segundos até o fim do período de cancelamento
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("remainingGraceSeconds", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> RemainingGraceSeconds
        {
            get
            {
                return _remainingGraceSeconds;
            }
            set 
            {
                _remainingGraceSeconds = value;
            }
        }

        /// <summary>
        /// Tempo de espera antes do desligamento atual em segundos
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("shutdownDelaySeconds", Required = Newtonsoft.Json.Required.DisallowNull, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int ShutdownDelaySeconds
        {
            get
            {
                return _shutdownDelaySeconds;
            }
            set 
            {
                _shutdownDelaySeconds = value;
            }
        }

        /// <summary>
        /// Ultimo erro ocorrido no processo de desligamento
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("lastError", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string LastError
        {
            get
            {
                return _lastError;
            }
            set 
            {
                _lastError = value;
            }
        }

    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NJsonSchema", "14.0.3.0 (NJsonSchema v11.0.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public class ProblemDetails 
    {

        private System.Collections.Generic.IDictionary<string, object> _additionalProperties;
        private string _type;

        private string _title;

        private System.Nullable<int> _status;

        private string _detail;

        private string _instance;

        [Newtonsoft.Json.JsonPropertyAttribute("type", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Type
        {
            get
            {
                return _type;
            }
            set 
            {
                _type = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("title", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Title
        {
            get
            {
                return _title;
            }
            set 
            {
                _title = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("status", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public System.Nullable<int> Status
        {
            get
            {
                return _status;
            }
            set 
            {
                _status = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("detail", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Detail
        {
            get
            {
                return _detail;
            }
            set 
            {
                _detail = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("instance", Required = Newtonsoft.Json.Required.Default, NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Instance
        {
            get
            {
                return _instance;
            }
            set 
            {
                _instance = value;
            }
        }

        [Newtonsoft.Json.JsonExtensionDataAttribute]
        public System.Collections.Generic.IDictionary<string, object> AdditionalProperties
        {
            get
            {
                return _additionalProperties ?? (_additionalProperties = new System.Collections.Generic.Dictionary<string, object>());
            }
            set => _additionalProperties = value;
        }
    }
}
