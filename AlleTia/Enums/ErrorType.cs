namespace AlleTia.Enums
{
    /// <summary>
    /// ErrorItem levels of the company backups (see ErrorItem.ErrorLevel).
    /// </summary>
    public static class ErrorType
    {
        public const int ApplicationError = 1;
        public const int Uncontrolled = 4;
    }
}

namespace AlleTia
{
    public static class TypeMessage
    {
        public const int ERROR = 1;
    }
}
