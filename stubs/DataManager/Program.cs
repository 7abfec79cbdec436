// Stand-in for the local data API server ("DataManager", installed as a Windows service by the setup tool),
// which is not part of this source. It serves the routes the local API client calls and keeps what it is
// sent in memory: schedules with their companies, SQL databases, directories, backup resources and
// connection tasks, the backup history, the general configuration, and the shutdown coordinator
// (chains, registrations, state and log). GenerateBackup dumps a MariaDB/MySQL database with the
// client tools (mariadb-dump/mysqldump) or a PostgreSQL one with pg_dump. SQL Server lists answer
// from the SQL databases it holds. At the end of a shutdown grace period it only records the
// request: it never turns the machine off.
// Start: dotnet stubs/DataManager/bin/Debug/net10.0/DataManager.dll [--urls http://127.0.0.1:51605]
using System.Diagnostics;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZalviRix.Core.DTOs;
using ZalviRix.Core.DTOs.ShutdownCoordinator;
using Directory = ZalviRix.Core.DTOs.Directory;
using IResult = Microsoft.AspNetCore.Http.IResult;
using GeneralConfiguration = ZalviRix.Core.Models.GeneralConfiguration;
using DatabaseConnectionString = ZalviRix.Core.Models.DatabaseConnectionString;
using DatabaseConnectionTask = ZalviRix.Core.Models.DatabaseConnectionTask;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull);
var app = builder.Build();

var gate = new object();
long nextId = 0;
var schedules = new List<Schedule>();
var history = new List<BackupsHistory>();
var connectionStrings = new List<DatabaseConnectionString>();
var connectionTasks = new List<DatabaseConnectionTask>();
// the operations folder on this machine (the model's default is a Windows drive)
var configuration = new GeneralConfiguration { LogicalDriveForOperations = Path.GetTempPath() };
var schedulerValues = new SortedDictionary<int, string>();
var resourceTypes = new Dictionary<int, string> { [1] = "MariaDB", [2] = "MySQL", [3] = "PostgreSQL", [4] = "SQL Server", [5] = "Folder" };
var coordinator = new Coordinator();

IResult Locked(Func<IResult> f) { lock (gate) return f(); }
Schedule? FindSchedule(long id) => schedules.FirstOrDefault(s => s.ScheduleId == id);
IResult WithSchedule(long id, Func<Schedule, IResult> f) => Locked(() => FindSchedule(id) is { } s ? f(s) : Results.NotFound());
IResult Found(object? item) => item == null ? Results.NotFound() : Results.Ok(item);
static T As<T>(object value) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value, value.GetType()))!;
string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

// Schedules
app.MapGet("/api/Schedules", () => Locked(() => Results.Ok(schedules)));
app.MapGet("/api/Schedules/due", (int? max) => Locked(() => Results.Ok(schedules
    .Where(s => bool.TryParse(s.Enabled, out var on) && on && !(bool.TryParse(s.BackupInProgress, out var busy) && busy)
        && DateTime.TryParse(s.NextExecution, out var next) && next <= DateTime.Now)
    .OrderBy(s => DateTime.Parse(s.NextExecution!)).Take(max ?? 32).ToList())));
app.MapGet("/api/Schedules/{id:long}", (long id) => WithSchedule(id, Results.Ok));
app.MapPost("/api/Schedules", (ScheduleCreate body) => Locked(() =>
{
    var s = As<Schedule>(body);
    s.ScheduleId = ++nextId;
    s.SqlDatabases = new List<SqlDatabase>(); s.Companies = new List<Company>();
    s.Directories = new List<Directory>(); s.BackupResources = new List<BackupResource>();
    schedules.Add(s);
    return Results.Ok(s);
}));
app.MapPut("/api/Schedules/{id:long}", (long id, Schedule body) => WithSchedule(id, s =>
{
    (s.Configurations, s.LastExecution, s.NextExecution, s.Enabled) = (body.Configurations, body.LastExecution, body.NextExecution, body.Enabled);
    (s.BackupInProgress, s.Name, s.CloudFolderId, s.BackupType) = (body.BackupInProgress, body.Name, body.CloudFolderId, body.BackupType);
    return Results.Ok(s);
}));
app.MapDelete("/api/Schedules/{id:long}", (long id) => WithSchedule(id, s =>
{
    schedules.Remove(s);
    connectionTasks.RemoveAll(t => t.ScheduleId == id);
    coordinator.Registrations.RemoveAll(r => r.ScheduleId == id);
    return Results.NoContent();
}));

