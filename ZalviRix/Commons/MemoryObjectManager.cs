using System;
using System.Collections.Generic;
using System.Linq;
using ZalviRix.Commons.AFClient.Models;
using ZalviRix.Core.NetFramework.Entities;

namespace ZalviRix.Commons
{
    /// <summary>
    /// Objects kept in memory for the life of the process, shared by the running tasks, the status
    /// push and the WCF operations. Each type has its own keys.
    /// </summary>
    public sealed class MemoryObjectManager
    {
        private readonly Dictionary<(Type, string), object> _objects = new Dictionary<(Type, string), object>();

        public static MemoryObjectManager Instance { get; } = new MemoryObjectManager();

        private MemoryObjectManager()
        {
        }

        public T Read<T>(string key) where T : class
        {
            lock (_objects)
            {
                return _objects.TryGetValue((typeof(T), key), out var value) ? (T)value : null;
            }
        }

        public void Save(string key, object value)
        {
            lock (_objects)
            {
                _objects[(value.GetType(), key)] = value;
            }
        }

        /// <summary>
        /// The progress of every task as the status receiver takes it, kept under the task's name: a
        /// task whose status changed since its last copy gets a new copy, not sent yet.
        /// </summary>
        public List<TaskProgressApi> GetAllTaskProgressApi()
        {
            lock (_objects)
            {
                foreach (var status in _objects.Values.OfType<TaskStatusInMemory>().ToList())
                {
                    var progress = new TaskProgressApi { TaskId = status.Id, Name = status.TaskName, Progress = status.TaskProgress, RemainingTime = status.RemainingTime, Message = status.StatusData?.Message, Enabled = status.Enabled };
                    var last = Read<TaskProgressApi>(progress.Name);
                    if (last == null || (last.TaskId, last.Progress, last.RemainingTime, last.Message, last.Enabled) != (progress.TaskId, progress.Progress, progress.RemainingTime, progress.Message, progress.Enabled))
                    {
                        Save(progress.Name, progress);
                    }
                }
                return _objects.Values.OfType<TaskProgressApi>().ToList();
            }
        }
    }
}
