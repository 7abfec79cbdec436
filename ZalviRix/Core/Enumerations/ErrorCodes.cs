namespace ZalviRix.Core.Enumerations
{
    // Levels given to ErrorItem by the backup processes (ErrorItem: 0 critical, 1 shown to the
    // user, 2 shown while the process goes on, 3 informative, 4 log only).

    public enum ErrorTypesEnum
    {
        Backup = 1
    }

    public static class ErrorTypes
    {
        public const int CriticalError = 0;
    }

    public static class ErrorCodes
    {
        public const int CloudSpaceExcedeed = 1;
    }

    public enum BackupSource
    {
        Nominas = 1
    }
}
