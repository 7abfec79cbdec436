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
        Terminal = 5
    }
}
