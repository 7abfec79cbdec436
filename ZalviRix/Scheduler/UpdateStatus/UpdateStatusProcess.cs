/*
 * Provides one lazily created shared instance that, every three seconds, reads task progress
 * records from MemoryObjectManager and sends each enabled one that is not yet sent. Start creates
 * the timer once and fires the first tick at once, Stop pauses it, and Dispose releases it.
 */
using ZalviRix.Commons;
using ZalviRix.Commons.AFClient;
using ZalviRix.Commons.AFClient.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalviRix.Scheduler.UpdateStatus
{
        public class UpdateStatusProcess : IDisposable
        {
            private System.Threading.Timer _timer;
            private static volatile UpdateStatusProcess _instance;
            private static readonly object _lock = new object();
            private readonly int _interval = 3000;
            private readonly MemoryObjectManager _manager = MemoryObjectManager.Instance;

            private UpdateStatusProcess()
            {
            }

            /// <summary>
            /// Uses double-checked locking; the volatile field makes a thread that skips the lock
            /// see a fully built instance.
            /// </summary>
            public static UpdateStatusProcess Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        lock (_lock)
                        {
                            if (_instance == null)
                            {
                                _instance = new UpdateStatusProcess();
                            }
                        }
                    }
                    return _instance;
                }
            }

            /// <summary>
            /// Repeated calls reuse the same timer and restart its schedule with an immediate tick.
            /// </summary>
            public void Start()
            {
                (_timer ??= new System.Threading.Timer(ExecuteTask)).Change(0, _interval);
            }


            public void Stop()
            {
                // Change(-1, -1) suspends the timer without disposing it; Stop before Start throws
                // NullReferenceException.
                _timer.Change(-1, -1);
            }


            /// <summary>
            /// Each task is marked Sent and saved before it is sent, so a later tick never sends it
            /// again, whether or not the send succeeds. An exception ends the current tick
            /// silently.
            /// </summary>
            private void ExecuteTask(object state)
            {
                try
                {
                    List<TaskProgressApi> listTaskProgress = _manager.GetAllTaskProgressApi();
                    if (listTaskProgress != null)
                    {
                        // ToList takes a copy of the filtered tasks before the loop changes Sent
                        // and saves them.
                        foreach (var task in listTaskProgress.Where(c => !c.Sent && c.Enabled).ToList())
                        {
                            task.Sent = true;
                            _manager.Save(task.Name, task);
                            Functions.SendTaskStatus(task);
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

            public void Dispose()
            {
                _timer?.Dispose();
            }
        }
}
