/*
 * Maps a backup job type to the routine that runs it. The abstract factory declares one method,
 * and its subclass builds a new process object on each call, passing along the same configuration,
 * type and cloud provider.
 */
using ZalviRix.BackupProcess.Interfaces;
using ZalviRix.Core.Entities;
using ZalviRix.Core.Enumerations;
using AlleTia.BackupProcess.DirectorySincronization;


namespace AlleTia.BackupProcess
{
    /// <summary>
    /// Picks the backup routine for a job type.
    /// </summary>
    public abstract class ProcessFactory
    {
        public abstract IBackupProcess GetProcessProvider(BackupTypeEnum backupType, BackupConfiguration backupConfiguration, ICloudProvider cloudProvider);
    }

    public class ProccessProvider : ProcessFactory
    {
        /// <summary>
        /// Every call creates a fresh instance, and nothing is cached or shared between calls.
        /// </summary>
        public override IBackupProcess GetProcessProvider(BackupTypeEnum backupType, BackupConfiguration backupConfiguration, ICloudProvider cloudProvider)
        {
            switch (backupType)
            {
                case (BackupTypeEnum.FullDataBackup):
                    // Each case passes its own backupType to the constructor, so the built routine
                    // knows which job type selected it.
                    return new AutomatedBackups(backupConfiguration, backupType, cloudProvider);
                case (BackupTypeEnum.DirectorySincronization):
                    return new DirectoryBackupProcess(backupConfiguration, backupType, cloudProvider);
                case (BackupTypeEnum.RestauranWizardSQLBackup):
                    return new SoftRestaurantBackup(backupConfiguration, backupType, cloudProvider);
                // Unknown types yield null, so callers must check the result.
                default:
                    return default;
            }
        }
    }
}
