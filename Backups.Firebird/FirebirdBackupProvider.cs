/*
 * Runs a Firebird backup through the client library's services API and reports the outcome as a
 * BackupResult instead of throwing for backup errors. BackupAsync checks the request, clears or
 * refuses an existing destination, reads the engine version over an ordinary connection, builds
 * the gbak flags and writes a start line to an optional log. It then runs the blocking backup on a
 * thread-pool task. A backup error becomes a failed result that keeps any version already read.
 */
using System.Data.Common;
using Backups.Abstractions;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Services;

namespace Backups.Firebird;

public sealed class FirebirdBackupProvider : IDatabaseBackupProvider
{
    public async Task<BackupResult> BackupAsync(BackupRequest request, CancellationToken cancellationToken)
    {
        // DataOnly is refused before any file is touched, so an existing destination stays in
        // place.
        if (request.DataOnly)
        {
            return new BackupResult { Success = false, Message = "Firebird no soporta 'data-only' con gbak; use MetadataOnly=false." };
        }

        if (File.Exists(request.DestinationPath))
        {
            if (!request.OverwriteDestination)
            {
                return new BackupResult { Success = false, Message = $"El archivo destino ya existe: {request.DestinationPath}" };
            }

            // This runs outside the try, so an IO error while deleting reaches the caller as an
            // exception rather than as a failed result.
            File.Delete(request.DestinationPath);
        }

        // A failed query gives null and does not stop the backup; the version only fills the
        // result.
        var engineVersion = await TryGetEngineVersionAsync(request.ConnectionString, cancellationToken).ConfigureAwait(false);

        // The default value has no flags set, giving a full backup; each switch ORs in one flag,
        // so MetadataOnly plus IgnoreLimbo sets both.
        var options = default(FbBackupFlags);
        if (request.MetadataOnly)
        {
            options |= FbBackupFlags.MetaDataOnly;
        }

        if (request.NoGarbageCollect)
        {
            options |= FbBackupFlags.NoGarbageCollect;
        }

        if (request.IgnoreLimbo)
        {
            options |= FbBackupFlags.IgnoreLimbo;
        }

        if (!string.IsNullOrWhiteSpace(request.LogPath))
        {
            var logDirectory = Path.GetDirectoryName(request.LogPath);
            if (!string.IsNullOrWhiteSpace(logDirectory))
            {
                Directory.CreateDirectory(logDirectory);
            }

            // Also outside the try, so a failed log write or cancellation here surfaces as an
            // exception.
            await File.AppendAllTextAsync(request.LogPath, $"[{DateTimeOffset.Now}] Iniciando backup Firebird a {request.DestinationPath}{Environment.NewLine}", cancellationToken).ConfigureAwait(false);
        }

        try
        {
            var backup = new FbBackup
            {
                ConnectionString = request.ConnectionString,
                Verbose = request.Verbose,
                // The client library waits for the backup's end only while it reads the output; a
                // wide interval has it wait without verbose lines.
                VerboseInterval = request.Verbose ? null : 1000000,
                Options = options
            };
            // A single backup file is registered, so all output goes to DestinationPath.
            backup.BackupFiles.Add(new FbBackupFile(request.DestinationPath, 2000000));

            // Execute blocks, so it runs on the thread pool; the token can only stop the task from
            // starting, and the resulting cancellation is caught below as a failure.
            await Task.Run(backup.Execute, cancellationToken).ConfigureAwait(false);

            // The end line is written only on success; a failure leaves just the start line in the
            // log. The backup file is complete by now, so neither the token nor a failed write of
            // this line turns the result into a failure.
            if (!string.IsNullOrWhiteSpace(request.LogPath))
            {
                try { await File.AppendAllTextAsync(request.LogPath, $"[{DateTimeOffset.Now}] Backup Firebird finalizado{Environment.NewLine}", CancellationToken.None).ConfigureAwait(false); }
                catch (IOException) { }
            }

            return new BackupResult
            {
                Success = true,
                Message = "Backup Firebird completado.",
                EngineVersion = engineVersion,
                ProviderDetail = "FirebirdSql.Data.FirebirdClient",
                BackupPath = request.DestinationPath
            };
        }
        catch (Exception ex)
        {
            return new BackupResult { Success = false, Message = $"Error Firebird: {ex.Message}", EngineVersion = engineVersion };
        }
    }

    /// <summary>
    /// Uses its own connection, separate from the backup service, and asks the engine for its
    /// version; any error, cancellation included, returns null.
    /// </summary>
    private static async Task<string?> TryGetEngineVersionAsync(string connectionString, CancellationToken cancellationToken)
    {
        try
        {
            await using var connection = new FbConnection(connectionString);
            await connection.OpenAsync(cancellationToken).ConfigureAwait(false);
            await using var command = connection.CreateCommand();
            command.CommandText = "select rdb$get_context('SYSTEM','ENGINE_VERSION') from rdb$database";
            var result = await command.ExecuteScalarAsync(cancellationToken).ConfigureAwait(false);
            return result?.ToString()?.Trim();
        }
        catch
        {
            return null;
        }
    }
}
