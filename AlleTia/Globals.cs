namespace AlleTia
{
    /// <summary>
    /// Values of the product this desktop program is built for.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Licence server id of this product (sent with each activation).
        /// </summary>
        public static readonly string ProductId = AlleTiaBackUpSettings.Product201Id;
    }

    public static class AlleTiaSettings
    {
        public const string Product110Id = "110";
    }

    public static class AlleTiaBackUpSettings
    {
        public const string Product201Id = "201";
    }
}
