/*
 * Exercises each data service of the program against a running local API at a fixed loopback
 * address: schedules, companies, SQL databases, directories, backup resources, backup history,
 * general configuration and the shutdown coordinator. Most tests first create a fresh schedule
 * through NewSchedule, whose random name keeps them apart from other data on the shared server.
 * They then call the service under test and read the result back through the same or another
 * service. Where a setup step is done outside the services, Post writes JSON straight to the API
 * at the same address the services use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Ajuste_de_APIS.Utils;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalviRix.Data;
using ZalviRix.Data.Services;
using ZalviRix.Local.Api.Client;

namespace AlleTia.Tests
{
    /// <summary>
    /// The data services as the program creates them (settings from App.config), against the
    /// DataManager stand-in that ./test.sh starts on 127.0.0.1:51605.
    /// </summary>
    public class LocalApiTests
    {
        /// <summary>
        /// Post talks to the server directly, so this must be the server the services reach, or
        /// data posted here would not be seen by them.
        /// </summary>
        private const string Api = "http://127.0.0.1:51605/";
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own service
        /// object.
        /// </summary>
        private readonly ScheduleService schedules = new ScheduleService();

        /// <summary>
        /// The flags are the strings "True" and "False". By default the schedule is disabled, idle
        /// and has no next time, so it stays out of the due list.
        /// </summary>
        private Schedule NewSchedule(string enabled = "False", string next = null, string inProgress = "False") =>
            schedules.Create(new ScheduleCreate { Name = "t-" + Guid.NewGuid().ToString("N"), Enabled = enabled, BackupInProgress = inProgress, NextExecution = next, BackupType = 1, Configurations = "{}" });

        /// <summary>
        /// Serialises the body to JSON, POSTs it and returns the raw response text; an error status
        /// surfaces as a WebException from UploadString.
        /// </summary>
        private static string Post(string path, object body)
        {
            using (var web = new WebClient())
            {
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                return web.UploadString(Api + path, Newtonsoft.Json.JsonConvert.SerializeObject(body));
            }
        }

        [Fact]
        public async Task SchedulesAreCreatedReadUpdatedListedAndDeleted()
        {
            var created = NewSchedule();
            // A positive id shows that the server assigned one.
            Assert.True(created.ScheduleId > 0);
            created.Name = "renamed";
            created.Enabled = "True";
            schedules.Update(created);
            var read = schedules.GetById(created.ScheduleId);
            // BackupType is still 1 from NewSchedule though only Name and Enabled were changed, so
            // Update is expected to send the whole object.
            Assert.Equal(("renamed", "True", 1L), (read.Name, read.Enabled, read.BackupType.Value));
            Assert.Contains(schedules.Get(), s => s.ScheduleId == created.ScheduleId && s.Name == "renamed");

            // The connection string is created by posting to the API directly; its server-assigned
            // id is read from the "id" property of the JSON reply.
            var conn = JObject.Parse(Post("api/ConnectionStrings", new { DatabaseTypeId = 1, ConnectionParams = new Dictionary<string, string> { ["Server"] = "localhost" } }));
            Post($"api/Schedules/{created.ScheduleId}/ConnectionTasks", new { DatabaseConnectionStringId = (int)conn["id"] });
            // One string is expected per linked connection, built from its parameters as
            // key=value, so {Server: localhost} gives "Server=localhost".
            Assert.Equal(new[] { "Server=localhost" }, await schedules.GetConnectionStringInTask(created.ScheduleId));

            schedules.Delete(created.ScheduleId);
            Assert.DoesNotContain(schedules.Get(), s => s.ScheduleId == created.ScheduleId);
        }

        [Fact]
        public void DueListHoldsEnabledIdleSchedulesWhoseTimeHasComeUpToMax()
        {
            // Same text format as NextExecution; an hour back is due, a day ahead is not.
            var past = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss");
            // Four schedules, one per condition: due, in the future, disabled, and already running
            // with BackupInProgress "True".
            var due = NewSchedule("True", past);
            var future = NewSchedule("True", DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"));
            var disabled = NewSchedule("False", past);
            var running = NewSchedule("True", past, "True");

            // Other tests' schedules can be due as well, so the large max keeps the list from
            // being cut and only membership is checked, not the count.
            var ids = schedules.GetDue(1000).Select(d => d.ScheduleId).ToList();
            Assert.Contains(due.ScheduleId, ids);
            Assert.DoesNotContain(future.ScheduleId, ids);
            Assert.DoesNotContain(disabled.ScheduleId, ids);
            Assert.DoesNotContain(running.ScheduleId, ids);
            // The schedule made above is due, so a max of 1 gives exactly one entry, showing the
            // argument caps the list.
            Assert.Single(schedules.GetDue(1));
        }

        [Fact]
        public void CompaniesOfATaskAreAddedListedAndRemoved()
        {
            var id = NewSchedule().ScheduleId;
            var companies = new CompaniesService();
            var one = companies.Create(id, new CompanyCreate { CompanyName = "Uno", Instance = "SRV\\COMPAC", Type = "Contabilidad" });
            companies.CreateList(id, new[] { new CompanyCreate { CompanyName = "Dos" }, new CompanyCreate { CompanyName = "Tres" } });
            // Assert.Equal compares sequences in order, so the companies must come back in
            // insertion order, the single Create first.
            Assert.Equal(new[] { "Uno", "Dos", "Tres" }, companies.Get(id).Select(c => c.CompanyName));
            // Delete needs both the schedule id and the id returned by Create.
            companies.Delete(id, one.CompanyId);
            Assert.Equal(new[] { "Dos", "Tres" }, companies.Get(id).Select(c => c.CompanyName));
        }

        [Fact]
        public async Task SqlDatabasesOfATaskAreAddedListedAsInstancesAndRemoved()
        {
            var id = NewSchedule().ScheduleId;
            // A random instance name keeps another test's data from satisfying the instance-list
            // check below.
            var instance = "SRV-" + Guid.NewGuid().ToString("N");
            schedules.CreateSqlDatabaseCreateList(id, new[] { new SqlDatabaseCreate { InstanceName = instance, DatabaseName = "Ventas" } });
            // The databases come back nested in the schedule read by GetById.
            var db = schedules.GetById(id).SqlDatabases.Single();
            // ActiveBackup is expected to be 1 though the create object did not set it.
            Assert.Equal((instance, "Ventas", 1L), (db.InstanceName, db.DatabaseName, db.ActiveBackup));
            // The static instance list is expected to include names stored for tasks in the local
            // API.
            Assert.Contains(instance, await SQLServerService.GetLocalInstancesList());

            // The first argument is 0 and the row is still removed, so the database is found by
            // its own id.
            schedules.DeleteSqlDatabase(0, (int)db.SqldatabaseId);
            Assert.Empty(schedules.GetById(id).SqlDatabases);
        }

        [Fact]
        public void DirectoriesOfATaskAreAddedReadUpdatedAndDeleted()
        {
            // Narrowed to int for the directories service.
            var id = (int)NewSchedule().ScheduleId;
            var directories = new DirectoriesService();
            var dir = directories.Create(id, new DirectoryCreate { DirectoryPath = "/srv/a", Active = 1, DirectoryInfo = "{}" });
            directories.CreateList(id, new[] { new DirectoryCreate { DirectoryPath = "/srv/b" } });
            // Order matters: the single Create comes before CreateList.
            Assert.Equal(new[] { "/srv/a", "/srv/b" }, directories.Get(id).Select(d => d.DirectoryPath));

            dir.DirectoryInfo = "{\"LastBackup\":1}";
            directories.Update(id, dir);
            // DirectoryInfo is stored as JSON text and read back unchanged after Update.
            Assert.Equal("{\"LastBackup\":1}", directories.GetDirectoryItemById(id, dir.DirectoryId).DirectoryInfo);
            // Like DeleteSqlDatabase, this gets 0 as the schedule id and still deletes by the
            // directory's own id.
            Assert.True(directories.Delete(0, dir.DirectoryId));
            Assert.Equal(new[] { "/srv/b" }, directories.Get(id).Select(d => d.DirectoryPath));
        }

        [Fact]
        public void BackupResourcesAreKeptAndAMariaDbDumpIsGenerated() // database and user made by .ci/run
        {
            var id = (int)NewSchedule().ScheduleId;
            var resources = new BackupResourceService();
            // Created with a database name of "nothing"; the Update below replaces every field by
            // id and points it at the database that is dumped.
            var created = resources.Create(new BackupResourceCreateDto { TaskId = id, ResourceName = "shop", ResourceTypeId = (int)ResurceKindEnum.MariaDb, HostAddress = "127.0.0.1", HostPort = 3306, AccessUsername = "localapi", AccessPassword = "localapi-pw", DatabaseName = "nothing" });
            resources.Update(new BackupResourceUpdateDto { Id = created.Id, ResourceName = "shop", ResourceTypeId = (int)ResurceKindEnum.MariaDb, HostAddress = "127.0.0.1", HostPort = 3306, AccessUsername = "localapi", AccessPassword = "localapi-pw", DatabaseName = "localapi_dump" });
            var resource = resources.GetListById(id).Single();
            // ResourceTypeName is derived from the type id and is expected to read "MariaDB".
            Assert.Equal(("localapi_dump", "MariaDB"), (resources.GetById(created.Id).DatabaseName, resource.ResourceTypeName));

            // The folder is not created here, yet the dump file is expected inside it once
            // CreateBackUp returns.
            var folder = Path.Combine(Path.GetTempPath(), "localapi-" + Guid.NewGuid().ToString("N"));
            var file = resources.CreateBackUp(resource, folder);
            Assert.Equal(folder, Path.GetDirectoryName(file));
            Assert.Contains("CREATE TABLE `items`", File.ReadAllText(file));

            resource.ResourceTypeId = 4; // SQL Server: no dump is asked of the local API
            // An empty string, not an exception, means no file was made.
            Assert.Equal(string.Empty, resources.CreateBackUp(resource, folder));
            resources.Delete(created.Id);
            Assert.Empty(resources.GetListById(id));
        }

        [Fact]
        public void BackupHistoryIsOpenedReadAndClosedWithItsResults()
        {
            var history = new BackupsHistoryService();
            var open = history.Create(new BackupsHistoryCreate { BackupDateTime = "2024-05-01 10:00:00", CloudPlatform = "Ftp", ScheduleId = 7 });
            // A new history entry starts with BackupDone 0.
            Assert.Equal(0L, history.GetById(open.BackupId).BackupDone);

            open.BackupDone = 1;
            // The result list is stored with the entry and read back through Get below.
            open.LastExecutionResult = new List<IResult> { new IResult { HadErrors = true, ProcessCompleted = true } };
            history.Update(open);
            var closed = history.Get().Single(h => h.BackupId == open.BackupId);
            Assert.Equal((1L, "Ftp"), (closed.BackupDone.Value, closed.CloudPlatform));
            Assert.True(closed.LastExecutionResult.Single().HadErrors);
        }

        [Fact]
        public async Task GeneralConfigurationIsReadAndUpdated()
        {
            var service = new GeneralConfigurationsService();
            var config = service.Get();
            // A unique alias keeps a value left by an earlier run from passing the check.
            config.ComputerAlias = "caja-" + Guid.NewGuid().ToString("N");
            config.EmailNotificationList = new List<string> { "a@example.com" };
            service.Update(config);
            var read = await service.GetAsync();
            Assert.Equal((config.ComputerAlias, "a@example.com"), (read.ComputerAlias, read.EmailNotificationList.Single()));
        }

        [Fact]
        public async Task ShutdownCoordinatorStartsGraceAfterTheChainCompletesAndCancelsIt()
        {
            var first = NewSchedule().ScheduleId;
            var second = NewSchedule().ScheduleId;
            // The chain is created by posting directly; its id is read as a long from the reply.
            var chain = (long)JObject.Parse(Post("api/ShutdownChains", new { Name = "night" }))["id"];
            Assert.Equal(chain, schedules.SubscribeShutdownOnComplete(first, chain).Chain.Id);
            schedules.SubscribeShutdownOnComplete(second, chain);
            // Filtering by chain ignores subscriptions that other tests left.
            Assert.Equal(2, (await schedules.ScheduleShutdownOnCompleteAllAsync()).Count(r => r.ChainId == chain));

            await schedules.NotifyShutdownTaskStartedAsync(first);
            await schedules.NotifyShutdownTaskStartedAsync(second);
            Assert.Contains(first, schedules.GetShutdownCoordinatorStatus().ActiveTaskIds);
            await schedules.NotifyShutdownTaskCompletedAsync(first);
            // With one subscribed task still active, the grace period must not start.
            Assert.False(schedules.IsShutdownGracePeriodActive());
            await schedules.NotifyShutdownTaskCompletedAsync(second);

            var state = schedules.GetShutdownCoordinatorStatus();
            Assert.True(schedules.IsShutdownGracePeriodActive());
            Assert.Equal(chain, state.WaitingChainId);
            // The pattern accepts 00:00 through 01:59, so less than two minutes of grace remain.
            Assert.Matches(@"^0[01]:\d\d$", schedules.FormatShutdownGraceCountdown(state));
            Assert.True(schedules.CancelPendingShutdown("user").Cancelled);
            // Nothing is pending after the first cancel, so the second reports false; the reason
            // argument is optional.
            Assert.False(schedules.CancelPendingShutdown().Cancelled);
            // With no pending shutdown the countdown formats as an empty string.
            Assert.Equal(string.Empty, schedules.FormatShutdownGraceCountdown(schedules.GetShutdownCoordinatorStatus()));

            await schedules.NotifyShutdownTaskStartedAsync(first);
            // Cancelling a started task removes it from the active list just as completing it
            // would.
            await schedules.NotifyShutdownTaskCancelledAsync(first);
            Assert.DoesNotContain(first, schedules.GetShutdownCoordinatorStatus().ActiveTaskIds);

            schedules.UnsubscribeShutdownOnComplete(first);
            Assert.True(await schedules.UnsubscribeAllShutdownOnCompleteAsync());
            // Unsubscribing all clears every subscription on the server, not only this test's.
            Assert.Empty(await schedules.ScheduleShutdownOnCompleteAllAsync());
        }

        [Fact]
        public void ServerErrorsReachTheCallerAsApiException()
        {
            // An id no schedule has gets the server's 404 as the exception's status code.
            Assert.Equal(404, Assert.Throws<ApiException>(() => schedules.GetById(long.MaxValue)).StatusCode);
            // No HostPort is set and the database does not exist, so the server's dump fails.
            var resource = new BackupResource { ResourceTypeId = (int)ResurceKindEnum.MySql, HostAddress = "127.0.0.1", AccessUsername = "localapi", AccessPassword = "localapi-pw", DatabaseName = "no_such_db_" + Guid.NewGuid().ToString("N") };
            var error = Assert.Throws<ApiException>(() => new BackupResourceService().CreateBackUp(resource, Path.GetTempPath()));
            Assert.Equal(500, error.StatusCode);
            // The server's error body, which names the database, is kept in Response.
            Assert.Contains("no_such_db_", error.Response);
            // The backup processes keep an error as a serialised exception and read it back as an Exception
            Assert.Contains("no_such_db_", Newtonsoft.Json.JsonConvert.DeserializeObject<Exception>(Newtonsoft.Json.JsonConvert.SerializeObject(error)).Message);
        }
    }
}
