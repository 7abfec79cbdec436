using AlleTia.Backup;
using AlleTia.Schemas;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalviRix.BackupProcess.Interfaces
{
    /// <summary>
    /// Define los requisitos de un proceso de respaldo.
    /// </summary>
    public interface IBackupProcess
    {

        /// <summary>
        /// Evento que es lanzado al dar avance a la carga de la compañia
        /// </summary>
        event EventHandler<BackUpUploadEventArgs> UploadOnProgress;

        /// <summary>
        /// Evento que es utilizado para lanzar y capturar la finalización del proceso de Respaldo.
        /// </summary>
        event EventHandler<BackupDoneEventArgs> BackupDoneEvent;

        /// <summary>
        /// Porcentaje de avance del proceso actual.
        /// </summary>
        decimal Progress { get; set; }


        /// <summary>
        /// Metodo que realiza un respaldo. Inicio a fin.
        /// </summary>
        /// <returns>Si el respaldo se hizo con errores.</returns>
        Task<BackupProcessResult> ExecuteBackupAsync(string backupName, CancellationToken cancellationToken);
    }
}
