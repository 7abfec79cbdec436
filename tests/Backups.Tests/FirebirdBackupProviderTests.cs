/*
 * These tests run FirebirdBackupProvider against a live Firebird 3 server on localhost that holds
 * a prepared database. Each backup is checked by restoring it with gbak into a new database and
 * reading the items table back. The tests cover a full backup with its start and end log lines, a
 * metadata-only backup that overwrites an existing file, and three refusals: an existing
 * destination without overwrite, data-only mode, and a port where no server answers. Every file
 * path is a fresh temporary name, so runs don't collide.
 */
using System.Diagnostics;
using Backups.Abstractions;
using Backups.Firebird;
using FirebirdSql.Data.FirebirdClient;
using Xunit;

namespace Backups.Tests;

public class FirebirdBackupProviderTests
{
    // .ci/run starts Debian's Firebird server with this SYSDBA password and creates this database.
    private const string Database = "/var/lib/firebird/3.0/data/backend_test.fdb", Password = "fbbackup";

    /// <summary>
    /// 3050 is Firebird's usual port. A test passes another port to reach no server.
    /// </summary>
    private static string Connection(string database, int port = 3050) =>
        $"DataSource=localhost;Port={port};Database={database};User=SYSDBA;Password={Password}";

    private static string TempFile(string extension) => Path.Combine(Path.GetTempPath(), $"fb-{Guid.NewGuid():N}{extension}");

    private static Task<BackupResult> Backup(BackupRequest request) => new FirebirdBackupProvider().BackupAsync(request, CancellationToken.None);

    /// <summary>Restores the backup with Firebird's own gbak into a new database and reads its rows.</summary>
    private static List<string> RestoredRows(string backupFile)
    {
        var database = TempFile(".fdb");
        // gbak -c creates a new database from the backup, and the "localhost:" prefix has the
        // server write it. An exit code of 0 is required before the rows are read.
        using (var gbak = Process.Start("gbak", new[] { "-c", "-user", "SYSDBA", "-password", Password, backupFile, "localhost:" + database }))
        {
            gbak.WaitForExit();
            Assert.Equal(0, gbak.ExitCode);
        }
        using var connection = new FbConnection(Connection(database));
        connection.Open();
        // Ordering by id makes the rows compare as stable "id name" strings, such as "1 uno".
        using var reader = new FbCommand("SELECT id, name FROM items ORDER BY id", connection).ExecuteReader();
        var rows = new List<string>();
        while (reader.Read()) rows.Add($"{reader[0]} {reader[1]}");
        return rows;
    }

    [Fact]
    public async Task BackupRestoresToTheSameRowsAndLogsStartAndEnd()
    {
        var file = TempFile(".fbk");
        // The log sits inside a directory that doesn't exist yet, so a readable log shows the
        // provider created that directory.
        var log = Path.Combine(TempFile(""), "backup.log");
        var result = await Backup(new BackupRequest { ConnectionString = Connection(Database), DestinationPath = file, LogPath = log });

        Assert.True(result.Success, result.Message);
        Assert.Equal(file, result.BackupPath);
        Assert.StartsWith("3.", result.EngineVersion);
        Assert.Equal(new[] { "1 uno", "2 dos", "3 tres" }, RestoredRows(file));
        var lines = File.ReadAllLines(log);
        // Exactly two lines are expected, each ending after a "]" prefix: the start line naming
        // the destination and the end line.
        Assert.Equal(2, lines.Length);
        Assert.EndsWith("] Iniciando backup Firebird a " + file, lines[0]);
        Assert.EndsWith("] Backup Firebird finalizado", lines[1]);
    }

    [Fact]
    public async Task MetadataOnlyOverwritesTheDestinationWithABackupWithoutRows()
    {
        var file = TempFile(".fbk");
        File.WriteAllText(file, "old");
        // With OverwriteDestination the "old" file is replaced, and with MetadataOnly the restored
        // items table has no rows.
        var result = await Backup(new BackupRequest { ConnectionString = Connection(Database), DestinationPath = file, MetadataOnly = true, OverwriteDestination = true });

        Assert.True(result.Success, result.Message);
        Assert.Empty(RestoredRows(file));
    }

    [Fact]
    public async Task RefusesExistingDestinationAndDataOnlyAndReportsAnUnreachableServer()
    {
        var file = TempFile(".fbk");
        var log = TempFile(".log");
        File.WriteAllText(file, "old");
        // Without OverwriteDestination the call fails with this message and leaves the file's
        // contents untouched.
        var existing = await Backup(new BackupRequest { ConnectionString = Connection(Database), DestinationPath = file, LogPath = log });
        Assert.False(existing.Success);
        Assert.Equal("El archivo destino ya existe: " + file, existing.Message);
        Assert.Equal("old", File.ReadAllText(file));

        var dataOnly = await Backup(new BackupRequest { ConnectionString = Connection(Database), DestinationPath = TempFile(".fbk"), DataOnly = true, LogPath = log });
        Assert.False(dataOnly.Success);
        Assert.Contains("'data-only'", dataOnly.Message);
        // Neither refusal so far has written to the log, since the file still doesn't exist.
        Assert.False(File.Exists(log));

        var unreachable = await Backup(new BackupRequest { ConnectionString = Connection(Database, port: 3059), DestinationPath = TempFile(".fbk"), LogPath = log });
        Assert.False(unreachable.Success);
        Assert.StartsWith("Error Firebird: ", unreachable.Message);
        Assert.Null(unreachable.EngineVersion);
        // Only the start line is logged before the connection fails, and no engine version is
        // reported.
        Assert.Single(File.ReadAllLines(log));
    }
}
