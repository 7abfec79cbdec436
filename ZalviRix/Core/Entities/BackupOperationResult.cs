using ZalviRix.Core.NetFramework.Entities.ZalviRixDrive;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZalviRix.Core.Entities
{
    /// <summary>
    /// One stored record for each backup run, linked to a Machine through SincronizationId.
    /// </summary>
    public class BackupOperationResult
    {
        [Key]
        public int IdBackupOperationResult { get; set; }


        /// <summary>
        /// ID que es visible para el usuario, se utiliza para mostrar detalles de la copia seleccionada
        /// </summary>
        public Guid LicenceId { get; set; }


        /// <summary>
        /// Guardar BackupInfo.
        /// </summary>
        public Guid SincronizationId { get; set; }

        /// <summary>
        /// Siempre debe estar en UTC
        /// </summary>
        [Display(Name = "Iniciado")]
        public DateTime StartTime { get; set; }


        /// <summary>
        /// Siempre debe estar en UTC
        /// </summary>
        [Display(Name = "Finalizado")]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Display name reused by all records for the incidents flag.
        /// </summary>
        [Display(Name = "Incidencias")]
        public bool HadErrores { get; set; }

        /// <summary>
        /// Lista de errores o de eventos criticos ocurridos con exito
        /// </summary>
        public string ErrorsList { get; set; }

        /// <summary>
        /// Siempre será UTC.
        /// Así se almacenará en BD.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:dd/MM/yy HH:mm}")]
        public DateTime RegisteredAt { get; set; }

        /// <summary>
        /// Version of the application that made this record.
        /// </summary>
        [Display(Name = "Versión")]
        public string SystemVersion { get; set; }

        /// <summary>
        /// Navigation to the Machine whose key equals this record's SincronizationId.
        /// </summary>
        [ForeignKey("SincronizationId")]
        public Machine Machines { get; set; }
    }
}
