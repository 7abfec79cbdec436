/*
 * Defines the two database engines a backup can target, with fixed values Firebird 0 and Postgres
 * 1.
 */
namespace Backups.Abstractions;

public enum BackupProviderType
{
    Firebird = 0,
    Postgres = 1
}
