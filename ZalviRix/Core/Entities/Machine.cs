/*
 * Entity for one backed-up computer as stored and displayed: sync id, licence, names, status,
 * storage figures, backup state and schedule, with Display attributes supplying the captions.
 * BackupOperationResult and MachinesPerUser point at it through their SincronizationId foreign
 * keys.
 */
using ZalviRix.Core.Enumerations;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZalviRix.Core.Entities
{
    /// <summary>
    /// Clase que representa el objeto que guarda la conexiona a la nube y el servicio que se está utilizando.
    /// </summary>
    public class Machine
    {
        [Key]
        public Guid SincronizationId { get; set; }

        /// <summary>
        /// ID que debe ser el licenceId de la maquina.
        /// </summary>
        public Guid LicenceId { get; set; }

        [Display(Name = "Equipo")]
        public string Name { get; set; }

        [Display(Name = "Alias")]
        public string Alias { get; set; }

        [Display(Name = "Tarea")]
        public string TaskName { get; set; }


        [Display(Name = "Estatus")]
        public MachineStatus MachineStatus { get; set; }

        /// <summary>
        /// The storage figures are kept as strings, so they must be parsed before they can be
        /// summed or compared as numbers.
        /// </summary>
        [Display(Name = "Usado")]
        public string UsedStorageInMB { get; set; }

        [Display(Name = "Total")]
        public string StorageLimit { get; set; }

        [Display(Name = "Respaldo")]
        public BackupStatus BackupStatus { get; set; }

        /// <summary>
        /// Shown as day/month/two-digit year with 24-hour time; LicenseExpiration below shows only
        /// the date, with a four-digit year.
        /// </summary>
        [Display(Name = "Última actualización")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yy HH:mm}")]
        public DateTime LastUpdate { get; set; }

        [Display(Name = "Plataforma")]
        public string Platform { get; set; }

        [Display(Name = "Cuenta")]
        public string Account { get; set; }

        [Display(Name = "Siguiente respaldo")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yy HH:mm}")]
        public DateTime NextExecution { get; set; }

        [Display(Name = "Vigente hasta")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}")]
        public DateTime LicenseExpiration { get; set; }

        public string ApplicationVersion { get; set; }

        /// <summary>
        /// NotMapped: both results strings stay out of the table and exist only on the loaded
        /// object.
        /// </summary>
        [NotMapped]
        public string BackupResults { get; set; }

        [NotMapped]
        public string BackupOperationResult { get; set; }

        public string SubTasksList { get; set; }
    }
}
