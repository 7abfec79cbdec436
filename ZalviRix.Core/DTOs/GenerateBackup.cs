/*
 * Pairs a destination path with the resource to back up there.
 */
using System.ComponentModel.DataAnnotations;

namespace ZalviRix.Core.DTOs
{
    public partial class GenerateBackup
    {
        public string BackupPath { get; set; }
        public BackupResource BackupResource { get; set; }
    }
}
