using ZalviRix.Core.Enumerations;
using System;
using System.Collections.Generic;

namespace ZalviRix.Core.Entities
{
    /// <summary>
    /// Settings for one scheduled backup task: where it goes, how often it runs, and how many
    /// copies are kept.
    /// </summary>
    public class BackupConfiguration
    {
        #region Propiedades

        public int BackupConfigurationId { get; set; }

        /// <summary>
        /// Guarda si se habilitará el respaldo local.
        /// </summary>
        public bool EnableLocalBackup { get; set; }


        /// <summary>
        /// Si es true, solo generará el respaldo de manera local.
        /// </summary>
        public bool OnlyLocalBackup { get; set; }

        /// <summary>
        /// Directorio donde se creará el respaldo.
        /// </summary>
        public string LocalBackupPath { get; set; } = string.Empty;

        /// <summary>
        /// Chooses the cloud destination. Its default is the enum's first value, GoogleDrive.
        /// </summary>
        public CloudService CloudDrive { get; set; }

        /// <summary>
        /// Máximo número de respaldos que se guaradaran sin ser eliminado.
        /// </summary>
        public byte MaximumBackups { get; set; } = 10;

        /// <summary>
        /// Número de repeticiones de esta tarea programada. Debe ser mayor a cero.
        /// </summary>
        public int Repetitions { get; set; } = 1;

        /// <summary>
        /// Periodicidad de la realización del respaldo.
        /// </summary>
        public string Periodicity { get; set; } = "Hora";

        /// <summary>
        /// Fecha de la primera ejecución del respaldo.
        /// </summary>
        public DateTime StartTime { get; set; } = new DateTime(DateTime.Now.Ticks / TimeSpan.TicksPerMinute * TimeSpan.TicksPerMinute, DateTimeKind.Local);

        /// <summary>
        /// Whether companies found later are added to this task automatically.
        /// </summary>
        public bool AutomaticAddCompanies { get; set; }


        /// <summary>
        /// Credenciales de la carpeta de red.
        /// </summary>
        public NetworkBackUpFolderCredentials NetworkBackUpFolderCredentials { get; set; } = new NetworkBackUpFolderCredentials();


        /// <summary>
        /// Si es true, comprimirá la carpeta compartida o full antes de enviarla al respaldo
        /// </summary>
        public bool CompressDirectories { get; set; }

        /// <summary>
        /// Saved credential or token text for the cloud service. Empty means none is saved.
        /// </summary>
        public string CloudCredential { get; set; } = string.Empty;


        /// <summary>
        /// Si es true, copia la carpeta de compañías de Compac (...GrupoEmpresarial/Empresas)
        /// </summary>
        public bool CopyCompacCompanyFolder { get; set; } = true;

        /// <summary>
        /// Conexiones que serán añadidas con un comodín en los respaldos
        /// </summary>
        public List<string> DbConnections { get; set; } = new List<string>();
        #endregion Propiedades
    }
}
