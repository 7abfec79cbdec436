namespace ZalviRix.Local.Api.Client
{
    using System = global::System;

    public partial class Client
    {
        /// <returns>Schedule deleted successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task ScheduleDeleteCompanyAsync(long id, long companyId)
        {
            // Like every overload in this partial, this passes CancellationToken.None, so the
            // request cannot be cancelled from here. Callers that need a timeout or an abort must
            // use the overload that takes a token.
            return ScheduleDeleteCompanyAsync(id, companyId, System.Threading.CancellationToken.None);
        }

        /// <returns>Schedule added successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<SqlDatabase>> ScheduleSqlDatabasesGetAsync(long id)
        {
            return ScheduleSqlDatabasesGetAsync(id, System.Threading.CancellationToken.None);
        }

        /// <returns>Schedule added successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<SqlDatabase> ScheduleAddSqlDatabaseAsync(int id, SqlDatabaseCreate body)
        {
            // The schedule id is an int here, while the get and delete calls take a long. Through
            // this overload, only ids up to 2,147,483,647 can be passed.
            return ScheduleAddSqlDatabaseAsync(id, body, System.Threading.CancellationToken.None);
        }

        /// <returns>Schedule added successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task ScheduleAddSqlDatabaseListAsync(int id, System.Collections.Generic.IEnumerable<SqlDatabaseCreate> body)
        {
            // The same int limit applies to the id. The whole list is sent in one call, and the
            // body is forwarded exactly as given, whether it is empty or null.
            return ScheduleAddSqlDatabaseListAsync(id, body, System.Threading.CancellationToken.None);
        }

        /// <returns>Schedule deleted successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task ScheduleDeleteSqlDatabaseAsync(long id, long sqldatabaseid)
        {
            return ScheduleDeleteSqlDatabaseAsync(id, sqldatabaseid, System.Threading.CancellationToken.None);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Directory>> DirectoriesGetListAsync(long id)
        {
            return DirectoriesGetListAsync(id, System.Threading.CancellationToken.None);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<Directory> DirectoriesGetItemAsync(long id, long itemId)
        {
            return DirectoriesGetItemAsync(id, itemId, System.Threading.CancellationToken.None);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<Directory> DirectoryAddAsync(int id, DirectoryCreate body)
        {
            // The id is an int here too, while DirectoriesGetListAsync and DirectoriesDeleteAsync
            // take a long for the same position. The 32-bit range therefore applies to add,
            // add-list and update.
            return DirectoryAddAsync(id, body, System.Threading.CancellationToken.None);
        }

        /// <returns>Directory added successfully.</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task DirectoryAddListAsync(int id, System.Collections.Generic.IEnumerable<DirectoryCreate> body)
        {
            return DirectoryAddListAsync(id, body, System.Threading.CancellationToken.None);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<Directory> DirectoryUpdateAsync(int id, Directory body)
        {
            // The full Directory object is forwarded as the body, so the fields it carries are
            // what gets sent for the update.
            return DirectoryUpdateAsync(id, body, System.Threading.CancellationToken.None);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task DirectoriesDeleteAsync(long id, long directoryId)
        {
            return DirectoriesDeleteAsync(id, directoryId, System.Threading.CancellationToken.None);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<string>> SchedulerAllAsync()
        {
            return SchedulerAllAsync(System.Threading.CancellationToken.None);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task SchedulerPOSTAsync(string body)
        {
            // The body is a raw string rather than a typed model, and it is forwarded without any
            // parsing or checking here.
            return SchedulerPOSTAsync(body, System.Threading.CancellationToken.None);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<string> SchedulerGETAsync(int id)
        {
            return SchedulerGETAsync(id, System.Threading.CancellationToken.None);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task SchedulerPUTAsync(int id, string body)
        {
            // As with the POST, the string body is passed through unchanged alongside the int id.
            return SchedulerPUTAsync(id, body, System.Threading.CancellationToken.None);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task SchedulerDELETEAsync(int id)
        {
            return SchedulerDELETEAsync(id, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ScheduleShutdownRegistrationDto>> ScheduleShutdownOnCompleteAllAsync()
        {
            return ScheduleShutdownOnCompleteAllAsync(System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ScheduleShutdownRegistrationDto> ScheduleShutdownOnCompletePOSTAsync(RegisterShutdownTaskRequest body)
        {
            return ScheduleShutdownOnCompletePOSTAsync(body, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ScheduleShutdownRegistrationDto> ScheduleShutdownOnCompleteGETAsync(long scheduleId)
        {
            return ScheduleShutdownOnCompleteGETAsync(scheduleId, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task ScheduleShutdownOnCompleteDELETEAsync(long scheduleId)
        {
            // This removes the shutdown-on-complete registration by schedule id, not by a
            // registration id, so the same long used for the GET identifies what is deleted.
            return ScheduleShutdownOnCompleteDELETEAsync(scheduleId, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ShutdownChainDto>> ShutdownChainsAllAsync()
        {
            return ShutdownChainsAllAsync(System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ShutdownChainDto> ShutdownChainsPOSTAsync(CreateShutdownChainRequest body)
        {
            return ShutdownChainsPOSTAsync(body, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ShutdownChainDto> ShutdownChainsGETAsync(long chainId)
        {
            return ShutdownChainsGETAsync(chainId, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ShutdownChainDto> ShutdownChainsPUTAsync(long chainId, UpdateShutdownChainRequest body)
        {
            return ShutdownChainsPUTAsync(chainId, body, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task ShutdownChainsDELETEAsync(long chainId)
        {
            return ShutdownChainsDELETEAsync(chainId, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ShutdownChainMemberDto> MembersPOSTAsync(long chainId, long scheduleId)
        {
            return MembersPOSTAsync(chainId, scheduleId, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task MembersDELETEAsync(long chainId, long scheduleId)
        {
            // Membership is addressed by the chain and schedule pair. The same pair used with
            // MembersPOSTAsync identifies the member removed here.
            return MembersDELETEAsync(chainId, scheduleId, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Schedule>> TasksWithShutdownAsync()
        {
            return TasksWithShutdownAsync(System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<ShutdownCoordinatorState> StatusAsync()
        {
            return StatusAsync(System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<ShutdownCoordinatorLogEntry>> LogsAsync(int? take)
        {
            // take is nullable, and null is forwarded as is, so this overload sets no default
            // limit on the number of log entries.
            return LogsAsync(take, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task TaskStartedAsync(long scheduleId)
        {
            return TaskStartedAsync(scheduleId, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task TaskCompletedAsync(long scheduleId)
        {
            return TaskCompletedAsync(scheduleId, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task TaskCancelledAsync(long scheduleId)
        {
            return TaskCancelledAsync(scheduleId, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<CancelShutdownResult> CancelShutdownAsync(CancelShutdownRequest body)
        {
            return CancelShutdownAsync(body, System.Threading.CancellationToken.None);
        }

        /// <returns>OK</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<CancelShutdownResult> PendingShutdownAsync()
        {
            return PendingShutdownAsync(System.Threading.CancellationToken.None);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Database>> SQLServerDatabasesAsync(string server, string userid, string password)
        {
            // The server name, user id and password are forwarded exactly as given, with no
            // trimming or validation in this overload.
            return SQLServerDatabasesAsync(server, userid, password, System.Threading.CancellationToken.None);
        }

        /// <returns>Success</returns>
        /// <exception cref="ApiException">A server side error occurred.</exception>
        public virtual System.Threading.Tasks.Task<SqlInstancesResponse> GetSqlServerInstancesListAsync()
        {
            return GetSqlServerInstancesListAsync(System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Starts false, so a new client uses the default response handling until a caller turns
        /// this on. It is a plain field with no locking: changing it while requests on the same
        /// instance are running gives no guarantee about which of those requests see the new value.
        /// </summary>
        private bool readResponseAsString = false;
        /// <summary>
        /// This property only stores and returns the flag; any effect on how responses are read
        /// comes from the methods that check it. Set it before issuing the calls it should apply
        /// to.
        /// </summary>
        public bool ReadResponseAsString
        {
            get { return readResponseAsString; }
            set { readResponseAsString = value; }
        }
    }
}
