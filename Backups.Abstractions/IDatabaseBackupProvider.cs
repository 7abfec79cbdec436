/*
 * Declares one asynchronous operation that turns a BackupRequest into a BackupResult and takes a
 * cancellation token.
 */
namespace Backups.Abstractions;

public interface IDatabaseBackupProvider
{
    Task<BackupResult> BackupAsync(
        BackupRequest request,
        CancellationToken cancellationToken);
}
