/*
 * Runs backup schedules that are stored through a ScheduleService and keeps their records up to
 * date. It also uses a Windows event log both as a trail of entries and as a message channel.
 * Static members such as SetEnabledBackup write "ApplicationMessage" entries, and an instance
 * subscribed to EntryWritten parses fresh ones to cancel or enable tasks or to test network
 * credentials, replying through the same log. Run adds a BackupEvent and its ScheduledTask to two
 * in-memory lists, marks the schedule in progress and starts the backup. The BackupDone handler
 * computes the next run, clears the flag, removes both list entries and sends notifications. The
 * coordinator is told of start, cancellation and completion, and failures of those calls are only
 * logged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ZalviRix.BackupProcess.Interfaces;
using ZalviRix.Commons;
using ZalviRix.Commons.AFClient;
using ZalviRix.Commons.AFClient.Models;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Entities.BackupObjects;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.Interfaces;
using ZalviRix.Core.NetFramework.Activation;
using ZalviRix.Core.NetFramework.Activation.Enums;
using ZalviRix.Local.Api.Client;
using ZalviRix.Notifications;
using ZalviRix.Scheduler.UpdateStatus;
using AlleTia.Backup;
using AlleTia.Commons;
using AlleTia.Enums;
using AlleTia.Schemas;
using Newtonsoft.Json;
using File = System.IO.File;

namespace AlleTia.Scheduler
{
    public class Scheduler
    {
        /// <summary>
        /// Guards against running one schedule twice: Run returns at once while an entry with the
        /// same BackupEventId is present, and the entry is removed by ScheduledEvent_BackupDone or
        /// by Run's catch.
        /// </summary>
        public List<BackupEvent> BackupEventsInExecutionList { get; internal set; } = new List<BackupEvent>();
        /// <summary>
        /// Holds the ScheduledTask of each active run; StartBackup and InternalSetEnabledBackup
        /// find a task here by ScheduleEventId, so it must be added before StartBackup is called.
        /// </summary>
        public List<ScheduledTask> ScheduledEventsInExecution { get; private set; } = new List<ScheduledTask>();
        /// <summary>
        /// Set by ResetBackupsInProgress to whether clearing every stored in-progress flag finished
        /// without an exception.
        /// </summary>
        public bool _initialBackupsReseted;
        private EventLog eventLog = null;
        private readonly UpdateStatusProcess updateStatusProcess = UpdateStatusProcess.Instance;
        /// <summary>
        /// Shared by static and instance members; each Scheduler constructor replaces it with a new
        /// ScheduleService.
        /// </summary>
        private static ScheduleService _schedulerService = new ScheduleService();
        private static GeneralConfigurationsService _generalConfiguratios = new GeneralConfigurationsService();


        private class ActivationRequest
        {
            public int ScheduleId { get; set; }
            public bool Status { get; set; }
        }
        /// <summary>
        /// Creates the event source on first use and opens the log with EnableRaisingEvents, so
        /// EntryWritten fires for new entries in that log, including the ones this instance writes
        /// itself; it then starts the shared status timer.
        /// </summary>
        public Scheduler()
        {
            if (!EventLog.SourceExists("Blackbox Service"))
            {
                EventLog.CreateEventSource("Blackbox Service", "Blackbox Respaldos");
            }
            eventLog = new EventLog();
            eventLog.Source = "Blackbox Service";
            eventLog.Log = "Blackbox Respaldos";
            eventLog.EntryWritten += EventLog_EntryWritten;
            eventLog.EnableRaisingEvents = true;
            _initialBackupsReseted = false;
            _schedulerService = new ScheduleService();
            updateStatusProcess.Start();

        }

        /// <summary>
        /// Logs each upload progress event as JSON; a failed log write is swallowed so that
        /// progress reporting cannot disturb the backup.
        /// </summary>
        private async void BackupEvent_UploadProgress(object sender, BackUpUploadEventArgs args)
        {
            try
            {
                eventLog.WriteEntry("BackupInProgressMessage: " + JsonConvert.SerializeObject(args));
            }
            catch (Exception e)
            {
                var message = e.Message;
            }
        }

        /// <summary>
        /// Entries written more than two seconds ago are ignored, e.g. an entry from 10:00:00
        /// handled at 10:00:03 is dropped, so only fresh messages act.
        /// </summary>
        private void EventLog_EntryWritten(object sender, EntryWrittenEventArgs e)
        {
            if (e.Entry.TimeWritten.AddSeconds(2) < DateTime.Now)
            {
                return;
            }
            // Matches entries of the form "ApplicationMessage: Activate Task:{json}" as written by
            // SetEnabledBackup; the prefix is stripped and the rest is read as an
            // ActivationRequest.
            if (e.Entry.Message.Contains("ApplicationMessage: Activate Task:{"))
            {
                var arrivedMessage = e.Entry.Message.Replace("ApplicationMessage: Activate Task:", "");
                ActivationRequest request = JsonConvert.DeserializeObject<ActivationRequest>(arrivedMessage);
                AlleTia.Commons.Logger.WriteInApplicactionLog($"Scheduler recibe mensaje de cancelación de tarea: {request.ScheduleId} a las {DateTime.Now.ToString()}");
                InternalSetEnabledBackup(request.ScheduleId, request.Status);
            }
            // The reply written by ValidateCredentialsToNetworkPath is "ValidateConnection
            // Connected" or "Not connected", with no '[', so it does not trigger this branch
            // again.
            if (e.Entry.Message.Contains("ApplicationMessage: ValidateConnection ["))
            {
                var arrivedMessage = e.Entry.Message;
                // Takes the JSON list from the first '[' to the last ']', e.g.
                // "…ValidateConnection [\"\\\\srv\\x\",\"u\",\"p\"]" yields the three quoted items.
                ValidateCredentialsToNetworkPath(JsonConvert.DeserializeObject<List<string>>(arrivedMessage.Substring(arrivedMessage.IndexOf("["), arrivedMessage.LastIndexOf("]") + 1 - arrivedMessage.IndexOf("["))));
            }
        }


        /// <summary>
        /// Builds a BackupEvent for each non-null schedule the service reports as due, always
        /// querying with LicenseType.BACKUP. A null result gives an empty list, and unparsable
        /// flags or dates become false and DateTime.MinValue. Configuration and BackupType are left
        /// unset here.
        /// </summary>
        public List<BackupEvent> GetBackupEventsToStart(LicenseType backupType)
        {
            var scheduledTasks = new List<BackupEvent>();

            try
            {
                var dueSchedules = _schedulerService.GetDue((int)LicenseType.BACKUP);

                if (dueSchedules == null)
                {
                    return scheduledTasks;
                }

                foreach (var ds in dueSchedules)
                {
                    if (ds is not null)
                    {
                        var backupEvent = new BackupEvent
                        {
                            BackupConfigurationId = (int)ds.ScheduleId,
                            BackupEventId = (int)ds.ScheduleId,
                            BackupInProgress = TryParseBoolSafe(ds.BackupInProgress),
                            Enabled = TryParseBoolSafe(ds.Enabled),
                            LastExecution = TryParseDateSafe(ds.LastExecution),
                            NextExecution = TryParseDateSafe(ds.NextExecution),
                            Name = ds.Name,
                        };

                        scheduledTasks.Add(backupEvent);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return scheduledTasks;
        }

        /// <summary>
        /// Clears the stored in-progress flag of every schedule one by one; if any step throws, the
        /// method returns false and flags already cleared stay cleared.
        /// </summary>
        public bool ResetBackupsInProgress()
        {
            bool isExecuted = false;
            try
            {
                var schedules = _schedulerService.Get();
                foreach (var schedule in schedules)
                {
                    SetBackupInProgress((int)schedule.ScheduleId, false);
                }
                isExecuted = true;
            }
            catch (Exception ex)
            {
                AlleTia.Commons.Logger.WriteExceptionInLog(ex, "Error en ResetBackupsInProgress al intentar resetear los respaldos en progreso");
            }
            // Written whether the reset succeeded or not.
            AlleTia.Commons.Logger.WriteInformationInEventLog("Respaldos en progreso reseteados");
            _initialBackupsReseted = isExecuted;
            return isExecuted;
        }

        /// <summary>
        /// Loads every schedule. For BACKUPPROFESSIONAL only those whose BackupType is PROFESIONAL
        /// are kept, and for any other license all are kept. Unlike GetBackupEventsToStart it uses
        /// bool.Parse and DateTime.Parse and deserializes Configurations, so one malformed schedule
        /// makes the whole call throw.
        /// </summary>
        public static List<BackupEvent> GetAllBackupEvents(LicenseType backupType)
        {
            var backupTasks = new List<BackupEvent>();

            try
            {
                var schedulerService = new ScheduleService();
                var result = schedulerService.Get();

                foreach(var schedule in result)
                {
                    if (backupType == LicenseType.BACKUPPROFESSIONAL)
                    {
                        if ((BackupType)schedule.BackupType == BackupType.PROFESIONAL)
                        {
                            backupTasks.Add(new BackupEvent()
                            {
                                BackupConfigurationId = (int)schedule.ScheduleId,
                                BackupEventId = (int)schedule.ScheduleId,
                                BackupInProgress = bool.Parse(schedule.BackupInProgress),
                                Enabled = bool.Parse(schedule.Enabled),
                                LastExecution = DateTime.Parse(schedule.LastExecution),
                                NextExecution = DateTime.Parse(schedule.NextExecution),
                                Name = schedule.Name,
                                Configuration = JsonConvert.DeserializeObject<BackupConfiguration>(schedule.Configurations),
                                BackupType = (BackupTypeEnum)(int)schedule.BackupType,
                            });
                        }
                    }
                    else
                    {
                        backupTasks.Add(new BackupEvent()
                        {
                            BackupConfigurationId = (int)schedule.ScheduleId,
                            BackupEventId = (int)schedule.ScheduleId,
                            BackupInProgress = bool.Parse(schedule.BackupInProgress),
                            Enabled = bool.Parse(schedule.Enabled),
                            LastExecution = DateTime.Parse(schedule.LastExecution),
                            NextExecution = DateTime.Parse(schedule.NextExecution),
                            Name = schedule.Name,
                            Configuration = JsonConvert.DeserializeObject<BackupConfiguration>(schedule.Configurations),
                            BackupType = (BackupTypeEnum)(int)schedule.BackupType,
                        });
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
            return backupTasks;
        }


        /// <summary>
        /// Keeps letters, digits and spaces, trims, and collapses runs of spaces. For example "
        /// Backup #1 -- docs " becomes "Backup 1  docs" after filtering, then "Backup 1 docs". A
        /// null text throws from Where.
        /// </summary>
        private static string FilterValidText(string text)
        {
            string sql_filtrado = new string(text.Where(c => Char.IsLetterOrDigit(c) || c == ' ').ToArray());
            sql_filtrado = sql_filtrado.Trim();
            sql_filtrado = string.Join(" ", sql_filtrado.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            return sql_filtrado;
        }
        /// <summary>
        /// Creates the schedule disabled and not in progress, with both times set to now at minute
        /// precision, then returns its ScheduleId.
        /// </summary>
        public static int CreateNewBackupTask(string taskName, BackupTypeEnum backupType)
        {
            int scheduleId = 0;
            try
            {
                var nextExecutionTime = DateTime.Now;

                taskName = FilterValidText(taskName);

                var responseDC = _schedulerService.Create(new ScheduleCreate()
                {
                    Name = taskName,
                    LastExecution = nextExecutionTime.ToString("yyyy-MM-dd HH:mm"),
                    NextExecution = nextExecutionTime.ToString("yyyy-MM-dd HH:mm"),
                    Enabled = false.ToString(),
                    BackupInProgress = false.ToString(),
                    Configurations = string.Empty,
                    CloudFolderId = string.Empty,
                    BackupType = (long)backupType,
                });
                // A second write is needed because the configuration carries the ScheduleId, which
                // is known only after Create returns.
                BackupConfiguration backupConfiguration = new BackupConfiguration();
                backupConfiguration.BackupConfigurationId = (int)responseDC.ScheduleId;
                backupConfiguration.NetworkBackUpFolderCredentials = null;
                backupConfiguration.CloudDrive = CloudService.Unknown;
                responseDC.Configurations = JsonConvert.SerializeObject(backupConfiguration);
                _schedulerService.Update(responseDC);

                return (int)responseDC.ScheduleId;

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Any failure of the delete is logged and reported as false instead of being thrown.
        /// </summary>
        public static bool RemoveScheduledEvent(int scheduledEvent)
        {
            bool executed = false;
            try
            {
                _schedulerService.Delete(scheduledEvent);
                executed = true;
            }
            catch (Exception ex)
            {
                AlleTia.Commons.Logger.WriteExceptionInLog(ex, "Error al eliminar la tarea de respaldo");
            }
            return executed;
        }

        /// <summary>
        /// Loads the stored schedule by BackupEventId, overwrites its fields from the event and
        /// saves it; exceptions pass to the caller.
        /// </summary>
        private bool UpdateBackupEvent(BackupEvent backupEvent)
        {
            bool executed = false;

            try
            {
                var responseDC = _schedulerService.GetById(backupEvent.BackupEventId);
                responseDC.BackupInProgress = backupEvent.BackupInProgress.ToString();
                responseDC.Configurations = backupEvent.BackupConfigurationId.ToString();
                responseDC.Enabled = backupEvent.Enabled.ToString();
                responseDC.Name = backupEvent.Name;
                responseDC.NextExecution = backupEvent.NextExecution.ToString(); ;
                responseDC.ScheduleId = backupEvent.BackupEventId;
                _schedulerService.Update(responseDC);

            }
            catch (Exception)
            {

                throw;
            }
            return executed;
        }

        public async void Run(BackupEvent backupEvent)
        {
            // Returns without starting when the schedule already has an in-memory run.
            if (BackupEventsInExecutionList.FirstOrDefault(c => c.BackupEventId == backupEvent.BackupEventId) != null)
            {
                return;
            }

            try
            {
                // Added before anything else so that the duplicate check above sees this run; the
                // stored flag is set next.
                BackupEventsInExecutionList.Add(backupEvent);
                SetBackupInProgress(backupEvent.BackupEventId, true);

                var scheduledEvent = new ScheduledTask(backupEvent.BackupConfigurationId);
                // Handlers are attached before the task is listed and started, so completion and
                // progress events are not missed.
                scheduledEvent.BackupDone += ScheduledEvent_BackupDone;
                scheduledEvent.UploadProgress += BackupEvent_UploadProgress;
                ScheduledEventsInExecution.Add(scheduledEvent);

                // SendStartNotifications is async void and is not awaited, so the notification
                // runs alongside the start of the backup.
                var generalConfigService = new GeneralConfigurationsService();
                var generalConfigs = generalConfigService.Get();
                SendStartNotifications(scheduledEvent, generalConfigs);

                // Notified before the run starts: a run that ends at once must not report its
                // completion before its start, which would leave it active in the coordinator.
                TryNotifyShutdown(() => _schedulerService.NotifyShutdownTaskStartedAsync((long)backupEvent.BackupEventId));

                // The returned task is not awaited: Run returns once the backup has begun, and its
                // outcome arrives through ScheduledEvent_BackupDone.
                StartBackup(backupEvent.BackupEventId);
            }
            catch (Exception ex)
            {
                // Run is async void: a rethrow would end the process, so the failed run is only
                // logged and taken out of the lists, where it would block every later run.
                AlleTia.Commons.Logger.WriteExceptionInLog(ex, "Error en método RUN");
                BackupEventsInExecutionList.Remove(backupEvent);
                ScheduledEventsInExecution.RemoveAll(c => c.ScheduleEventId == backupEvent.BackupEventId);
            }
        }

        /// <summary>
        /// Does nothing unless notifications are enabled. A storage warning is put in front of the
        /// start message when cloud usage is 85% or more; failing to get it only leaves the warning
        /// out. The send itself is not awaited, and its errors are swallowed.
        /// </summary>
        private async void SendStartNotifications(ScheduledTask scheduledEvent, GeneralConfiguration generalConfigs)
        {
            if (generalConfigs.EnableSendNotifications)
            {
                string messageToSend = string.Empty;
                try
                {
                    messageToSend = await GetStatusOfUsedStorage(scheduledEvent);
                }
                catch
                {
                }

                try
                {
                    messageToSend += $"Notificación ZalviRix en equipo: *{generalConfigs.ComputerAlias}*\n"
                                      + $"Inicia tarea de respaldo *{scheduledEvent.Name}*";


                    _ = WhatsApp.SendNotification(messageToSend, generalConfigs.WhatsAppNotificationList.ToList()).ConfigureAwait(false);
                }
                catch
                {

                }
            }
        }


        private void InternalSetEnabledBackup(int scheduleId, bool state)
        {
            // Only a running backup that is disabled is cancelled; the persisted Enabled flag is
            // updated in every case.
            var onMemoryBackup = BackupEventsInExecutionList.FirstOrDefault(c => c.BackupEventId == scheduleId);
            if (onMemoryBackup != null && !state)
            {
                onMemoryBackup.Enabled = state;

                // The task is looked up by the same id in the second list, which Run fills
                // together with the first.
                var currentTask = ScheduledEventsInExecution.FirstOrDefault(c => c.ScheduleEventId == scheduleId);
                System.Console.WriteLine($"Cancelando operación en InternalSetEnabledBackup de tarea {scheduleId} a las {DateTime.Now.ToString()}");
                currentTask.CancelBackupOperation();

                // The coordinator hears of the cancellation here; ScheduledEvent_BackupDone also
                // notifies it whenever args.TaskCanceled is set.
                TryNotifyShutdown(() => _schedulerService.NotifyShutdownTaskCancelledAsync((long)scheduleId));
            }

            try
            {
                var schedule = _schedulerService.GetById(scheduleId);
                if (schedule != null)
                {
                    // Enabled is stored as bool.ToString() text, "True" or "False"; the update is
                    // made only when the value changes.
                    if (schedule.Enabled != state.ToString())
                    {
                        schedule.Enabled = state.ToString();
                        _schedulerService.Update(schedule);
                    }
                }

            }
            catch (Exception)
            {

                throw;
            }
        }


        /// <summary>
        /// Does not change the schedule itself. It writes an "Activate Task" entry that a Scheduler
        /// instance listening on the same log picks up in EventLog_EntryWritten and passes to
        /// InternalSetEnabledBackup. With no listening instance, nothing changes.
        /// </summary>
        public static void SetEnabledBackup(int scheduleId, bool state)
        {
            {
                using (EventLog eventLog = new EventLog())
                {
                    var activationRequest = new ActivationRequest
                    {
                        ScheduleId = scheduleId,
                        Status = state
                    };

                    if (!EventLog.SourceExists("Blackbox Service"))
                    {
                        EventLog.CreateEventSource("Blackbox Service", "Blackbox Respaldos");
                    }
                    eventLog.Source = "Blackbox Service";
                    eventLog.Log = "Blackbox Respaldos";
                    eventLog.WriteEntry("ApplicationMessage: Activate Task:" + JsonConvert.SerializeObject(activationRequest));
                }
            }
        }

        private async void ScheduledEvent_BackupDone(object sender, BackupDoneEventArgs args)
        {
            var scheduledEvent = (ScheduledTask)sender;
            // RebootOnFailure overrides the computed time with five minutes from now, e.g. a
            // failure at 14:03 retries at 14:08.
            var newExecutionTime = CalculateNewExecutionTime(scheduledEvent);
            
            if (args.RebootOnFailure)
            {
                newExecutionTime = System.DateTime.Now.AddMinutes(5);
            }

            // The next time and the cleared flag are saved before the in-memory entries are
            // removed, so Run refuses the schedule until its stored state reflects the finished
            // run.
            UpdateNextExecutionTime(scheduledEvent.ScheduleEventId, newExecutionTime);
            SetBackupInProgress(scheduledEvent.ScheduleEventId, false);
            

            BackupEventsInExecutionList.Remove(BackupEventsInExecutionList.FirstOrDefault(c => c.BackupEventId == scheduledEvent.ScheduleEventId));
            ScheduledEventsInExecution.Remove(ScheduledEventsInExecution.FirstOrDefault(c => c.ScheduleEventId == scheduledEvent.ScheduleEventId));
            
            if(args.TaskCanceled)
            {
                TryNotifyShutdown(() => _schedulerService.NotifyShutdownTaskCancelledAsync((long)scheduledEvent.ScheduleEventId));
            }
            else
            {
                TryNotifyShutdown(() => _schedulerService.NotifyShutdownTaskCompletedAsync((long)scheduledEvent.ScheduleEventId));
            }
            
            // The configuration is read only after cleanup, so a slow read or a failed send cannot
            // keep the schedule blocked.
            var generalConfigs = await _generalConfiguratios.GetAsync();

            if (generalConfigs.EnableSendNotifications) 
            {
                string messageToSend = "";
                var notificationList = generalConfigs.WhatsAppNotificationList.ToList();
                try
                {
                    messageToSend = await GetStatusOfUsedStorage(scheduledEvent);
                    await WhatsApp.SendDoneBackUpMessage(notificationList, scheduledEvent.Name, generalConfigs.ComputerAlias, args.BackUpResult, newExecutionTime, messageToSend, args.TaskCanceled).ConfigureAwait(false);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Works only for tasks not limited to local backup. It creates and disposes a provider for
        /// the configured cloud drive. The usage percent is truncated by the int cast, so 90.2
        /// gives a warning line while 84.9 becomes 84 and gives an empty string.
        /// </summary>
        private static async Task<string> GetStatusOfUsedStorage(ScheduledTask scheduledEvent)
        {
            string messageToSend = "";
            if (!scheduledEvent.BackupConfiguration.OnlyLocalBackup)
            {
                using ICloudProvider provider = await new ConcreteCloudProviderFactory().GetCloudProvider(scheduledEvent.BackupConfiguration.CloudDrive, scheduledEvent);
                var email = provider.EmailAccount;
                var percent = (int)provider.StorageQuotaUsagePercent;
                if (percent >= 85)
                {
                    messageToSend = $"⚠️ La capacidad de la cuenta: {email} está cerca de su límite, actualmente ha utilizado: {percent}%\n\n";
                }
            }

            return messageToSend;
        }

        /// <summary>
        /// Finds the task by id, so Run must list it first; when it is absent, First throws inside
        /// the returned task.
        /// </summary>
        private async Task<BackupProcessResult> StartBackup(int scheduledEventId)
        {
            return await ScheduledEventsInExecution.First(c => c.ScheduleEventId == scheduledEventId).ExecuteBackup_NewVersion().ConfigureAwait(false);
        }

        /// <summary>
        /// The stored text is compared with "True" or "False" so that nothing is written when the
        /// flag already matches; exceptions pass to the caller.
        /// </summary>
        private void SetBackupInProgress(int BackupEventId, bool state)
        {
            try
            {
                var schedule = _schedulerService.GetById(BackupEventId);

                if (schedule.BackupInProgress != state.ToString())
                {
                    schedule.BackupInProgress = state.ToString();
                    _schedulerService.Update(schedule);
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// The name is filtered the same way as on creation, e.g. "Daily-Docs!" is saved as
        /// "DailyDocs".
        /// </summary>
        public static void ChangeTaskName(int backupEventId, string taskName)
        {
            try
            {
                taskName = FilterValidText(taskName);

                var schedule = _schedulerService.GetById(backupEventId);
                schedule.Name = taskName;
                _schedulerService.Update(schedule);
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Saved with minute precision in the same "yyyy-MM-dd HH:mm" format used at creation;
        /// exceptions pass to the caller.
        /// </summary>
        private void UpdateNextExecutionTime(int BackupEventId, DateTime nextExecutionTime)
        {
            try
            {
                var schedule = _schedulerService.GetById(BackupEventId);
                schedule.NextExecution = nextExecutionTime.ToString("yyyy-MM-dd HH:mm");
                _schedulerService.Update(schedule);
            }
            catch (Exception)
            {

                throw;
            }
        }

        public async void Stop()
        {
        }

        /// <summary>
        /// An unparsed Periodicity leaves period at its default value (no hours); non-monthly
        /// periods are multiplied as hours.
        /// </summary>
        private DateTime CalculateNewExecutionTime(ScheduledTask scheduledEvent)
        {
            Periods period;
            // The boolean result of TryParse is ignored, and period stays at its default when
            // parsing fails.
            Enum.TryParse(scheduledEvent.BackupConfiguration.Periodicity, out period);
            var result = DateTime.Now;

            if (scheduledEvent.BackupInProgress && (int)period * scheduledEvent.BackupConfiguration.Repetitions > 0)
            {
                // Steps from StartTime by Repetitions periods until past now, e.g. start 08:00,
                // 24h×1, now day+2 10:00 gives day+3 08:00. Zero Repetitions or a zero-hour period
                // would never advance: such a task is scheduled as below.
                result = scheduledEvent.BackupConfiguration.StartTime;

                do
                {
                    // MONTHLY adds calendar months, which AddMonths clamps: a start of Jan 31 with
                    // one repetition gives Feb 28 in a common year, then Mar 28.
                    result = (period == Periods.MONTHLY)
                         ? result.AddMonths(scheduledEvent.BackupConfiguration.Repetitions)
                         : result.AddHours((int)period * scheduledEvent.BackupConfiguration.Repetitions);

                }
                while (result < DateTime.Now);
            }
            else
            {
                // When not in progress (or without a step), schedules today at StartTime's hour
                // and minute, or tomorrow if that time has passed.
                result = DateTime.Now.Date;
                result = result.AddHours(scheduledEvent.BackupConfiguration.StartTime.Hour);
                result = result.AddMinutes(scheduledEvent.BackupConfiguration.StartTime.Minute);

                // With StartTime 09:15, a run finishing at 09:00 gives today 09:15 and one
                // finishing at 09:40 gives tomorrow 09:15; "<=" also pushes an exact match to
                // tomorrow.
                if (result <= DateTime.Now)
                {
                    result = result.AddDays(1.0);
                }
            }

            return result;
        }

        /// <summary>
        /// Expects [path, user, password]. It connects with those credentials and lists the path's
        /// directories, and the status becomes "Connected" only when no exception occurs. The
        /// result is always written back as a ValidateConnection entry. A null list replies "Not
        /// connected", while an empty or short list throws before the try, so no reply is written.
        /// </summary>
        public void ValidateCredentialsToNetworkPath(List<string> values)
        {
            var status = "Not connected";
            if (values != null)
            {
                var networkAddress = values.First();
                var password = values[2];
                var username = values[1];
                try
                {
                    NetworkCredential credentials = new NetworkCredential
                    {
                        Password = password,
                        UserName = username
                    };

                    using (NetworkConnection _ = new NetworkConnection(networkAddress, credentials))
                    {
                        // Both branches yield "Connected"; reaching this line means the directory
                        // listing did not throw.
                        status = System.IO.Directory.GetDirectories(networkAddress).Count() >= 0 ? "Connected" : "Connected";
                    }

                }
                catch (Exception ex)
                {
                    try
                    {
                        AlleTia.Commons.Logger.WriteExceptionInLog(ex, "Error al comprobar el acceso de una cuenta de usuario a una carpeta de red");
                    }
                    catch { }
                }
            }
            try
            {
                eventLog.WriteEntry("ApplicationMessage: ValidateConnection " + status);
            }
            catch { }
        }

        /// <summary>
        /// Returns false for null, unparsable or false text; bool.TryParse ignores case, so "true"
        /// and "True" both give true.
        /// </summary>
        private static bool TryParseBoolSafe(string value)
        {
            return bool.TryParse(value, out var parsed) && parsed;
        }

        /// <summary>
        /// Null, blank or unparsable text gives DateTime.MinValue; parsing follows the current
        /// culture.
        /// </summary>
        private static DateTime TryParseDateSafe(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return DateTime.MinValue;
            }

            return DateTime.TryParse(value, out var parsed) ? parsed : DateTime.MinValue;
        }

        /// <summary>
        /// Solo best‑effort: no repropagar si el coordinador o la red fallan.
        /// </summary>
        private static void TryNotifyShutdown(Func<System.Threading.Tasks.Task> notify)
        {
            try
            {
                notify().GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                AlleTia.Commons.Logger.WriteExceptionInLog(ex, "Notify shutdown coordinator (ignorado para no interrumpir backup).");
            }
        }
    }
}
