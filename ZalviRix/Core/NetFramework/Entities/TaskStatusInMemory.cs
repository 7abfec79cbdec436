/*
 * Serializable snapshot of a task's id, progress, remaining time, name and enabled flag, plus a
 * BackUpUploadEventArgs holding detailed upload status.
 */
using AlleTia.Backup;
using System;

namespace ZalviRix.Core.NetFramework.Entities
{
    [Serializable]
    public class TaskStatusInMemory
    {
        public int Id { get; set; }

        public decimal TaskProgress { get; set; }

        public string RemainingTime { get; set; }

        public string TaskName { get; set; }

        public bool Enabled { get; set; }

        public BackUpUploadEventArgs StatusData { get; set; }
    }
}