// Connection strings and the schedules that use them
app.MapPost("/api/ConnectionStrings", (CreateGlobalConnectionRequest body) => Locked(() =>
{
    var c = new DatabaseConnectionString { Id = (int)++nextId, DatabaseTypeId = body.DatabaseTypeId, Global = true,
        ConnectionString = string.Join(";", body.ConnectionParams.Select(p => p.Key + "=" + p.Value)) };
    connectionStrings.Add(c);
    return Results.Ok(c);
}));
app.MapPost("/api/Schedules/{id:long}/ConnectionTasks", (long id, AssignConnectionToScheduleRequest body) => WithSchedule(id, s =>
{
    if (connectionStrings.All(c => c.Id != body.DatabaseConnectionStringId)) return Results.NotFound();
    var t = new DatabaseConnectionTask { Id = (int)++nextId, ScheduleId = id, DatabaseConnectionStringId = body.DatabaseConnectionStringId };
    connectionTasks.Add(t);
    return Results.Ok(t);
}));
app.MapGet("/api/Schedules/{id:long}/ConnectionTasks", (long id) => WithSchedule(id, s => Results.Ok(connectionTasks
    .Where(t => t.ScheduleId == id)
    .Select(t => new DatabaseConnectionTask { Id = t.Id, ScheduleId = id, DatabaseConnectionStringId = t.DatabaseConnectionStringId,
        DatabaseConnectionString = connectionStrings.First(c => c.Id == t.DatabaseConnectionStringId) }).ToList())));

// Companies, SQL databases and directories of a schedule; an item is found by its own id
MapChildren<CompanyCreate, Company>("Companies", s => s.Companies!, c => c.CompanyId, (c, s) => { c.CompanyId = ++nextId; c.ScheduleId = s; });
MapChildren<SqlDatabaseCreate, SqlDatabase>("SqlDatabases", s => s.SqlDatabases!, d => d.SqldatabaseId,
    (d, s) => { d.SqldatabaseId = ++nextId; d.ScheduleId = s; d.Createdate = d.Lastupdate = Now(); d.ActiveBackup = 1; d.Existsdb = 1; });
MapChildren<DirectoryCreate, Directory>("Directories", s => s.Directories!, d => d.DirectoryId, (d, s) => { d.DirectoryId = ++nextId; d.ScheduleId = s; });
app.MapPut("/api/Schedules/{id:long}/Directories", (long id, Directory body) => Locked(() =>
{
    var d = schedules.SelectMany(s => s.Directories!).FirstOrDefault(x => x.DirectoryId == body.DirectoryId);
    if (d == null) return Results.NotFound();
    (d.DirectoryPath, d.Active, d.Created, d.DirectoryInfo) = (body.DirectoryPath, body.Active, body.Created, body.DirectoryInfo);
    return Results.Ok(d);
}));

void MapChildren<TCreate, T>(string route, Func<Schedule, ICollection<T>> items, Func<T, long> key, Action<T, long> init) where T : class
{
    var group = app.MapGroup("/api/Schedules/{id:long}/" + route);
    T Add(Schedule s, TCreate body) { var item = As<T>(body!); init(item, s.ScheduleId); items(s).Add(item); return item; }
    (Schedule, T)? Find(long itemId) => schedules.SelectMany(s => items(s).Select(i => (s, i))).Cast<(Schedule, T)?>().FirstOrDefault(p => key(p!.Value.Item2) == itemId);
    group.MapGet("", (long id) => WithSchedule(id, s => Results.Ok(items(s))));
    group.MapGet("/{itemId:long}", (long itemId) => Locked(() => Found(Find(itemId)?.Item2)));
    group.MapPost("", (long id, TCreate body) => WithSchedule(id, s => Results.Ok(Add(s, body))));
    group.MapPost("/list", (long id, List<TCreate> body) => WithSchedule(id, s => { body.ForEach(b => Add(s, b)); return Results.NoContent(); }));
    group.MapDelete("/{itemId:long}", (long itemId) => Locked(() =>
        Find(itemId) is { } p && items(p.Item1).Remove(p.Item2) ? Results.NoContent() : Results.NotFound()));
}

