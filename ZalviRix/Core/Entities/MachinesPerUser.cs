/*
 * Join row that links a user id to a Machine through SincronizationId, the foreign key named on
 * Machines; the int key allows several rows per user.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZalviRix.Core.Entities
{
    public class MachinesPerUser
    {
        [Key]
        public int MachinesPerUserId { get; set; }

        public string UserId { get; set; }

        [Display(Name = "Id de Sincronización")]
        public Guid SincronizationId { get; set; }

        [ForeignKey("SincronizationId")]
        public Machine Machines { get; set; }
    }
}
