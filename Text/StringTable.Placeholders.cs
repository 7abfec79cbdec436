// Blank placeholders for the members of the hidden-string table that Zip.cs calls. Their
// encoded data is not in these files; no text is put in its place, so each returns an empty string.
namespace Text
{
    internal partial class StringTable
    {
        /// <summary>
        /// Each member is public inside an internal class, so it is reachable only from this
        /// assembly. Being partial, the class can gain members in other files, where a second
        /// member with one of these names would not compile.
        /// </summary>
        public static string GetDecodedText0() => string.Empty;
        public static string GetDecodedText1() => string.Empty;
        public static string GetDecodedText2() => string.Empty;
        public static string GetDecodedText3() => string.Empty;
        public static string GetDecodedText4() => string.Empty;
        public static string GetDecodedText5() => string.Empty;
        public static string GetDecodedText6() => string.Empty;
        public static string GetDecodedText7() => string.Empty;
        public static string GetDecodedText8() => string.Empty;
        public static string GetDecodedText9() => string.Empty;
        public static string GetDecodedText10() => string.Empty;
        public static string GetDecodedText11() => string.Empty;
        public static string GetDecodedText12() => string.Empty;
        public static string GetDecodedText13() => string.Empty;
        public static string GetDecodedText14() => string.Empty;
        public static string GetDecodedText15() => string.Empty;
        public static string GetDecodedText16() => string.Empty;
        public static string GetDecodedText17() => string.Empty;
        public static string GetDecodedText18() => string.Empty;
        public static string GetDecodedText19() => string.Empty;
        public static string GetDecodedText20() => string.Empty;
        public static string GetDecodedText21() => string.Empty;
        public static string GetDecodedText22() => string.Empty;
        public static string GetDecodedText23() => string.Empty;
        public static string GetDecodedText24() => string.Empty;
        public static string GetDecodedText25() => string.Empty;
        public static string GetDecodedText26() => string.Empty;
        public static string GetDecodedText28() => string.Empty;
    }
}