// SQL Server: no server here, the instances and databases are those the schedules hold
app.MapGet("/api/SQLServer/instances", () => Locked(() => Results.Ok(new SqlInstancesResponse
    { Instances = schedules.SelectMany(s => s.SqlDatabases!).Select(d => d.InstanceName ?? "").Distinct().ToList() })));
app.MapGet("/api/SQLServer/databases", (string server, string? userid, string? password) => Locked(() => Results.Ok(schedules
    .SelectMany(s => s.SqlDatabases!).Where(d => d.InstanceName == server).Select(d => d.DatabaseName).Distinct()
    .Select(n => new { name = n }).ToList())));

// Backup resources
BackupResource? FindResource(int id) => schedules.SelectMany(s => s.BackupResources!).FirstOrDefault(r => r.Id == id);
BackupResource Typed(BackupResource r) { r.ResourceTypeName = resourceTypes.GetValueOrDefault(r.ResourceTypeId); return r; }
app.MapGet("/api/BackupResources/schedule/{id:long}", (long id) => WithSchedule(id, s => Results.Ok(s.BackupResources)));
app.MapGet("/api/BackupResources/{id:int}", (int id) => Locked(() => Found(FindResource(id))));
app.MapPost("/api/BackupResources", (BackupResourceCreateDto body) => WithSchedule(body.TaskId, s =>
{
    var r = Typed(As<BackupResource>(body));
    r.Id = (int)++nextId;
    s.BackupResources!.Add(r);
    return Results.Ok(r);
}));
app.MapPut("/api/BackupResources/{id:int}", (int id, BackupResourceUpdateDto body) => Locked(() =>
{
    var old = FindResource(id);
    if (old == null) return Results.NotFound();
    var list = FindSchedule(old.TaskId)!.BackupResources!;
    var r = Typed(As<BackupResource>(body));
    (r.Id, r.TaskId) = (id, old.TaskId);
    list.Remove(old); list.Add(r);
    return Results.Ok(r);
}));
app.MapDelete("/api/BackupResources/{id:int}", (int id) => Locked(() =>
    FindResource(id) is { } r && FindSchedule(r.TaskId)!.BackupResources!.Remove(r) ? Results.NoContent() : Results.NotFound()));
app.MapPost("/api/BackupResources/generate-backup", async (GenerateBackup body) =>
{
    var r = body.BackupResource;
    var tool = r.ResourceTypeId switch { 1 or 2 => File.Exists("/usr/bin/mariadb-dump") ? "mariadb-dump" : "mysqldump", 3 => "pg_dump", _ => null };
    if (tool == null) return Results.Problem("Resource type " + r.ResourceTypeId + " has no database dump.", statusCode: 400);
    System.IO.Directory.CreateDirectory(body.BackupPath);
    var file = Path.Combine(body.BackupPath, $"{r.DatabaseName}_{DateTime.Now:yyyyMMdd_HHmmss}.sql");
    var psi = new ProcessStartInfo(tool) { RedirectStandardError = true };
    foreach (var a in tool == "pg_dump"
        ? new[] { "-h", r.HostAddress ?? "localhost", "-p", (r.HostPort ?? 5432).ToString(), "-U", r.AccessUsername ?? "", "-f", file, r.DatabaseName ?? "" }
        : new[] { "--host=" + (r.HostAddress ?? "localhost"), "--port=" + (r.HostPort ?? 3306), "--user=" + r.AccessUsername, "--result-file=" + file, "--single-transaction", "--routines", r.DatabaseName ?? "" })
        psi.ArgumentList.Add(a);
    if (!string.IsNullOrEmpty(r.AccessPassword)) psi.Environment[tool == "pg_dump" ? "PGPASSWORD" : "MYSQL_PWD"] = r.AccessPassword;
    using var process = Process.Start(psi)!;
    var error = await process.StandardError.ReadToEndAsync();
    await process.WaitForExitAsync();
    return process.ExitCode == 0 ? Results.Ok(file) : Results.Problem(tool + " failed: " + error, statusCode: 500);
});

