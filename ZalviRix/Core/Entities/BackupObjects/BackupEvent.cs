using ZalviRix.Core.Enumerations;
using System;

namespace ZalviRix.Core.Entities.BackupObjects
{
    /// <summary>
    /// A snapshot of a scheduled task for display or transfer, with timing and status.
    /// </summary>
    public class BackupEvent
    {
        /// <summary>
        /// Id actual de la tarea programada.
        /// </summary>
        public int BackupEventId { get; set; }

        /// <summary>
        /// Es te id es basura, pero CoreFtp lo requiere
        /// </summary>
        public int BackupConfigurationId { get; set; }

        /// <summary>
        /// Nombre de la tarea programada.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Siguiente ejecución.
        /// </summary>
        public DateTime NextExecution { get; set; }

        /// <summary>
        /// Fecha de la última ejecución de la tarea.
        /// </summary>
        public DateTime LastExecution { get; set; }


        /// <summary>
        /// Indica si el respaldo está en proceso.
        /// </summary>
        public bool BackupInProgress { get; set; }


        /// <summary>
        /// Indica si la tarea programada esta habilitada.
        /// </summary>
        public bool Enabled { get; set; }


        /// <summary>
        /// Repeats Configuration.CloudDrive, so both must be kept in step.
        /// </summary>
        public CloudService CloudDrive { get; set; }

        /// <summary>
        /// Full configuration for the task. It may differ from the fields copied above it.
        /// </summary>
        public BackupConfiguration Configuration { get; set; }

        /// <summary>
        /// Backup kind, numbered from 1.
        /// </summary>
        public BackupTypeEnum BackupType { get; set; }
    }
}
