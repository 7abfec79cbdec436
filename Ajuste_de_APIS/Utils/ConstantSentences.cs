namespace Ajuste_de_APIS.Utils
{
    /// <summary>
    /// Messages of the backup resource service; {0} is the id, {1} the error or the resource type.
    /// </summary>
    public static class ConstantSentences
    {
        public const string ErrorGettingResourceList = "Couldn't get backup resources for ID {0}. {1}";
        public const string ResourceCreated = "Backup resource request: ";
        public const string EntityStartToBackup = "Starting the backup of resource {0} (type {1}).";
        public const string ErrorInGenerateBackup = "Couldn't generate the backup. ";
        public const string ExceptiionLog = "Error generating the backup of a resource through the local API";
        public const string ErrorUpdating = "Couldn't update backup resource {0}. {1}";
        public const string ErrorDeleting = "Couldn't delete backup resource {0}. {1}";
    }

    /// <summary>
    /// Resource types whose backup the local API generates (BackupResource.ResourceTypeId).
    /// </summary>
    public enum ResurceKindEnum
    {
        MariaDb = 1,
        MySql = 2,
        Postgres = 3
    }
}