// Backups history
app.MapGet("/api/BackupsHistory", () => Locked(() => Results.Ok(history)));
app.MapGet("/api/BackupsHistory/{id:long}", (long id) => Locked(() => Found(history.FirstOrDefault(h => h.BackupId == id))));
app.MapPost("/api/BackupsHistory", (BackupsHistoryCreate body) => Locked(() =>
{
    var h = As<BackupsHistory>(body);
    (h.BackupId, h.BackupDone) = (++nextId, 0);
    history.Add(h);
    return Results.Ok(h);
}));
app.MapPut("/api/BackupsHistory/{id:long}", (long id, BackupsHistory body) => Locked(() =>
{
    var i = history.FindIndex(h => h.BackupId == id);
    if (i < 0) return Results.NotFound();
    body.BackupId = id;
    history[i] = body;
    return Results.Ok(body);
}));

// General configuration
app.MapGet("/api/GeneralConfiguration", () => Locked(() => Results.Ok(configuration)));
app.MapPut("/api/GeneralConfiguration", (GeneralConfiguration body) => Locked(() => Results.Ok(configuration = body)));

// Scheduler values
app.MapGet("/api/Scheduler", () => Locked(() => Results.Ok(schedulerValues.Values)));
app.MapPost("/api/Scheduler", ([Microsoft.AspNetCore.Mvc.FromBody] string body) => Locked(() =>
{
    schedulerValues[(int)++nextId] = body;
    return Results.NoContent();
}));
app.MapGet("/api/Scheduler/{id:int}", (int id) => Locked(() => Found(schedulerValues.GetValueOrDefault(id))));
app.MapPut("/api/Scheduler/{id:int}", (int id, [Microsoft.AspNetCore.Mvc.FromBody] string body) => Locked(() =>
{
    if (!schedulerValues.ContainsKey(id)) return Results.NotFound();
    schedulerValues[id] = body;
    return Results.NoContent();
}));
app.MapDelete("/api/Scheduler/{id:int}", (int id) => Locked(() => schedulerValues.Remove(id) ? Results.NoContent() : Results.NotFound()));

// Shutdown on complete: registrations and chains
ScheduleShutdownScheduleDto Summary(long id) =>
    FindSchedule(id) is { } s ? new() { ScheduleId = id, Name = s.Name, Enabled = s.Enabled, BackupInProgress = s.BackupInProgress } : new() { ScheduleId = id };
ScheduleShutdownRegistrationDto Registration(ScheduleShutdownRegistrationDto r)
{
    var chain = coordinator.Chains.FirstOrDefault(c => c.Id == r.ChainId);
    return new() { Id = r.Id, ScheduleId = r.ScheduleId, ChainId = r.ChainId, Schedule = Summary(r.ScheduleId),
        Chain = chain == null ? null : new() { Id = chain.Id, Name = chain.Name } };
}
ShutdownChainDto Chain(ShutdownChainDto c) => new() { Id = c.Id, Name = c.Name, Members = c.Members
    .Select(m => new ShutdownChainMemberDto { Id = m.Id, ChainId = c.Id, ScheduleId = m.ScheduleId, Schedule = Summary(m.ScheduleId) }).ToList() };

app.MapGet("/api/ScheduleShutdownOnComplete", () => Locked(() => Results.Ok(coordinator.Registrations.Select(Registration).ToList())));
app.MapGet("/api/ScheduleShutdownOnComplete/{scheduleId:long}", (long scheduleId) => Locked(() =>
    coordinator.Registrations.FirstOrDefault(r => r.ScheduleId == scheduleId) is { } r ? Results.Ok(Registration(r)) : Results.NotFound()));
app.MapPost("/api/ScheduleShutdownOnComplete", (RegisterShutdownTaskRequest body) => WithSchedule(body.ScheduleId, s =>
{
    if (body.ChainId != null && coordinator.Chains.All(c => c.Id != body.ChainId)) return Results.NotFound();
    var r = coordinator.Registrations.FirstOrDefault(x => x.ScheduleId == body.ScheduleId);
    if (r == null) coordinator.Registrations.Add(r = new() { Id = ++nextId, ScheduleId = body.ScheduleId });
    r.ChainId = body.ChainId;
    return Results.Ok(Registration(r));
}));
app.MapDelete("/api/ScheduleShutdownOnComplete/{scheduleId:long}", (long scheduleId) => Locked(() =>
{
    coordinator.Registrations.RemoveAll(r => r.ScheduleId == scheduleId);
    return Results.NoContent();
}));
app.MapGet("/api/ShutdownChains", () => Locked(() => Results.Ok(coordinator.Chains.Select(Chain).ToList())));
app.MapGet("/api/ShutdownChains/{chainId:long}", (long chainId) => Locked(() =>
    coordinator.Chains.FirstOrDefault(c => c.Id == chainId) is { } c ? Results.Ok(Chain(c)) : Results.NotFound()));
