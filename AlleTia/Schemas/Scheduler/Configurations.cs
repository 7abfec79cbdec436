/*
 * Scheduler settings whose setters are all private, so code outside the class sees only the
 * defaults below, computed each time an instance is created.
 */
using System;
using System.Collections.Generic;

namespace AlleTia.Schemas.Scheduler
{
    public class Configurations
    {
        public bool EnableLocalBackup { get; private set; } = false;
        public bool OnlyLocalBackup { get; private set; } = false;
        public string LocalBackupPath { get; private set; } = string.Empty;
        public byte MaximumBackups { get; private set; } = 10;
        public int Repetitions { get; private set; } = 1;
        public bool EnableSendNotifications { get; private set; } = false;
        public string CloudDrive { get; private set; } = string.Empty;
        public bool BackupActive { get; private set; } = false;
        /// <summary>
        /// Today's date at the current hour and minute with seconds cleared; for example, an
        /// instance created at 10:42:37 holds 10:42:00 local time.
        /// </summary>
        public DateTime StartTime { get; private set; } = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0, DateTimeKind.Local);
        public string Periodicity { get; private set; } = "Hora";
        /// <summary>
        /// Set to one minute after the instance is created.
        /// </summary>
        public DateTime NextBackupTime { get; private set; } = DateTime.Now.AddMinutes(1);
        public DateTime LastBackUpTime { get; private set; } = DateTime.Now;
        public List<string> EmailNotificationList { get; private set; } = new List<string>();

    }

}
