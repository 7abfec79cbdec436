using ZalviRix.BackupProcess.Interfaces;
using ZalviRix.Commons;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Entities.Interfaces;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.Interfaces;
using ZalviRix.Core.NetFramework.Entities;
using ZalviRix.Local.Api.Client;
using AlleTia.Commons;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Threading;
using System.Threading.Tasks;

namespace AlleTia.Scheduler
{
    public class ScheduledTask : IDisposable, IScheduledTask
    {
        private BackupConfiguration _backupConfigs;
        private bool EnabledInternal;
        /// <summary>
        /// The singleton is shared by every task, which is why entries are keyed by schedule id.
        /// </summary>
        private readonly MemoryObjectManager _manager = MemoryObjectManager.Instance;
        private bool disposedValue;
        // Servicios internos:
        private ScheduleService _taskService;
        private GeneralConfigurationsService _generalConfigurationsService;

        public delegate void UploadProgressEventHandler(object sender, Backup.BackUpUploadEventArgs args);
        public event ScheduledTask.UploadProgressEventHandler UploadProgress;

        public delegate void BackupDoneEventHandler(object sender, Schemas.BackupDoneEventArgs args);
        public event ScheduledTask.BackupDoneEventHandler BackupDone;


        public int ScheduleEventId { get; set; }
        public string Name { get; set; }
        public IBackupObject BackupObject { get; set; }
        [NotMapped]
        public BackupConfiguration BackupConfiguration
        {
            get
            {
                return _backupConfigs;
            }
        }
        public DateTime NextExecution { get; set; }
        public bool BackupInProgress { get; private set; }
        private CancellationTokenSource CancellationSource { get; set; }
        public bool IsBackupCanceled { get; private set; }
        public bool Enabled { get; set; }
        public int TaskProgress { get; set; }
        public BackupTypeEnum BackupType { get; set; }

        /// <summary>
        /// Inicializador de tarea programada
        /// </summary>
        public ScheduledTask()
        {
            _taskService = new ScheduleService();
            _generalConfigurationsService = new GeneralConfigurationsService();
        }

