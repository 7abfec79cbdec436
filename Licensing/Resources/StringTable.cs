// Hidden-string table of the licensing code. The product keeps these strings encoded and
// the table is not in the source: each member is a blank placeholder, nothing is decoded and no
// plain text stands in. F_ProductInfoActivation shows empty labels, headers, names and a default
// font because of this.
namespace Licensing.Resources
{
    internal static class StringTable
    {
        internal static string GetString234() => string.Empty;
        internal static string GetString235() => string.Empty;
        internal static string GetString236() => string.Empty;
        internal static string GetString237() => string.Empty;
        internal static string GetString238() => string.Empty;
        internal static string GetString239() => string.Empty;
        internal static string GetString240() => string.Empty;
        internal static string GetString241() => string.Empty;
        internal static string GetString242() => string.Empty;
        internal static string GetString243() => string.Empty;
        internal static string GetString244() => string.Empty;
        internal static string GetString245() => string.Empty;
        internal static string GetString246() => string.Empty;
        internal static string GetString247() => string.Empty;
        internal static string GetString248() => string.Empty;
        internal static string GetString249() => string.Empty;
        internal static string GetString250() => string.Empty;
        internal static string GetString251() => string.Empty;
        internal static string GetString252() => string.Empty;
        internal static string GetString253() => string.Empty;
        internal static string GetString254() => string.Empty;
        internal static string GetString255() => string.Empty;
        internal static string GetString256() => string.Empty;
    }
}