app.MapPost("/api/ShutdownChains", (CreateShutdownChainRequest body) => Locked(() =>
{
    var c = new ShutdownChainDto { Id = ++nextId, Name = body.Name };
    coordinator.Chains.Add(c);
    return Results.Ok(Chain(c));
}));
app.MapPut("/api/ShutdownChains/{chainId:long}", (long chainId, UpdateShutdownChainRequest body) => Locked(() =>
{
    var c = coordinator.Chains.FirstOrDefault(x => x.Id == chainId);
    if (c == null) return Results.NotFound();
    c.Name = body.Name;
    return Results.Ok(Chain(c));
}));
app.MapDelete("/api/ShutdownChains/{chainId:long}", (long chainId) => Locked(() =>
{
    if (coordinator.Chains.RemoveAll(c => c.Id == chainId) == 0) return Results.NotFound();
    coordinator.Registrations.Where(r => r.ChainId == chainId).ToList().ForEach(r => r.ChainId = null);
    return Results.NoContent();
}));
app.MapPost("/api/ShutdownChains/{chainId:long}/members/{scheduleId:long}", (long chainId, long scheduleId) => WithSchedule(scheduleId, s =>
{
    var c = coordinator.Chains.FirstOrDefault(x => x.Id == chainId);
    if (c == null) return Results.NotFound();
    var m = c.Members.FirstOrDefault(x => x.ScheduleId == scheduleId);
    if (m == null) c.Members.Add(m = new() { Id = ++nextId, ChainId = chainId, ScheduleId = scheduleId });
    return Results.Ok(Chain(c).Members.First(x => x.Id == m.Id));
}));
app.MapDelete("/api/ShutdownChains/{chainId:long}/members/{scheduleId:long}", (long chainId, long scheduleId) => Locked(() =>
    coordinator.Chains.FirstOrDefault(x => x.Id == chainId)?.Members.RemoveAll(m => m.ScheduleId == scheduleId) > 0 ? Results.NoContent() : Results.NotFound()));

// Shutdown coordinator
app.MapGet("/api/ShutdownCoordinator/tasks-with-shutdown", () => Locked(() => Results.Ok(coordinator.Registrations
    .Where(r => r.ChainId != null).Select(r => FindSchedule(r.ScheduleId)).Where(s => s != null).ToList())));
app.MapGet("/api/ShutdownCoordinator/status", () => Locked(() => Results.Ok(coordinator.State())));
app.MapGet("/api/ShutdownCoordinator/logs", (int? take) => Locked(() =>
    Results.Ok(Enumerable.Reverse(coordinator.Log).Take(take ?? int.MaxValue).ToList())));
app.MapPost("/api/ShutdownCoordinator/tasks/{scheduleId:long}/started", (long scheduleId) => Locked(() => coordinator.Started(scheduleId)));
app.MapPost("/api/ShutdownCoordinator/tasks/{scheduleId:long}/completed", (long scheduleId) => Locked(() => coordinator.Completed(scheduleId)));
app.MapPost("/api/ShutdownCoordinator/tasks/{scheduleId:long}/cancelled", (long scheduleId) => Locked(() => coordinator.Cancelled(scheduleId)));
app.MapPost("/api/ShutdownCoordinator/cancel", (CancelShutdownRequest body) => Locked(() => Results.Ok(coordinator.Cancel(body.Reason))));
app.MapDelete("/api/ShutdownCoordinator/pending-shutdown", () => Locked(() => Results.Ok(coordinator.Cancel(null))));

app.Run(app.Configuration["urls"] ?? "http://127.0.0.1:51605");

