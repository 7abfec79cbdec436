/*
 * Result codes for backup creation and restore, numbered from 1 so the default value 0 matches no
 * named member.
 */
namespace AlleTia.Commons
{
    public enum BackupCreationResult
    {
        BackupCompleted = 1,
        BackupverificationOk = 2,
        BackupCreationFailed = 3,
        BackupVerificationError = 4
    }


    public enum BackupRestoreResult
    {
        RestoreCompleted = 1,
        RestoreVerificationFailed = 2,
        RestoreProcessFailed = 3,
        DatabaseAlreadyExists = 4,

    }
}
