using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using AlleTia.Schemas;
using FluentFTP;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalviRix.Commons.ZalviRixLocalHostedService;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Entities.BackupObjects;
using ZalviRix.Core.Enumerations;
using ZalviRix.Core.NetFramework.Activation.Enums;
using ZalviRix.Local.Api.Client;
using Directory = System.IO.Directory;

namespace AlleTia.Tests
{
    /// <summary>
    /// A DataManager stand-in of these tests alone: the service runs every due task it finds, and
    /// GetAllBackupEvents and ResetBackupsInProgress read every task, so others' tasks stay out.
    /// </summary>
    public sealed class OwnLocalApi : IDisposable
    {
        public const string Url = "http://127.0.0.1:51677/";
        public readonly Client Client = new Client(Url, new HttpClient());
        readonly Process server = Process.Start(new ProcessStartInfo("dotnet", $"stubs/DataManager/bin/Debug/net10.0/DataManager.dll --urls {Url}") { WorkingDirectory = TestEnv.RepoRoot, UseShellExecute = false, RedirectStandardOutput = true });

        public OwnLocalApi()
        {
            ServiceTests.Until(() => Client.GetSchedulesAsync().Result != null);
        }

        /// <summary>The settings of a program with the local API pointed here.</summary>
        public static string Settings(string config) => File.ReadAllText(config).Replace("http://127.0.0.1:51605/", Url);

        public void Dispose() => server.Kill();
    }

    /// <summary>Calls a static member of the Scheduler in the application domain it is created in,
    /// and answers its result as JSON.</summary>
    public class SchedulerInDomain : MarshalByRefObject
    {
        public string Call(string name, params object[] args) => JsonConvert.SerializeObject(typeof(Scheduler.Scheduler).GetMethod(name).Invoke(null, args));
    }

    /// <summary>
    /// The back-end service as the README starts it under mono-service, with the FTP server,
    /// the status receiver and the other stand-ins that ./test.sh starts.
    /// </summary>
    public class ServiceTests : IClassFixture<OwnLocalApi>
    {
        readonly Client api;
        readonly string root = Path.Combine(Path.GetTempPath(), "svc-" + Guid.NewGuid().ToString("N"));

        public ServiceTests(OwnLocalApi own) => api = own.Client;

        /// <summary>Waits for a condition; a call that fails counts as not yet.</summary>
        public static void Until(Func<bool> condition, int seconds = 120)
        {
            bool Holds() { try { return condition(); } catch { return false; } }
            for (var end = DateTime.Now.AddSeconds(seconds); !Holds(); Thread.Sleep(300))
                Assert.True(DateTime.Now < end, "timed out");
        }

        static string Minutes(DateTime time) => time.ToString("yyyy-MM-dd HH:mm");

        /// <summary>A task as the program saves it, sending its folders to the FTP server.</summary>
        Schedule NewTask(string name, DateTime next, bool enabled = true, bool inProgress = false, params int[] filesPerFolder)
        {
            var task = api.CreateScheduleAsync(new ScheduleCreate { Name = name, Enabled = enabled.ToString(), BackupInProgress = inProgress.ToString(), LastExecution = Minutes(next), NextExecution = Minutes(next), BackupType = (long)BackupTypeEnum.FullDataBackup, Configurations = "{}" }).Result;
            var ftp = new FtpCredentials { Address = "127.0.0.1:21/" + name, User = "ftpbackup", Password = "ftpbackup" };
            task.Configurations = JsonConvert.SerializeObject(new BackupConfiguration { BackupConfigurationId = (int)task.ScheduleId, CloudDrive = CloudService.Ftp, CloudCredential = JsonConvert.SerializeObject(ftp), Periodicity = "Día", StartTime = DateTime.Parse(Minutes(next)) });
            api.UpdateScheduleAsync(task.ScheduleId, task).Wait();
            for (var folder = 0; folder < filesPerFolder.Length; folder++)
            {
                var path = Directory.CreateDirectory(Path.Combine(root, name, "folder" + folder)).FullName;
                for (var file = 0; file < filesPerFolder[folder]; file++)
                    File.WriteAllBytes(Path.Combine(path, $"file{file}.bin"), new byte[1000]);
                api.DirectoryAddAsync((int)task.ScheduleId, new DirectoryCreate { DirectoryPath = path, Active = 1, DirectoryInfo = JsonConvert.SerializeObject(new BackupDirectory { DirectoryPath = path, Active = 1, Type = FileType.Folder }) }).Wait();
            }
            return task;
        }