/// <summary>
/// The shutdown coordinator: a chain's registered schedules and members that all complete start a
/// grace period that can be cancelled; when it ends, the shutdown is only recorded.
/// Phases: 0 idle, 1 tasks running, 2 waiting for the rest of a chain, 3 grace period,
/// 4 shutdown requested, 5 shutdown cancelled.
/// </summary>
class Coordinator
{
    public List<ShutdownChainDto> Chains { get; } = new();
    public List<ScheduleShutdownRegistrationDto> Registrations { get; } = new();
    public List<object> Log { get; } = new();
    private readonly HashSet<long> active = new();
    private readonly Dictionary<long, HashSet<long>> done = new();
    private int phase;
    private long? waitingChainId;
    private DateTimeOffset? graceStarted, graceEnds;
    private const int ShutdownDelaySeconds = 60;

    private void Write(string action, long? scheduleId, string message, string? reason = null) =>
        Log.Add(new { timestampUtc = DateTimeOffset.UtcNow, action, phase, scheduleId, message, reason });

    private void Settle() { if (phase != 2 && phase != 3) phase = active.Count > 0 ? 1 : 0; }

    private long? ChainOf(long scheduleId) => Registrations.FirstOrDefault(r => r.ScheduleId == scheduleId)?.ChainId;

    public IResult Started(long scheduleId)
    {
        active.Add(scheduleId);
        if (phase == 3) { phase = 5; graceStarted = graceEnds = null; Write("cancel", scheduleId, "Pending shutdown cancelled: a task started.", "task-started"); }
        if (phase != 2) phase = 1;
        Write("start", scheduleId, "Task started.");
        return Results.Ok();
    }

    public IResult Completed(long scheduleId)
    {
        active.Remove(scheduleId);
        Write("complete", scheduleId, "Task completed.");
        if (ChainOf(scheduleId) is long chainId && Chains.FirstOrDefault(c => c.Id == chainId) is { } chain)
        {
            var set = done.TryGetValue(chainId, out var s) ? s : done[chainId] = new HashSet<long>();
            set.Add(scheduleId);
            var all = chain.Members.Select(m => m.ScheduleId).Concat(Registrations.Where(r => r.ChainId == chainId).Select(r => r.ScheduleId));
            waitingChainId = chainId;
            if (all.All(set.Contains) && active.Count == 0)
            {
                set.Clear();
                phase = 3;
                graceStarted = DateTimeOffset.UtcNow;
                graceEnds = graceStarted.Value.AddSeconds(ShutdownDelaySeconds);
                Write("request", scheduleId, "Chain completed: shutdown pending after the grace period.", "chain-completed");
            }
            else phase = 2;
        }
        Settle();
        return Results.Ok();
    }

    public IResult Cancelled(long scheduleId)
    {
        active.Remove(scheduleId);
        if (ChainOf(scheduleId) is long chainId)
        {
            done.Remove(chainId);
            if (phase == 2 && waitingChainId == chainId) { phase = 0; waitingChainId = null; }
        }
        Write("cancel", scheduleId, "Task cancelled.", "task-cancelled");
        Settle();
        return Results.Ok();
    }

    public CancelShutdownResult Cancel(string? reason)
    {
        Refresh();
        if (phase != 3) return new() { Cancelled = false, Message = "No shutdown is pending." };
        phase = 5;
        graceStarted = graceEnds = null;
        waitingChainId = null;
        Write("cancel", null, "Pending shutdown cancelled.", reason);
        return new() { Cancelled = true, Message = "Pending shutdown cancelled." };
    }

    private void Refresh()
    {
        if (phase != 3 || DateTimeOffset.UtcNow < graceEnds) return;
        phase = 4;
        Write("request", null, "Grace period ended: shutdown requested (this stand-in does not turn the machine off).", "grace-ended");
    }

    public object State()
    {
        Refresh();
        return new
        {
            phase, activeTaskIds = active.ToList(), waitingChainId, canCancelPendingShutdown = phase == 3,
            graceStartedAtUtc = phase == 3 ? graceStarted : null, graceEndsAtUtc = phase == 3 ? graceEnds : null,
            remainingGraceSeconds = phase == 3 ? (int?)Math.Ceiling((graceEnds!.Value - DateTimeOffset.UtcNow).TotalSeconds) : null,
            shutdownDelaySeconds = ShutdownDelaySeconds, lastError = (string?)null
        };
    }
}
