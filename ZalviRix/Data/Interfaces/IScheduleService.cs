using ZalviRix.Local.Api.Client;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalviRix.Data.Interfaces
{
	/// <summary>
	/// Interface for Schedule Service <see cref="IScheduleService"/>
	/// </summary>
	public interface IScheduleService
	{
		/// <summary>
		/// Returns a list of task items
		/// </summary>
		IEnumerable<Schedule> Get();

		/// <summary>
		/// Returns a list of task items asynchronously
		/// </summary>
		Task<IEnumerable<Schedule>> GetAsync();

		/// <summary>
		/// Returns specified Schedule by the given Identifier
		/// </summary>
		Schedule GetById(long id);

		/// <summary>
		/// Returns specified Schedule by the given Identifier Asynchronously
		/// </summary>
		Task<Schedule> GetByIdAsync(long id);

		/// <summary>
		/// Updates the specified <see cref="Schedule"/>
		/// </summary>
		void Update(Schedule schedule);

		/// <summary>
		/// Updates the specified <see cref="Schedule"/> asynchronously
		/// </summary>
		Task UpdateAsync(Schedule schedule);

		/// <summary>
		/// Deletes the Schedule with the given <see cref="long"/> identifier
		/// </summary>
		void Delete(long id);

		/// <summary>
		/// Deletes the Schedule with the given <see cref="long"/> identifier Asynchronously
		/// </summary>
		Task DeleteAsync(long id);

		/// <summary>
		/// Creates the Schedule
		/// </summary>
		Schedule Create(ScheduleCreate schedule);

		/// <summary>
		/// Creates the Schedule Asynchronously
		/// </summary>
		Task<Schedule> CreateAsync(ScheduleCreate schedule);

		/// <summary>
		/// Get a list of due schedules
		/// </summary>
		/// <param name="max">The maximum number of scheduled items to be returned</param>
		IEnumerable<DueSchedule> GetDue(int max = 32);

		/// <summary>
		/// Get a list of due schedules
		/// </summary>
		/// <param name="max">The maximum number of scheduled items to be returned</param>
		Task<IEnumerable<DueSchedule>> GetDueAsync(int max = 32);

		/// <summary>
		/// Notifies the server that the shutdown maintenance task has started.
		/// </summary>
		Task NotifyShutdownTaskStartedAsync(long scheduleId);

		/// <summary>
		/// Notifies the server that the shutdown maintenance task has completed.
		/// </summary>
		Task NotifyShutdownTaskCompletedAsync(long scheduleId);

		/// <summary>
		/// Notifies the server that the shutdown maintenance task has been cancelled.
		/// </summary>
		Task NotifyShutdownTaskCancelledAsync(long scheduleId);

		/// <summary>
		/// Subscribes <paramref name="scheduleId"/> and maintenance chain members to coordinated shutdown after successful completion.
		/// </summary>
		ScheduleShutdownRegistrationDto SubscribeShutdownOnComplete(long scheduleId, long? chainId = null);

		/// <summary>
		/// Subscribes <paramref name="scheduleId"/> and maintenance chain members to coordinated shutdown after successful completion asynchronously.
		/// </summary>
		Task<ScheduleShutdownRegistrationDto> SubscribeShutdownOnCompleteAsync(long scheduleId, long? chainId = null);

		/// <summary>
		/// Unsubscribes <paramref name="scheduleId"/> from coordinated shutdown.
		/// </summary>
		void UnsubscribeShutdownOnComplete(long scheduleId);

		/// <summary>
		/// Unsubscribes <paramref name="scheduleId"/> from coordinated shutdown asynchronously.
		/// </summary>
		Task UnsubscribeShutdownOnCompleteAsync(long scheduleId);

		/// <summary>
		/// Clears all coordinated shutdown subscriptions.
		/// </summary>
		void UnsubscribeAllShutdownOnComplete();

		/// <summary>
		/// Clears all coordinated shutdown subscriptions asynchronously.
		/// </summary>
		Task<bool> UnsubscribeAllShutdownOnCompleteAsync();

		/// <summary>
		/// Subscribes all maintenance tasks to coordinated shutdown.
		/// </summary>
		Task<List<ScheduleShutdownRegistrationDto>> ScheduleShutdownOnCompleteAllAsync();

		/// <summary>
		/// Returns the current coordinated shutdown state.
		/// </summary>
		ShutdownCoordinatorState GetShutdownCoordinatorStatus();

		/// <summary>
		/// Returns the current coordinated shutdown state asynchronously.
		/// </summary>
		Task<ShutdownCoordinatorState> GetShutdownCoordinatorStatusAsync();

		/// <summary>
		/// True while the shutdown grace period is active.
		/// </summary>
		bool IsShutdownGracePeriodActive();

		/// <summary>
		/// True while the shutdown grace period is active.
		/// </summary>
		Task<bool> IsShutdownGracePeriodActiveAsync();

		/// <summary>
		/// Cancels a pending shutdown.
		/// </summary>
		CancelShutdownResult CancelPendingShutdown(string reason = null);

		/// <summary>
		/// Cancels a pending shutdown asynchronously.
		/// </summary>
		Task<CancelShutdownResult> CancelPendingShutdownAsync(string reason = null);

		/// <summary>
		/// Formats the shutdown grace period countdown from coordinator state.
		/// </summary>
		string FormatShutdownGraceCountdown(ShutdownCoordinatorState state);
	}
}
