namespace AlleTia.Enums
{
    /// <summary>
    /// Source kind. DataBase is defined but not used yet.
    /// </summary>
    public enum BackupType
    {

        Directory,
        /// <summary>
        /// Aun no se usa
        /// </summary>
        DataBase,
        Company
    }
}
