namespace ZalviRix.Shared
{
    public static class Constants
    {
        /// <summary>
        /// The app-settings key holding the local API's base URL (the key CompaniesService reads too).
        /// </summary>
        public const string ZalviRixLocalApiBaseurl = "ZalviRix:LocalApiBaseUrl";
    }
}
