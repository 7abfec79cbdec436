using System;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using AlleTia.Commons;
using ZalviRix.Core.NetFramework.Activation.Enums;
using ZalviRix.InternalHostedService;

namespace ZalviRix.Service
{
    /// <summary>
    /// The back-end service: runs the due backup tasks of the local API and hosts the WCF
    /// operations the desktop program calls.
    /// </summary>
    public class ZalviRixService : ServiceBase
    {
        private AlleTia.Scheduler.Scheduler scheduler;
        private HostedWCFZalviRixService host;
        private Timer timer;

        public ZalviRixService()
        {
            ServiceName = "ZalviRixService";
        }

        public static void Main()
        {
            Run(new ZalviRixService());
        }

        protected override void OnStart(string[] args)
        {
            scheduler = new AlleTia.Scheduler.Scheduler();
            scheduler.ResetBackupsInProgress();
            host = new HostedWCFZalviRixService();
            host.serviceHost.Open();
            timer = new Timer(RunDueTasks, null, TimeSpan.Zero, TimeSpan.FromMinutes(1));
        }

        /// <summary>
        /// Starts every task whose time has come; a failed poll is logged and the next one tries again.
        /// </summary>
        private void RunDueTasks(object state)
        {
            try
            {
                foreach (var backupEvent in scheduler.GetBackupEventsToStart(LicenseType.BACKUP))
                {
                    scheduler.Run(backupEvent);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteExceptionInLog(ex, "Error al consultar las tareas de respaldo pendientes");
            }
        }

        protected override void OnStop()
        {
            timer.Dispose();
            host.serviceHost.Close();
            // Mono ends the process only when no thread-pool work waits for more: a task still running
            // is cancelled, as SetEnabledBackup does, and the end of its work awaited.
            foreach (var task in scheduler.ScheduledEventsInExecution.ToList())
            {
                task.CancelBackupOperation();
            }
            SpinWait.SpinUntil(() => { ThreadPool.GetAvailableThreads(out var idle, out _); ThreadPool.GetMaxThreads(out var all, out _); return idle == all; }, TimeSpan.FromSeconds(30));
        }
    }
}
