/*
 * Wraps a local HTTP API client to read, create, update and delete schedules, attach or remove SQL
 * database entries, manage shutdown-on-complete registrations, and query or cancel the shutdown
 * coordinator's grace period. Each remote operation is an async method that calls the one Client
 * field. Most also have a blocking twin that runs the async method on the thread pool and waits
 * for it. Most async methods write a console line when the client throws ApiException and then
 * rethrow it unchanged, so callers still see the failure. FormatShutdownGraceCountdown turns a
 * coordinator state into countdown text without any remote call.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ZalviRix.Data.Interfaces;
using ZalviRix.Local.Api.Client;
using ZalviRix.Shared;

public class ScheduleService : IScheduleService
{
    /// <summary>
    /// Set once by either constructor and read by every remote call; no method replaces it, so the
    /// base URL is fixed for the life of the instance.
    /// </summary>
    private readonly Client _client;

    /// <summary>
    /// Reads the API base URL from appSettings under the key held in
    /// Constants.ZalviRixLocalApiBaseurl and builds a new HttpClient used only by this instance's
    /// Client.
    /// </summary>
    public ScheduleService()
    {
        var baseUrl = ConfigurationManager.AppSettings[Constants.ZalviRixLocalApiBaseurl];
        var httpClient = new HttpClient();
        _client = new Client(baseUrl, httpClient);
    }

    /// <summary>
    /// Uses the given client, so the service talks to that client's base URL.
    /// </summary>
    public ScheduleService(Client client)
    {
        // The client is stored as given; a null here only shows up on the first call, as a
        // NullReferenceException rather than an ApiException.
        _client = client;
    }

    /// <summary>
    /// Blocking form of GetAsync. Task.Run makes its awaits resume on a thread-pool thread instead
    /// of the caller's synchronization context, which this call is blocking.
    /// GetAwaiter().GetResult() rethrows the original exception instead of wrapping it in an
    /// AggregateException, which lets the catch below match ApiException.
    /// </summary>
    public IEnumerable<Schedule> Get()
    {
        try
        {
            var schedules = Task.Run(() => this.GetAsync()).GetAwaiter().GetResult();
            return schedules;
        }
        catch (ApiException e)
        {
            // GetAsync has already printed its own line for the same failure before this runs;
            // throw; keeps the original stack trace.
            Console.WriteLine(@"Couldn't get schedules."+e.Message);
            throw;
        }
    }

    /// <summary>
    /// Returns the client's result as is; an ApiException is logged and rethrown, while any other
    /// exception type passes through with no console line.
    /// </summary>
    public async Task<IEnumerable<Schedule>> GetAsync()
    {
        try
        {
            var schedules = await _client.GetSchedulesAsync();
            return schedules;
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't get schedules."+e.Message);
            throw;
        }
    }

    /// <summary>
    /// max defaults to 32 and is passed unchanged to the API; no range check is made here.
    /// </summary>
    public IEnumerable<DueSchedule> GetDue(int max = 32)
    {
        try
        {
            var schedules =  Task.Run(() => this.GetDueAsync(max)).GetAwaiter().GetResult();
            return schedules;
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't get due schedules."+e.Message);
            throw;
        }
    }

    public async Task<IEnumerable<DueSchedule>> GetDueAsync(int max = 32)
    {
        try
        {
            var schedules = await _client.GetDueSchedulesAsync(max);
            return schedules;
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't get due schedules."+e.Message);
            throw;
        }
    }

    public Schedule GetById(long id)
    {
        try
        {
            var schedule =  Task.Run(()=> this.GetByIdAsync(id)).GetAwaiter().GetResult();
            return schedule;
        }
        catch (ApiException e)
        {
            // The ID goes into the message so a failed lookup can be matched to the request that
            // caused it.
            Console.WriteLine($@"Couldn't get schedule for ID {id}. {e.Message}");
            throw;
        }
    }

    public async Task<Schedule> GetByIdAsync(long id)
    {
        try
        {
            return await _client.ScheduleGetAsync(id);
        }
        catch (ApiException e)
        {
            Console.WriteLine($@"Couldn't get schedule for ID {id}. {e.Message}");
            throw;
        }
    }

    /// <summary>
    /// Returns the Schedule object the API sends back, not the ScheduleCreate passed in.
    /// </summary>
    public Schedule Create(ScheduleCreate schedule)
    {
        try
        {
            return Task.Run(()=>this.CreateAsync(schedule)).GetAwaiter().GetResult();
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't create schedule."+e.Message);
            throw;
        }
    }

    public async Task<Schedule> CreateAsync(ScheduleCreate schedule)
    {
        try
        {
            return await _client.CreateScheduleAsync(schedule);
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't create schedule."+e.Message);
            throw;
        }
    }
    

    public void Update(Schedule schedule)
    {
        try
        {
            Task.Run(()=>this.UpdateAsync(schedule)).GetAwaiter().GetResult();
        }
        catch (ApiException e)
        {
            Console.WriteLine($@"Couldn't update schedule {schedule.ScheduleId}. {e.Message}");
            throw;
        }
    }

    public async Task UpdateAsync(Schedule schedule)
    {
        try
        {
            // The route ID is taken from schedule.ScheduleId and the same object is sent as the
            // body, so the two cannot disagree.
            await _client.UpdateScheduleAsync(schedule.ScheduleId,schedule);
        }
        catch (ApiException e)
        {
            Console.WriteLine($@"Couldn't update schedule {schedule.ScheduleId}. {e.Message}");
            throw;
        }
    }

    /// <summary>
    /// Returns nothing; finishing without an exception is the only sign the delete went through.
    /// </summary>
    public void Delete(long id)
    {
        try
        {
 Task.Run(()=>this.DeleteAsync(id)).GetAwaiter().GetResult();
        }
        catch (ApiException e)
        {
            Console.WriteLine($@"Couldn't delete schedule with id {id}. {e.Message}");
            throw;
        }
    }

    public async Task DeleteAsync(long id)
    {
        try
        {
           await _client.DeleteScheduleAsync(id);
        }
        catch (ApiException e)
        {
            Console.WriteLine($@"Couldn't delete schedule with id {id}. {e.Message}");
            throw;
        }
    }

    /// <summary>
    /// Blocks until the async method has sent the whole list in its single client call.
    /// </summary>
    public void CreateSqlDatabaseCreateList(long id, IEnumerable<SqlDatabaseCreate> itemToCreate)
    {
        try
        {
             Task.Run(()=>this.CreateSqlDatabaseCreateListAsync(id,itemToCreate)).GetAwaiter().GetResult();
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't add to SqlDatabaseCreate."+e.Message);
            throw;
        }
    }

    public async Task CreateSqlDatabaseCreateListAsync(long id, IEnumerable<SqlDatabaseCreate> itemToCreate)
    {
        try
        {
           await _client.ScheduleAddSqlDatabaseListAsync((int) id,itemToCreate);
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't add to SqlDatabaseCreate."+e.Message);
            throw;
        }
    }

    public void DeleteSqlDatabase(long id, int companyId)
    {
        try
        {
            Task.Run(()=>this.DeleteSqlDatabaseAsync(id,companyId)).GetAwaiter().GetResult();
        }
        catch (ApiException e)
        {
            Console.WriteLine($@"Couldn't DeleteSqlDatabase for schedule with id {id}. {e.Message}");
            throw;
        }
    }

    public async Task DeleteSqlDatabaseAsync(long id, int companyId)
    {
        try
        {
            // The schedule ID and companyId are both passed through unchanged to the client.
            await _client.ScheduleDeleteSqlDatabaseAsync(id,companyId);
        }
        catch (ApiException e)
        {
            Console.WriteLine($@"Couldn't DeleteSqlDatabase for schedule with id {id}. {e.Message}");
            throw;
        }
    }
    
    /// <summary>
    /// Informa ao endpoint sobre o início da task 
    /// </summary>
    /// <param name="scheduleId"></param>
    /// <returns></returns>
    public Task NotifyShutdownTaskStartedAsync(long scheduleId)
    {
        // The client's task is returned without being awaited, so no ApiException is caught or
        // logged here; failures surface only where the caller awaits it.
        return _client.TaskStartedAsync(scheduleId);
    }

    /// <summary>
    /// Informa a API que a task/agendamento foi concluído
    /// </summary>
    /// <param name="scheduleId"></param>
    /// <returns></returns>
    public Task NotifyShutdownTaskCompletedAsync(long scheduleId)
    {
        // Same pattern as the start notification: no logging, errors reach the awaiting caller.
        return _client.TaskCompletedAsync(scheduleId);
    }

    /// <summary>
    /// Informa a API que a task/agendamento foi cancelado
    /// </summary>
    /// <param name="scheduleId"></param>
    /// <returns></returns>
    public Task NotifyShutdownTaskCancelledAsync(long scheduleId)
    {
        // Same pattern again: the caller's await is where any failure appears.
        return _client.TaskCancelledAsync(scheduleId);
    }

    /// <summary>
    /// chainId is optional and sent as null when left out; the API's registration record is
    /// returned to the caller.
    /// </summary>
    public ScheduleShutdownRegistrationDto SubscribeShutdownOnComplete(long scheduleId, long? chainId = null)
    {
        try
        {
            var result = Task.Run(()=> this.SubscribeShutdownOnCompleteAsync(scheduleId,chainId)).GetAwaiter().GetResult();
            return result;
        }
        catch (ApiException e)
        {
            Console.WriteLine(
                $"Couldn't SubscribeShutDownOnComplete for schedule with id {scheduleId}. {e.Message}");
            throw;
        }
    }


    public async Task<ScheduleShutdownRegistrationDto> SubscribeShutdownOnCompleteAsync(
        long scheduleId,
        long? chainId = null)
    {
        try
        {
            // ConfigureAwait(false) lets the rest of the method continue on any thread, since
            // nothing after the await needs the caller's context.
            var result = await _client.ScheduleShutdownOnCompletePOSTAsync(
                new RegisterShutdownTaskRequest
                {
                    ScheduleId = scheduleId,
                    ChainId = chainId
                })
                .ConfigureAwait(false);

            return result;
        }
        catch (ApiException e)
        {
            Console.WriteLine(
                $"Couldn't SubscribeShutDownOnComplete for schedule with id {scheduleId}. {e.Message}");
            throw;
        }
    }

    public void UnsubscribeShutdownOnComplete(long scheduleId)
    {
        try
        {
            Task.Run(()=>this.UnsubscribeShutdownOnCompleteAsync(scheduleId)).GetAwaiter().GetResult();
        }
        catch (ApiException e)
        {
            Console.WriteLine($"Couldn't UnsubscribeShutdownOnComplete for schedule with id {scheduleId}. {e.Message}");
            throw;
        }
    }

    public async Task UnsubscribeShutdownOnCompleteAsync(long scheduleId)
    {
        try
        {
            await _client.ScheduleShutdownOnCompleteDELETEAsync(scheduleId)
                .ConfigureAwait(false);
        }
        catch (ApiException e)
        {
            Console.WriteLine($"Couldn't UnsubscribeShutdownOnComplete for schedule with id {scheduleId}. {e.Message}");
            throw;
        }
    }

    /// <summary>
    /// The bool from the async version is dropped, so a caller that needs to know whether anything
    /// was removed must use UnsubscribeAllShutdownOnCompleteAsync.
    /// </summary>
    public void UnsubscribeAllShutdownOnComplete()
    {
        try
        {
            Task.Run(()=>this.UnsubscribeAllShutdownOnCompleteAsync()).GetAwaiter().GetResult();
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't UnsubscribeAllShutdownOnComplete"+e.Message);
            throw;
        }
    }

    /// <summary>
    /// Lists every registration, then deletes them one at a time in list order, awaiting each
    /// before the next. It returns true when at least one registration was found and false for an
    /// empty list. If a delete throws, earlier ones stay removed, later ones are not tried, and the
    /// ApiException is logged and rethrown instead of a result.
    /// </summary>
    public async Task<bool> UnsubscribeAllShutdownOnCompleteAsync()
    {
        var unsubscribed = false;
        try
        {
            var schedules =
                await _client.ScheduleShutdownOnCompleteAllAsync()
                    .ConfigureAwait(false);

            foreach (var item in schedules)
            {
                // The flag is set before the delete, so it means a registration was found, not
                // that its delete finished.
                unsubscribed = true;
                await _client.ScheduleShutdownOnCompleteDELETEAsync(item.ScheduleId)
                    .ConfigureAwait(false);
            }

            return unsubscribed;
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't UnsubscribeAllShutdownOnComplete"+e.Message);
            throw;
        }
    }

    public async Task<List<ScheduleShutdownRegistrationDto>> ScheduleShutdownOnCompleteAllAsync()
    {
        try
        {
            var items =
                await _client.ScheduleShutdownOnCompleteAllAsync()
                    .ConfigureAwait(false);
            // ToList gives the caller a concrete list; an empty response gives an empty list.
            return items.ToList();
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't ScheduleShutdownOnCompleteAll"+e.Message);
            throw;
        }
    }

    public ShutdownCoordinatorState GetShutdownCoordinatorStatus()
    {
        try
        {
            return Task.Run(()=>this.GetShutdownCoordinatorStatusAsync()).GetAwaiter().GetResult();
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't GetShutdownCoordinatorStatus"+e.Message);
            throw;
        }
    }

    public async Task<ShutdownCoordinatorState> GetShutdownCoordinatorStatusAsync()
    {
        try
        {
            var result =
                await _client.StatusAsync().ConfigureAwait(false);
            return result;
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't GetShutdownCoordinatorStatus"+e.Message);
            throw;
        }
    }

    public bool IsShutdownGracePeriodActive()
    {
        try
        {
            return Task.Run(()=>this.IsShutdownGracePeriodActiveAsync()).GetAwaiter().GetResult();
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't IsShutdownGracePeriodActive"+e.Message);
            throw;
        }
    }

    /// <summary>
    /// A null state counts as inactive. An ApiException from the status call has already been
    /// logged by GetShutdownCoordinatorStatusAsync and propagates from here unchanged.
    /// </summary>
    public async Task<bool> IsShutdownGracePeriodActiveAsync()
    {
        var state = await GetShutdownCoordinatorStatusAsync().ConfigureAwait(false);
        return state != null && state.CanCancelPendingShutdown;
    }

    public CancelShutdownResult CancelPendingShutdown(string reason = null)
    {
        try
        {
            return Task.Run(() => this.CancelPendingShutdownAsync(reason)).GetAwaiter().GetResult();
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't CancelPendingShutdown" + e.Message);
            throw;
        }
    }

    /// <summary>
    /// A null reason is allowed and is placed in the request as is.
    /// </summary>
    public async Task<CancelShutdownResult> CancelPendingShutdownAsync(string reason = null)
    {
        try
        {
            var result = await _client.CancelShutdownAsync(new CancelShutdownRequest
            {
                Reason = reason
            }).ConfigureAwait(false);
            return result;
        }
        catch (ApiException e)
        {
            Console.WriteLine(@"Couldn't CancelPendingShutdown" + e.Message);
            throw;
        }
    }

    public string FormatShutdownGraceCountdown(ShutdownCoordinatorState state)
    {
        // No state, or a shutdown that can no longer be cancelled, gives an empty string, so
        // nothing is shown outside an active grace period.
        if (state == null || !state.CanCancelPendingShutdown)
        {
            return string.Empty;
        }

        // RemainingGraceSeconds takes priority; a negative value is skipped and falls through to
        // the GraceEndsAtUtc branch.
        if (state.RemainingGraceSeconds.HasValue && state.RemainingGraceSeconds.Value >= 0)
        {
            var ts = TimeSpan.FromSeconds(state.RemainingGraceSeconds.Value);
            // The hours are the whole hours, days included: 90000 seconds (25h) shows as 25:00:00.
            // Under an hour the hours field is left out, so 125 seconds shows as 02:05.
            return ts.TotalHours >= 1 ? ((int)ts.TotalHours).ToString("00") + ts.ToString(@"\:mm\:ss") : ts.ToString(@"mm\:ss");
        }

        if (state.GraceEndsAtUtc.HasValue)
        {
            // Recomputed from the local clock on every call, so repeated calls count down without
            // a new status; an end time 90 seconds ahead gives 01:30.
            var remaining = state.GraceEndsAtUtc.Value - DateTimeOffset.UtcNow;
            // An end time already passed is clamped so the text reads 00:00 rather than a negative
            // span.
            if (remaining < TimeSpan.Zero)
            {
                remaining = TimeSpan.Zero;
            }

            // Same format rule as the branch above: 3700 seconds left gives 01:01:40.
            return remaining.TotalHours >= 1 ? ((int)remaining.TotalHours).ToString("00") + remaining.ToString(@"\:mm\:ss") : remaining.ToString(@"mm\:ss");
        }

        // Reached when cancelling is possible but the state has neither a usable remaining count
        // nor an end time; this fixed message stands in for the countdown.
        return @"Aguardando contagem da API";
    }

    /// <summary>
    /// Fetches the schedule's database connection tasks and returns the ConnectionString of each
    /// one's DatabaseConnectionString, in the order the API returned them; no tasks gives an empty
    /// list.
    /// </summary>
    public async Task<List<string>> GetConnectionStringInTask(long id)
    {
        var strings = new List<string>();
        try
        {
            // Unlike most awaits here this one has no ConfigureAwait(false), so the rest of the
            // method resumes on the caller's context when there is one.
            var result = await _client.GetScheduleDatabaseConnectionTasksAsync(id);

            result.ToList()
                .ForEach(c => strings.Add(c.DatabaseConnectionString.ConnectionString));

            return strings;
        }
        catch (ApiException e)
        {
            Console.WriteLine($@"Couldn't DeleteSqlDatabase for schedule with id {id}. {e.Message}");
            throw;
        }
    }
}
