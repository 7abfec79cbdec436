using ZalviRix.BackupProcess.Interfaces;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Entities.Interfaces;
using ZalviRix.Core.Enumerations;
using System;
using System.Threading.Tasks;

namespace ZalviRix.Core.Interfaces
{
    /// <summary>
    /// Contract for a scheduled backup task: its timing, cancellation, and how its configuration is
    /// saved.
    /// </summary>
    public interface IScheduledTask
    {
        BackupConfiguration BackupConfiguration { get; }
        bool BackupInProgress { get; }
        IBackupObject BackupObject { get; set; }
        BackupTypeEnum BackupType { get; set; }
        bool Enabled { get; set; }
        bool IsBackupCanceled { get; }
        string Name { get; set; }
        DateTime NextExecution { get; set; }
        int ScheduleEventId { get; set; }

        /// <summary>
        /// Asks the current run to stop. IsBackupCanceled shows the request.
        /// </summary>
        void CancelBackupOperation();

        void Dispose();

        /// <summary>
        /// Ejecuta el respaldo.
        /// </summary>
        Task<BackupProcessResult> ExecuteBackup_NewVersion();

        /// <summary>
        /// Starts a run without returning a task, so the caller cannot await its result.
        /// </summary>
        void RunBackup();

        /// <summary>
        /// Salva la configuración de este contenedor respaldo.
        /// Aquí se guardan los dato setteados hasta el momento.
        /// </summary>
        void SaveConfigurations();

        /// <summary>
        /// Actualiza el tiempo de la siguiente ejecución dependiendo del tiempo actual.
        /// </summary>
        /// <param name="startNow">Indica si se ejecutará el respaldo inmeditamente.</param>
        void UpdateNextExecutionTime(bool startNow);

        /// <summary>
        /// Loads the saved configuration, as opposed to the one in memory.
        /// </summary>
        Task<BackupConfiguration> GetBackupConfigurationFromStorageAsync();
    }
}