        Schedule Read(Schedule task) => api.ScheduleGetAsync(task.ScheduleId).Result;

        List<ZalviRix.Local.Api.Client.BackupsHistory> History(Schedule task) => api.GetBackupsHistoryAsync().Result.Where(h => h.ScheduleId == task.ScheduleId).ToList();

        List<string> Coordinator(Schedule task) => api.LogsAsync(null).Result.Where(l => l.ScheduleId == task.ScheduleId).Select(l => l.Action).Reverse().ToList();

        /// <summary>Starts the real service as the README says, with the local API pointed at this test's own.</summary>
        string StartService()
        {
            var bin = Path.Combine(TestEnv.RepoRoot, "ZalviRixService", "bin", "Debug", "net48");
            var dir = Directory.CreateDirectory(Path.Combine(root, "service")).FullName;
            foreach (var file in Directory.GetFiles(bin))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            File.WriteAllText(Path.Combine(dir, "ZalviRixService.exe.config"), OwnLocalApi.Settings(Path.Combine(bin, "ZalviRixService.exe.config")));
            var general = api.GeneralConfigurationGETAsync().Result;
            general.EnableSendNotifications = true;
            general.WhatsAppNotificationList = new List<string> { "5550000000" };
            api.GeneralConfigurationPUTAsync(general).Wait();
            var lockFile = Path.Combine(root, "service.lock");
            Process.Start("mono-service", $"-l:{lockFile} -d:{dir} ZalviRixService.exe").WaitForExit();
            Until(() => File.Exists(lockFile) && File.ReadAllText(lockFile).Trim().Length > 0, 30);
            return lockFile;
        }

        /// <summary>Stops the service as the README says; true when it ended within 30 seconds (else it is killed).</summary>
        static bool StopService(string lockFile)
        {
            var pid = File.ReadAllText(lockFile).Trim();
            Process.Start("kill", pid).WaitForExit();
            for (var end = DateTime.Now.AddSeconds(30); DateTime.Now < end; Thread.Sleep(300))
                if (!File.Exists(lockFile) && !Directory.Exists("/proc/" + pid))
                    return true;
            Process.Start("kill", "-9 " + pid).WaitForExit();
            return false;
        }

        /// <summary>A client of the service's WCF host, at the address the host itself reads.</summary>
        static T Wcf<T>() => new ChannelFactory<T>(new BasicHttpBinding(), new EndpointAddress(new ZalviRix.InternalHostedService.HostedWCFZalviRixService().serviceHost.BaseAddresses[0])).CreateChannel();

        /// <summary>The messages of the newest entries of the service's event log, read by index (the
        /// log keeps every run's).</summary>
        static List<string> Newest(int count)
        {
            var entries = new EventLog("Blackbox Respaldos").Entries;
            return Enumerable.Range(entries.Count - count, count).Select(i => entries[i].Message).ToList();
        }

