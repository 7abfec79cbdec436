namespace ZalviRix.Core.Enumerations
{
    /// <summary>
    /// Numbered from 1. Saved values depend on these numbers.
    /// </summary>
    public enum BackupTypeEnum
    {
        FullCopy = 1,
        DirectoryDiferential = 2,
        WindowsBackup = 3,
        SoftRestaurant = 4,
        Terminal = 5,

        // Other names for the same stored values. The process classes test
        // Automated, Programming and Call against the type the factory hands them, so those are
        // the scheduled runs of each task type.
        FullDataBackup = FullCopy,
        DuplicateFileSystem = FullCopy,
        Automated = FullCopy,
        DirectorySincronization = DirectoryDiferential,
        DifferentialFilesBackup = DirectoryDiferential,
        Call = DirectoryDiferential,
        WindowsImageBackup = WindowsBackup,
        RestauranWizardSQLBackup = SoftRestaurant,
        Programming = SoftRestaurant
    }
}
