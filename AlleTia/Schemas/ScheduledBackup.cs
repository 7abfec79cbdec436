/*
 * Identifies a scheduled backup by id, description and enabled flag, and is marked Serializable.
 */
using System;


namespace AlleTia.Schemas
{
    [Serializable]
    public class ScheduledBackup
    {
        public int ScheduledBackupId { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
    }
}