        /// <summary>
        /// Constructor de tarea.
        /// </summary>
        /// <param name="scheduleId">El ID del evento programado, para obtener sus configuraciones.</param>
        public ScheduledTask(int scheduleId)
        {
            try
            {
                _taskService = new ScheduleService();
                _generalConfigurationsService = new GeneralConfigurationsService();

                Schedule schdItem = _taskService.GetById(scheduleId);

                this.Name = schdItem.Name;
                // NextExecution, Enabled and BackupInProgress are stored as text. A malformed
                // value throws here and the task is not built.
                this.NextExecution = DateTime.Parse(schdItem.NextExecution);
                this.ScheduleEventId = scheduleId;
                this.Enabled = bool.Parse(schdItem.Enabled);
                this.BackupInProgress = bool.Parse(schdItem.BackupInProgress);
                // Configurations holds the JSON form of BackupConfiguration, which
                // SaveConfigurations writes back.
                this._backupConfigs = JsonConvert.DeserializeObject<BackupConfiguration>(schdItem.Configurations);
                this.BackupType = (BackupTypeEnum)(int)schdItem.BackupType.Value;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void RunBackup()
        {
            // A second call while a backup is marked in progress changes nothing.
            if (this.BackupInProgress)
            {
                return;
            }
            this.BackupInProgress = true;
            this.CancellationSource = new CancellationTokenSource();
        }

        private BackupConfiguration GetBackupConfiguration(int configurationId)
        {
            BackupConfiguration configs = null;
            try
            {
                configs = JsonConvert.DeserializeObject<BackupConfiguration>(
                    _taskService.GetById(configurationId).Configurations
                    );
                // Besides returning the configuration, this replaces the cached one that
                // BackupConfiguration exposes.
                this._backupConfigs = configs;
            }
            catch (Exception)
            {

                throw;
            }
            return configs;
        }

        public async Task<BackupConfiguration> GetBackupConfigurationFromStorageAsync()
        {
            // Reads a fresh copy from storage without touching the cached configuration.
            return await Task.FromResult<BackupConfiguration>(JsonConvert.DeserializeObject<BackupConfiguration>(
                _taskService.GetById(this.ScheduleEventId).Configurations
                ));
        }

        public void SaveConfigurations()
        {
            // The record is re-read so that only its Configurations field is overwritten.
            Schedule schdItem = _taskService.GetById(this.ScheduleEventId);
            schdItem.Configurations = JsonConvert.SerializeObject(this.BackupConfiguration);
            _taskService.Update(schdItem);
        }

        /// <summary>
        /// Proceso de ejecución del respaldo, fabrica con
        /// los diferentes tipos de respaldos, desde el origen.
        /// </summary>
        /// <returns>Devuelve la interfaz de resultado del respaldo.</returns>
        public async Task<BackupProcessResult> ExecuteBackup_NewVersion()
        {
            // Declaración de variables:
            BackupProcessResult backupResult = null;
            try
            {
                _generalConfigurationsService.GetAsync();

                // Obtenemos la nube:
                CloudProviderFactory cloudFactory = new ConcreteCloudProviderFactory();
                var cloud = await cloudFactory.GetCloudProvider(_backupConfigs.CloudDrive, this);

                // Generacion del token para el cancelado de la operación (una cancelación pedida
                // antes se conserva).
                CancellationSource ??= new CancellationTokenSource();
                // Obtenemos el tipo de respaldo:
                BackupProcess.ProcessFactory processFactory = new BackupProcess.ProccessProvider();
                var processBackup = processFactory.GetProcessProvider(BackupType, BackupConfiguration, cloud);

                CancellationToken cancellationToken = CancellationSource.Token;

                // Subscribed before the backup starts so that progress from the first upload
                // reaches the memory record and listeners.
                processBackup.UploadOnProgress += new EventHandler<Backup.BackUpUploadEventArgs>(AutomatedBackups_UploadOnProgress);

                backupResult = await processBackup.ExecuteBackupAsync(Name, cancellationToken);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(JsonConvert.SerializeObject(ex));
                Logger.WriteExceptionInLog(ex, "Error al ejecutar el respaldo.");
            }
            // Raised even after a caught exception, in which case the result is null and
            // subscribers still get a completion event. The run is in progress until then.
            this.BackupDoneEvent(backupResult);
            this.BackupInProgress = false;
            return backupResult;
        }

        /// <summary>
        /// Calculamos la próxima fecha de ejecución
        /// de la tarea.
        /// </summary>
        /// <returns></returns>
        private DateTime CalculateNewExecutionTime(bool startNow)
        {
            var config = _backupConfigs;
            DateTime returningDate;

            // If Periodicity does not parse, the out value is the enum's default (no hours), and a
            // step of no hours (or no Repetitions) is scheduled like a disabled task below.
            Enum.TryParse(_backupConfigs.Periodicity, out Periods periodData);

            if (Enabled == true && (int)periodData * config.Repetitions > 0)
            {
                returningDate = this.NextExecution;
                // Only a time in the past is moved. A future NextExecution is returned as stored.
                // Whole steps are added from the stored time, so the run keeps its original time
                // of day.
                if (NextExecution < DateTime.Now)
                {
                    while (returningDate < DateTime.Now)
                    {
                        if (periodData == Periods.Monthly)
                        {
                            returningDate = returningDate.AddMonths(config.Repetitions);
                        }
                        else
                        {
                            // The enum's numeric value is taken as a number of hours and
                            // multiplied by Repetitions. For example, a value of 24 with
                            // Repetitions 2 adds 48 hours per step.
                            returningDate = returningDate.AddHours((int)periodData * config.Repetitions);
                        }
                    }
                }
            }
            else
            {
                returningDate = DateTime.Now.Date;

                if (startNow) // Para la primera ejecución.
                {
                    returningDate = DateTime.Now.AddSeconds(2);
                }
                else // Normal
                {
                    returningDate = returningDate.AddHours(config.StartTime.Hour);
                    returningDate = returningDate.AddMinutes(config.StartTime.Minute);
                }

                // For example, a StartTime of 02:30 checked at 10:00 gives today 02:30, which has
                // passed, so the result is 02:30 tomorrow. With startNow, now plus two seconds is
                // normally still ahead, so no day is added.
                if (returningDate <= DateTime.Now)
                {
                    returningDate = returningDate.AddDays(1);
                }
            }

            return returningDate;
        }

        /// <summary>
        /// Método que actualiza la próxima ejecución de la tarea
        /// con base en sus propiedades y los respaldos configurados.
        /// </summary>
        /// <param name="startNow">Indica si debe de ejecutarse lo antes posible la tarea.</param>
        public void UpdateNextExecutionTime(bool startNow)
        {
            var nextExecution = CalculateNewExecutionTime(startNow);
            // Actualizamos el servicio:
            try
            {
                var schdItem = _taskService.GetById(this.ScheduleEventId);
                // Stored to the minute with no seconds, and read back by the constructor with
                // DateTime.Parse. The in-memory property keeps full precision, so the two can
                // differ by up to a minute.
                schdItem.NextExecution = nextExecution.ToString("yyyy-MM-dd HH:mm");
                _taskService.Update(schdItem);
                // Actualizamos la propiedad interna.
                this.NextExecution = nextExecution;
            }
            catch (Exception)
            {

                throw;
            }
        }
        #region UploadEvents
        /// <summary>
        /// Manejador de eventos del progreso.
        /// </summary>
        /// <param name="sender">El evento que envía.</param>
        /// <param name="args">Los argumentos del evento.</param>
        private void AutomatedBackups_UploadOnProgress(object sender, Backup.BackUpUploadEventArgs args)
        {
            this.OnProgressUploadFile(args);
        }

        protected virtual void OnProgressUploadFile(Backup.BackUpUploadEventArgs args)
        {

            // Primero lo memorizamos:
            try
            {
                TaskStatusInMemory taskInMemory = null;
                // Status is shared per schedule id through the singleton manager. Id, name and
                // initial state are set only when the entry is first created.
                taskInMemory = this._manager.Read<TaskStatusInMemory>(this.ScheduleEventId.ToString());
                if (taskInMemory == null)
                {
                    taskInMemory = new TaskStatusInMemory();
                    taskInMemory.Id = ScheduleEventId;
                    taskInMemory.TaskName = Name;
                    taskInMemory.Enabled = Enabled;
                }

                // Progress and remaining time are copied only when exactly one of them carries a
                // value: a positive step progress with no remaining time, or a remaining time with
                // zero progress. Any other combination keeps the stored values, while StatusData
                // below is always replaced.
                if ((args.StepProgress > 0 && string.IsNullOrEmpty(args.TiempoRestante)) ||
                    (!string.IsNullOrEmpty(args.TiempoRestante) && args.StepProgress == 0))
                {
                    taskInMemory.TaskProgress = args.StepProgress;
                    taskInMemory.RemainingTime = args.TiempoRestante;
                    taskInMemory.Enabled = Enabled;
                }

                taskInMemory.StatusData = args;

                _manager.Save(this.ScheduleEventId.ToString(), taskInMemory);
            }
            catch (Exception)
            {
            }
            try
            {
                // Listeners get a copy stamped with this task's ScheduleEventId so they can tell
                // tasks apart. Errors from listeners propagate, while errors from the memory
                // record above are swallowed.
                if (UploadProgress != null)
                    UploadProgress.Invoke(this, new Backup.BackUpUploadEventArgs()
                    {
                        Message = args.Message,
                        BytesSent = args.BytesSent,
                        FileLength = args.FileLength,
                        FileName = args.FileName,
                        StepProgress = args.StepProgress,
                        ScheduleEventId = ScheduleEventId,
                        TiempoRestante = args.TiempoRestante
                    });
            }
            catch (Exception)
            {


                throw;
            }
        }
        #endregion

        protected virtual void BackupDoneEvent(BackupProcessResult backUpResult)
        {
            if (BackupDone != null)
                BackupDone.Invoke(this,
                    new Schemas.BackupDoneEventArgs()
                    {
                        BackUpResult = backUpResult == null ? new System.Collections.Generic.List<ZalviRix.Core.Interfaces.IResult>() :
                        backUpResult.ResultsList,
                        RebootOnFailure = backUpResult == null || !backUpResult.CompletedSuccessfully,
                        TaskCanceled = IsBackupCanceled
                    });
        }

        /// <summary>
        /// Método que cancela la operación de respaldo.
        /// </summary>
        public void CancelBackupOperation()
        {
            if (this.BackupInProgress)
            {
                this.IsBackupCanceled = true;
                // A task loaded in progress has no source until its run makes one.
                (this.CancellationSource ??= new CancellationTokenSource()).Cancel();
                Logger.WriteInApplicactionLog("Aplicando cancelanción de operación.");
            }
        }
        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {

                disposedValue = true;
            }
        }

        // Este código se agrega para implementar correctamente el patrón descartable.
        public void Dispose()
        {
            // No cambie este código. Coloque el código de limpieza en Dispose(bool disposing) antes.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
