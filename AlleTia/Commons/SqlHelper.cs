namespace AlleTia.Commons
{
    public static class SqlHelper
    {
        /// <summary>
        /// The instance name as a folder name: "SRV\SQLEXPRESS" gives "SRV_SQLEXPRESS".
        /// </summary>
        public static string GetInstanceFriendlyName(string instanceName) => (instanceName ?? string.Empty).Replace(@"\", "_");
    }
}
