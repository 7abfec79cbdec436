namespace ZalviRix.Local.Api.Client
{
    using System = global::System;

    /// <summary>
    /// The requests of the local API client: each operation names its route once, and the
    /// stand-in in stubs/DataManager serves the same routes.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.0.3.0 (NJsonSchema v11.0.0.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class Client
    {
        private static readonly object NoBody = new object();
        private string _baseUrl;
        private System.Net.Http.HttpClient _httpClient;
        private static System.Lazy<Newtonsoft.Json.JsonSerializerSettings> _settings = new System.Lazy<Newtonsoft.Json.JsonSerializerSettings>(() => new Newtonsoft.Json.JsonSerializerSettings(), true);

        public Client(string baseUrl, System.Net.Http.HttpClient httpClient)
        {
            BaseUrl = baseUrl;
            _httpClient = httpClient;
        }

        public string BaseUrl
        {
            get { return _baseUrl; }
            set
            {
                _baseUrl = value;
                if (!string.IsNullOrEmpty(_baseUrl) && !_baseUrl.EndsWith("/"))
                    _baseUrl += '/';
            }
        }

        protected Newtonsoft.Json.JsonSerializerSettings JsonSerializerSettings { get { return _settings.Value; } }

        // Schedules

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Schedule>> GetSchedulesAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<System.Collections.Generic.ICollection<Schedule>>("GET", "api/Schedules", NoBody, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<DueSchedule>> GetDueSchedulesAsync(int max, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<System.Collections.Generic.ICollection<DueSchedule>>("GET", "api/Schedules/due?max=" + Url(max), NoBody, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<Schedule> ScheduleGetAsync(long id, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<Schedule>("GET", "api/Schedules/" + Url(id), NoBody, cancellationToken);
        }

        /// <returns>Schedule created successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<Schedule> CreateScheduleAsync(ScheduleCreate body, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<Schedule>("POST", "api/Schedules", body, cancellationToken);
        }

        /// <returns>Schedule updated successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task UpdateScheduleAsync(long id, Schedule body, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<object>("PUT", "api/Schedules/" + Url(id), body, cancellationToken);
        }

        /// <returns>Schedule deleted successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task DeleteScheduleAsync(long id, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<object>("DELETE", "api/Schedules/" + Url(id), NoBody, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ZalviRix.Core.Models.DatabaseConnectionTask>> GetScheduleDatabaseConnectionTasksAsync(long id, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<System.Collections.Generic.ICollection<ZalviRix.Core.Models.DatabaseConnectionTask>>("GET", "api/Schedules/" + Url(id) + "/ConnectionTasks", NoBody, cancellationToken);
        }

        // Companies of a schedule

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Company>> SchedulesCompaniesGetAsync(long id, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<System.Collections.Generic.ICollection<Company>>("GET", "api/Schedules/" + Url(id) + "/Companies", NoBody, cancellationToken);
        }

        /// <returns>Company added successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<Company> ScheduleAddCompanyAsync(int id, CompanyCreate body, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<Company>("POST", "api/Schedules/" + Url(id) + "/Companies", body, cancellationToken);
        }

        /// <returns>Companies added successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task ScheduleAddCompanyListAsync(int id, System.Collections.Generic.IEnumerable<CompanyCreate> body, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<object>("POST", "api/Schedules/" + Url(id) + "/Companies/list", body, cancellationToken);
        }

        /// <returns>Schedule deleted successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task ScheduleDeleteCompanyAsync(long id, long companyId, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("DELETE", "api/Schedules/" + Url(id) + "/Companies/" + Url(companyId), NoBody, cancellationToken);
        }

        // SQL databases of a schedule

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SqlDatabase>> ScheduleSqlDatabasesGetAsync(long id, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<System.Collections.Generic.ICollection<SqlDatabase>>("GET", "api/Schedules/" + Url(id) + "/SqlDatabases", NoBody, cancellationToken);
        }

        /// <returns>Schedule added successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<SqlDatabase> ScheduleAddSqlDatabaseAsync(int id, SqlDatabaseCreate body, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<SqlDatabase>("POST", "api/Schedules/" + Url(id) + "/SqlDatabases", body, cancellationToken);
        }

        /// <returns>Schedule added successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task ScheduleAddSqlDatabaseListAsync(int id, System.Collections.Generic.IEnumerable<SqlDatabaseCreate> body, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("POST", "api/Schedules/" + Url(id) + "/SqlDatabases/list", body, cancellationToken);
        }

        /// <returns>Schedule deleted successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task ScheduleDeleteSqlDatabaseAsync(long id, long sqldatabaseid, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("DELETE", "api/Schedules/" + Url(id) + "/SqlDatabases/" + Url(sqldatabaseid), NoBody, cancellationToken);
        }

        // Directories of a schedule

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Directory>> DirectoriesGetListAsync(long id, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<System.Collections.Generic.ICollection<Directory>>("GET", "api/Schedules/" + Url(id) + "/Directories", NoBody, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<Directory> DirectoriesGetItemAsync(long id, long itemId, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<Directory>("GET", "api/Schedules/" + Url(id) + "/Directories/" + Url(itemId), NoBody, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<Directory> DirectoryAddAsync(int id, DirectoryCreate body, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<Directory>("POST", "api/Schedules/" + Url(id) + "/Directories", body, cancellationToken);
        }

        /// <returns>Directory added successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task DirectoryAddListAsync(int id, System.Collections.Generic.IEnumerable<DirectoryCreate> body, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("POST", "api/Schedules/" + Url(id) + "/Directories/list", body, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<Directory> DirectoryUpdateAsync(int id, Directory body, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<Directory>("PUT", "api/Schedules/" + Url(id) + "/Directories", body, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task DirectoriesDeleteAsync(long id, long directoryId, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("DELETE", "api/Schedules/" + Url(id) + "/Directories/" + Url(directoryId), NoBody, cancellationToken);
        }

        // Scheduler values

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<string>> SchedulerAllAsync(System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<System.Collections.Generic.ICollection<string>>("GET", "api/Scheduler", NoBody, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task SchedulerPOSTAsync(string body, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("POST", "api/Scheduler", body, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<string> SchedulerGETAsync(int id, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<string>("GET", "api/Scheduler/" + Url(id), NoBody, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task SchedulerPUTAsync(int id, string body, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("PUT", "api/Scheduler/" + Url(id), body, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task SchedulerDELETEAsync(int id, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("DELETE", "api/Scheduler/" + Url(id), NoBody, cancellationToken);
        }

        // Shutdown on complete

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ScheduleShutdownRegistrationDto>> ScheduleShutdownOnCompleteAllAsync(System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<System.Collections.Generic.ICollection<ScheduleShutdownRegistrationDto>>("GET", "api/ScheduleShutdownOnComplete", NoBody, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ScheduleShutdownRegistrationDto> ScheduleShutdownOnCompletePOSTAsync(RegisterShutdownTaskRequest body, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<ScheduleShutdownRegistrationDto>("POST", "api/ScheduleShutdownOnComplete", body, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ScheduleShutdownRegistrationDto> ScheduleShutdownOnCompleteGETAsync(long scheduleId, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<ScheduleShutdownRegistrationDto>("GET", "api/ScheduleShutdownOnComplete/" + Url(scheduleId), NoBody, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task ScheduleShutdownOnCompleteDELETEAsync(long scheduleId, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("DELETE", "api/ScheduleShutdownOnComplete/" + Url(scheduleId), NoBody, cancellationToken);
        }

        // Shutdown chains

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ShutdownChainDto>> ShutdownChainsAllAsync(System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<System.Collections.Generic.ICollection<ShutdownChainDto>>("GET", "api/ShutdownChains", NoBody, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ShutdownChainDto> ShutdownChainsPOSTAsync(CreateShutdownChainRequest body, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<ShutdownChainDto>("POST", "api/ShutdownChains", body, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ShutdownChainDto> ShutdownChainsGETAsync(long chainId, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<ShutdownChainDto>("GET", "api/ShutdownChains/" + Url(chainId), NoBody, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ShutdownChainDto> ShutdownChainsPUTAsync(long chainId, UpdateShutdownChainRequest body, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<ShutdownChainDto>("PUT", "api/ShutdownChains/" + Url(chainId), body, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task ShutdownChainsDELETEAsync(long chainId, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("DELETE", "api/ShutdownChains/" + Url(chainId), NoBody, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ShutdownChainMemberDto> MembersPOSTAsync(long chainId, long scheduleId, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<ShutdownChainMemberDto>("POST", "api/ShutdownChains/" + Url(chainId) + "/members/" + Url(scheduleId), NoBody, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task MembersDELETEAsync(long chainId, long scheduleId, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("DELETE", "api/ShutdownChains/" + Url(chainId) + "/members/" + Url(scheduleId), NoBody, cancellationToken);
        }

        // Shutdown coordinator

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Schedule>> TasksWithShutdownAsync(System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<System.Collections.Generic.ICollection<Schedule>>("GET", "api/ShutdownCoordinator/tasks-with-shutdown", NoBody, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ShutdownCoordinatorState> StatusAsync(System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<ShutdownCoordinatorState>("GET", "api/ShutdownCoordinator/status", NoBody, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ShutdownCoordinatorLogEntry>> LogsAsync(int? take, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<System.Collections.Generic.ICollection<ShutdownCoordinatorLogEntry>>("GET", "api/ShutdownCoordinator/logs" + (take == null ? "" : "?take=" + Url(take.Value)), NoBody, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task TaskStartedAsync(long scheduleId, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("POST", "api/ShutdownCoordinator/tasks/" + Url(scheduleId) + "/started", NoBody, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task TaskCompletedAsync(long scheduleId, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("POST", "api/ShutdownCoordinator/tasks/" + Url(scheduleId) + "/completed", NoBody, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task TaskCancelledAsync(long scheduleId, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<object>("POST", "api/ShutdownCoordinator/tasks/" + Url(scheduleId) + "/cancelled", NoBody, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<CancelShutdownResult> CancelShutdownAsync(CancelShutdownRequest body, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<CancelShutdownResult>("POST", "api/ShutdownCoordinator/cancel", body, cancellationToken);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<CancelShutdownResult> PendingShutdownAsync(System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<CancelShutdownResult>("DELETE", "api/ShutdownCoordinator/pending-shutdown", NoBody, cancellationToken);
        }

        // SQL Server

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Database>> SQLServerDatabasesAsync(string server, string userid, string password, System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<System.Collections.Generic.ICollection<Database>>("GET", "api/SQLServer/databases?server=" + Url(server) + "&userid=" + Url(userid) + "&password=" + Url(password), NoBody, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<SqlInstancesResponse> GetSqlServerInstancesListAsync(System.Threading.CancellationToken cancellationToken)
        {
            return SendAsync<SqlInstancesResponse>("GET", "api/SQLServer/instances", NoBody, cancellationToken);
        }

        // Backup resources

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<BackupResource>> BackupResourcesListByScheduleIdAsync(int id, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<System.Collections.Generic.ICollection<BackupResource>>("GET", "api/BackupResources/schedule/" + Url(id), NoBody, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<BackupResource> BackupResourceGETAsync(int id, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<BackupResource>("GET", "api/BackupResources/" + Url(id), NoBody, cancellationToken);
        }

        /// <returns>Created</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<BackupResource> BackupResourcePOSTAsync(BackupResourceCreateDto body, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<BackupResource>("POST", "api/BackupResources", body, cancellationToken);
        }

        /// <returns>The name of the file the local API wrote.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<string> GenerateBackupAsync(GenerateBackup body, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<string>("POST", "api/BackupResources/generate-backup", body, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task BackupResourcePUTAsync(int id, BackupResourceUpdateDto body, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<object>("PUT", "api/BackupResources/" + Url(id), body, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task BackupResourceDeleteAsync(int id, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<object>("DELETE", "api/BackupResources/" + Url(id), NoBody, cancellationToken);
        }

        // Backups history

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<BackupsHistory>> GetBackupsHistoryAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<System.Collections.Generic.ICollection<BackupsHistory>>("GET", "api/BackupsHistory", NoBody, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<BackupsHistory> BackupHistoryGETAsync(int id, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<BackupsHistory>("GET", "api/BackupsHistory/" + Url(id), NoBody, cancellationToken);
        }

        /// <returns>Created</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<BackupsHistory> BackupHistoryPOSTAsync(BackupsHistoryCreate body, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<BackupsHistory>("POST", "api/BackupsHistory", body, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task BackupHistoryPUTAsync(long id, BackupsHistory body, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<object>("PUT", "api/BackupsHistory/" + Url(id), body, cancellationToken);
        }

        // General configuration

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<GeneralConfiguration> GeneralConfigurationGETAsync(System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<GeneralConfiguration>("GET", "api/GeneralConfiguration", NoBody, cancellationToken);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task GeneralConfigurationPUTAsync(GeneralConfiguration body, System.Threading.CancellationToken cancellationToken = default)
        {
            return SendAsync<object>("PUT", "api/GeneralConfiguration", body, cancellationToken);
        }

        private static string Url(object value)
        {
            return value == null ? "" : System.Uri.EscapeDataString(System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Sends one request (a JSON body unless <see cref="NoBody"/>) and reads the answer as T;
        /// a status outside 2xx, or a body that is not T, ends in <see cref="ApiException"/>.
        /// T = object means the operation returns nothing and the body is not read.
        /// </summary>
        private async System.Threading.Tasks.Task<T> SendAsync<T>(string method, string path, object body, System.Threading.CancellationToken cancellationToken)
        {
            using (var request_ = new System.Net.Http.HttpRequestMessage(new System.Net.Http.HttpMethod(method), new System.Uri(BaseUrl + path, System.UriKind.RelativeOrAbsolute)))
            {
                if (!ReferenceEquals(body, NoBody))
                {
                    var json_ = Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                    request_.Content = new System.Net.Http.StringContent(json_, System.Text.Encoding.UTF8, "application/json");
                }
                request_.Headers.Accept.Add(System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));

                using (var response_ = await _httpClient.SendAsync(request_, System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
                {
                    var headers_ = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IEnumerable<string>>();
                    foreach (var item_ in response_.Headers)
                        headers_[item_.Key] = item_.Value;
                    if (response_.Content != null && response_.Content.Headers != null)
                        foreach (var item_ in response_.Content.Headers)
                            headers_[item_.Key] = item_.Value;

                    var status_ = (int)response_.StatusCode;
                    if (status_ < 200 || status_ >= 300)
                    {
                        var responseData_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                        throw new ApiException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseData_, headers_, null);
                    }
                    if (typeof(T) == typeof(object))
                        return default(T);
                    return await ReadObjectResponseAsync<T>(response_, status_, headers_).ConfigureAwait(false);
                }
            }
        }

        private async System.Threading.Tasks.Task<T> ReadObjectResponseAsync<T>(System.Net.Http.HttpResponseMessage response, int status, System.Collections.Generic.IReadOnlyDictionary<string, System.Collections.Generic.IEnumerable<string>> headers)
        {
            if (ReadResponseAsString)
            {
                var responseText = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                try
                {
                    return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseText, JsonSerializerSettings);
                }
                catch (Newtonsoft.Json.JsonException exception)
                {
                    throw new ApiException("Could not deserialize the response body string as " + typeof(T).FullName + ".", status, responseText, headers, exception);
                }
            }
            try
            {
                using (var responseStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                using (var streamReader = new System.IO.StreamReader(responseStream))
                using (var jsonTextReader = new Newtonsoft.Json.JsonTextReader(streamReader))
                {
                    var serializer = Newtonsoft.Json.JsonSerializer.Create(JsonSerializerSettings);
                    return serializer.Deserialize<T>(jsonTextReader);
                }
            }
            catch (Newtonsoft.Json.JsonException exception)
            {
                throw new ApiException("Could not deserialize the response body stream as " + typeof(T).FullName + ".", status, string.Empty, headers, exception);
            }
        }
    }
}