        /// <summary>The task management calls of the desktop program, with the settings pointed
        /// at this test's own local API (the service's start resets the in-progress flags).</summary>
        [Fact]
        public void TasksAreCreatedRenamedListedAndRemoved()
        {
            var settings = Path.Combine(Directory.CreateDirectory(root).FullName, "tests.config");
            File.WriteAllText(settings, OwnLocalApi.Settings(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile));
            var domain = AppDomain.CreateDomain("own local API", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = settings });
            try
            {
                var scheduler = (SchedulerInDomain)domain.CreateInstanceAndUnwrap(typeof(SchedulerInDomain).Assembly.FullName, typeof(SchedulerInDomain).FullName);
                var task = new Schedule { ScheduleId = int.Parse(scheduler.Call("CreateNewBackupTask", "  Copia--de   casa! ", BackupTypeEnum.FullDataBackup)) };
                var mirror = int.Parse(scheduler.Call("CreateNewBackupTask", "Espejo", BackupTypeEnum.DirectorySincronization));
                var created = Read(task);
                var config = JsonConvert.DeserializeObject<BackupConfiguration>(created.Configurations);
                Assert.Equal(("Copiade casa", "False", "False", 1L, (int)task.ScheduleId, CloudService.Unknown), (created.Name, created.Enabled, created.BackupInProgress, created.BackupType.Value, config.BackupConfigurationId, config.CloudDrive));

                scheduler.Call("ChangeTaskName", (int)task.ScheduleId, "Nocturna #2");
                Assert.Equal("Nocturna 2", Read(task).Name);
                var all = JArray.Parse(scheduler.Call("GetAllBackupEvents", LicenseType.BACKUP)).Select(e => (int)e["BackupEventId"]).ToList();
                var professional = JArray.Parse(scheduler.Call("GetAllBackupEvents", LicenseType.BACKUPPROFESSIONAL)).Select(e => (int)e["BackupEventId"]).ToList();
                Assert.Equal((true, true, true, false), (all.Contains((int)task.ScheduleId), all.Contains(mirror), professional.Contains((int)task.ScheduleId), professional.Contains(mirror)));

                Assert.Equal("true", scheduler.Call("RemoveScheduledEvent", (int)task.ScheduleId));
                Assert.Equal("false", scheduler.Call("RemoveScheduledEvent", (int)task.ScheduleId));
                Assert.DoesNotContain(api.GetSchedulesAsync().Result, s => s.ScheduleId == task.ScheduleId);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>The service resets the in-progress flags, runs the due task
        /// to its end and leaves the others; stopping it ends the process.</summary>
        [Fact]
        public void ServiceRunsTheDueTaskToItsEndAndStops()
        {
            var name = "svc" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var started = DateTime.Now.AddHours(-2);
            var due = NewTask(name, started, true, false, 1, 2);
            var disabled = NewTask(name + "off", started, false, true, 1);
            var later = NewTask(name + "later", DateTime.Now.AddHours(3), true, false, 1);

            var lockFile = StartService();
            bool stopped;
            try
            {
                Until(() => Read(due).BackupInProgress == "False" && Read(due).NextExecution != Minutes(started));
                Assert.Equal(Minutes(started.AddDays(1)), Read(due).NextExecution);
                var history = History(due).Single();
                Assert.Equal(1L, history.BackupDone);
                Assert.NotNull(history.BackupEndTime);
                using (var ftp = new FtpClient("127.0.0.1", "ftpbackup", "ftpbackup", 21))
                {
                    ftp.Connect();
                    var sent = ftp.GetListing("/" + name, FtpListOption.Recursive).Where(i => i.Type == FtpObjectType.File).Select(i => i.Name);
                    Assert.Equal(new[] { "file0.bin", "file0.bin", "file1.bin" }, sent.OrderBy(n => n));
                }
                Assert.Equal(new[] { "start", "complete" }, Coordinator(due));

                Assert.Equal("False", Read(disabled).BackupInProgress);
                Assert.Empty(History(disabled));
                Assert.Empty(History(later));
                Assert.Equal(later.NextExecution, Read(later).NextExecution);

                using (var web = new WebClient())
                    Until(() => JArray.Parse(web.DownloadString("http://127.0.0.1:51614/")).Any(s => (string)s["Name"] == name && (decimal)s["Progress"] == 100 && (int)s["TaskId"] == due.ScheduleId), 10);
            }
            finally
            {
                stopped = StopService(lockFile);
            }
            Assert.True(stopped);
        }

        /// <summary>While a task runs, the WCF operations answer through the opened host;
        /// enabling the task from this process through the event log leaves it running, disabling it
        /// cancels it and saves it disabled; a network path check written to the event log gets its
        /// answer.</summary>
        [Fact]
        public void RunningTaskAnswersOverWcfAndIsCancelledThroughTheEventLog()
        {
            var name = "svc" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var task = NewTask(name, DateTime.Now.AddHours(-1), true, false, 1);
            var pipe = Path.Combine(root, name, "folder0", "pipe");
            Process.Start("mkfifo", pipe).WaitForExit(); // the run waits at it until it is written
            Action release = () => Process.Start("timeout", $"30 sh -c 'echo end > {pipe}'");
            var lockFile = StartService();
            try
            {
                var id = (int)task.ScheduleId;
                Until(() => Wcf<ITaskStatus>().TaskCurrentProgress(id) > 0);
                Assert.NotNull(Wcf<ITaskStatus>().TaskRemainingTime(id));
                Assert.Empty(Wcf<IUtils>().InstalledInstancesList());
                var share = new[] { @"\\nohost\share", "user", "password" };
                Assert.True(new ZalviRix.InternalHostedService.ZalviRixServiceOperations().ValidateCredentialsToNetworkPath(share.ToList()) == Wcf<IValidateConnection>().ValidateCredentialsToNetworkPath(share));
                // The desktop program's client gets the same answer from the running host.
                var client = new AlleTia.zalvirixservice.ValidateConnectionClient(new BasicHttpBinding(), new EndpointAddress(new ZalviRix.InternalHostedService.HostedWCFZalviRixService().serviceHost.BaseAddresses[0]));
                Assert.True(Wcf<IValidateConnection>().ValidateCredentialsToNetworkPath(share) == client.ValidateCredentialsToNetworkPath(share));

                // Mono's event log numbers entries by file: written only once the run is waiting (its
                // last entry names the pipe), a message is not overwritten by the run's progress.
                Until(() => Newest(1)[0].Contains("\"FileName\":\"pipe\""));
                // Two messages written together may be handled in either order: the task is
                // disabled only once enabling is seen (the stored flag turned back).
                var stored = Read(task);
                stored.Enabled = "False";
                api.UpdateScheduleAsync(task.ScheduleId, stored).Wait();
                Scheduler.Scheduler.SetEnabledBackup(id, true);
                Until(() => Read(task).Enabled == "True");
                Scheduler.Scheduler.SetEnabledBackup(id, false);
                Until(() => Read(task).Enabled == "False");
                release();
                Until(() => Read(task).BackupInProgress == "False");
                Assert.Equal(new[] { "start", "cancel", "cancel" }, Coordinator(task));

                using (var log = new EventLog("Blackbox Respaldos") { Source = "Blackbox Service" })
                    log.WriteEntry("ApplicationMessage: ValidateConnection " + JsonConvert.SerializeObject(share));
                Until(() => Newest(1)[0] == "ApplicationMessage: ValidateConnection Not connected", 30);
            }
            finally
            {
                release();
                StopService(lockFile);
            }
        }

        /// <summary>A task of the test.sh local API as the program stores it: enabled, due a day ago,
        /// with no cloud it can sign in to and a period that steps by no hours.</summary>
        static Schedule ZeroStepTask(bool inProgress) => new ScheduleService().Create(new ScheduleCreate { Name = "zero", Enabled = "True", BackupInProgress = inProgress.ToString(),
            NextExecution = Minutes(DateTime.Now.AddDays(-1)), BackupType = (long)BackupTypeEnum.FullDataBackup, Configurations = JsonConvert.SerializeObject(new BackupConfiguration { CloudDrive = CloudService.Unknown, Repetitions = 0 }) });

        /// <summary>A task loaded in progress is cancelled before its run has made its token;
        /// the run then ends cancelled and no longer in progress, and the task gets a next time.</summary>
        [Fact]
        public void TaskCancelledBeforeItsRunEndsCancelledAndGetsItsNextTime()
        {
            var task = new Scheduler.ScheduledTask((int)ZeroStepTask(true).ScheduleId);
            var done = new List<BackupDoneEventArgs>();
            task.BackupDone += (s, e) => done.Add(e);
            task.CancelBackupOperation();
            task.ExecuteBackup_NewVersion().Wait();
            Assert.Equal((true, false), (done.Single().TaskCanceled, task.BackupInProgress));
            Assert.True(System.Threading.Tasks.Task.Run(() => task.UpdateNextExecutionTime(false)).Wait(TimeSpan.FromSeconds(10)), "no next time found");
            Assert.True(task.NextExecution > DateTime.Now);
        }

        /// <summary>A run that fails to start (no such task) leaves nothing in memory, and a task
        /// whose period steps by no hours ends its run and is no longer in progress.</summary>
        [Fact]
        public void SchedulerDropsARunThatFailsAndEndsATaskWithoutAStep()
        {
            var scheduler = new Scheduler.Scheduler();
            try
            {
                scheduler.Run(new BackupEvent { BackupEventId = int.MaxValue });
                Assert.Empty(scheduler.BackupEventsInExecutionList);
                var id = (int)ZeroStepTask(false).ScheduleId;
                Assert.True(System.Threading.Tasks.Task.Run(() => scheduler.Run(new BackupEvent { BackupEventId = id, BackupConfigurationId = id })).Wait(TimeSpan.FromSeconds(30)), "the run never ends");
                Until(() => new ScheduleService().GetById(id).BackupInProgress == "False" && !scheduler.ScheduledEventsInExecution.Any(), 30);
            }
            finally
            {
                // Its event-log listener (the service's part) is closed here: Mono's finalizer of a
                // listening EventLog throws and stops the test run.
                ((EventLog)typeof(Scheduler.Scheduler).GetField("eventLog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scheduler)).Dispose();
            }
        }
    }
}
