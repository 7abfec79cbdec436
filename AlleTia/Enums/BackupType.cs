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
        Company,

        /// <summary>
        /// The scheduler compares a task's stored type with this: the full copy (1).
        /// </summary>
        PROFESIONAL = 1
    }
}
