/*
 * Holds 39 fixed strings packed into one byte table and hands each one out on demand through its
 * own accessor. The static constructor first transforms the whole table in place, so every later
 * read sees the transformed bytes. Each accessor checks its cache slot and, while the slot is
 * still null, calls Decode with a fixed slot index, byte offset and byte length. Decode turns that
 * UTF-8 slice into a string, stores it in the slot and returns it. The slices lie end to end from
 * offset 0 up to 903, the table's full length, so no byte belongs to two strings.
 */
using System;
using System.Text;

namespace Text
{
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
    internal partial class StringTable
    {
        /// <summary>
        /// Starts as the stored bytes and, once the static constructor has run, holds the
        /// transformed bytes that Decode reads. It is 903 bytes long, and every accessor's offset
        /// plus length stays within it: the last slice ends exactly at 894 + 9 = 903.
        /// </summary>
        internal static global::System.Byte[] encodedData;

        /// <summary>
        /// Has one slot per accessor, indexed 0 to 38. A null slot means that string has not been
        /// decoded yet. A filled slot is returned as it is, so later calls skip Decode.
        /// </summary>
        internal static global::System.String[] cache;

        /// <summary>
        /// Runs once, before the first use of any StringTable member, so the table is already
        /// transformed by the time any accessor calls Decode.
        /// </summary>
        static StringTable()
        {
            // The size 39 matches the highest index, 38, used by ProgressKeyword. An accessor with
            // a larger index would fail with an index-out-of-range error.
            cache = new global::System.String[39];
            // Kept in encoded form; these bytes are only read as text after the loop below has run
            // over every position.
            encodedData = new global::System.Byte[]{
        249,
        206,
        136,
        204,
        192,
        217,
        111,
        0,
        195,
        131,
        208,
        196,
        210,
        206,
        199,
        204,
        121,
        8,
        214,
        153,
        206,
        222,
        206,
        220,
        146,
        215,
        213,
        197,
        211,
        217,
        209,
        199,
        170,
        249,
        237,
        250,
        254,
        238,
        224,
        233,
        237,
        163,
        228,
        228,
        245,
        227,
        225,
        165,
        216,
        250,
        251,
        242,
        223,
        239,
        236,
        238,
        197,
        209,
        209,
        213,
        219,
        222,
        218,
        181,
        185,
        191,
        167,
        185,
        206,
        165,
        163,
        175,
        194,
        206,
        145,
        148,
        143,
        130,
        144,
        179,
        159,
        137,
        145,
        159,
        151,
        156,
        157,
        147,
        150,
        156,
        208,
        130,
        159,
        215,
        145,
        134,
        190,
        8,
        105,
        233,
        166,
        174,
        174,
        164,
        174,
        170,
        180,
        160,
        162,
        166,
        228,
        169,
        187,
        251,
        190,
        172,
        176,
        188,
        181,
        178,
        188,
        178,
        188,
        184,
        178,
        182,
        176,
        245,
        13,
        124,
        65,
        71,
        74,
        64,
        91,
        94,
        113,
        70,
        82,
        87,
        67,
        85,
        102,
        68,
        89,
        80,
        77,
        73,
        25,
        31,
        89,
        83,
        18,
        100,
        89,
        95,
        82,
        88,
        67,
        70,
        42,
        88,
        109,
        123,
        120,
        106,
        126,
        73,
        75,
        80,
        77,
        33,
        41,
        104,
        106,
        105,
        115,
        117,
        125,
        57,
        49,
        120,
        121,
        105,
        63,
        117,
        117,
        112,
        98,
        98,
        102,
        112,
        3,
        5,
        14,
        6,
        78,
        64,
        10,
        8,
        3,
        23,
        21,
        19,
        3,
        9,
        5,
        8,
        31,
        65,
        47,
        16,
        16,
        27,
        19,
        10,
        1,
        32,
        21,
        3,
        0,
        18,
        6,
        55,
        43,
        40,
        35,
        60,
        62,
        60,
        56,
        44,
        54,
        38,
        96,
        36,
        53,
        51,
        37,
        33,
        53,
        123,
        120,
        49,
        63,
        61,
        53,
        49,
        59,
        39,
        49,
        53,
        57,
        119,
        49,
        59,
        203,
        201,
        196,
        204,
        202,
        249,
        201,
        223,
        203,
        197,
        201,
        194,
        199,
        201,
        192,
        202,
        154,
        200,
        209,
        153,
        210,
        222,
        156,
        203,
        215,
        193,
        195,
        216,
        117,
        4,
        218,
        149,
        238,
        238,
        168,
        222,
        231,
        225,
        232,
        226,
        245,
        240,
        160,
        210,
        227,
        245,
        242,
        224,
        232,
        205,
        253,
        235,
        237,
        246,
        95,
        46,
        252,
        179,
        245,
        255,
        245,
        248,
        250,
        225,
        152,
        138,
        140,
        136,
        212,
        207,
        159,
        136,
        144,
        149,
        133,
        147,
        169,
        133,
        144,
        128,
        148,
        146,
        157,
        151,
        154,
        144,
        220,
        139,
        151,
        129,
        131,
        152,
        53,
        68,
        154,
        213,
        174,
        174,
        232,
        158,
        167,
        161,
        168,
        162,
        181,
        176,
        147,
        142,
        128,
        147,
        147,
        132,
        136,
        158,
        132,
        148,
        183,
        188,
        174,
        178,
        161,
        188,
        182,
        165,
        138,
        128,
        189,
        187,
        78,
        68,
        95,
        90,
        14,
        97,
        120,
        113,
        97,
        86,
        82,
        83,
        67,
        73,
        80,
        115,
        95,
        73,
        75,
        80,
        81,
        81,
        108,
        79,
        93,
        87,
        69,
        82,
        66,
        121,
        85,
        88,
        111,
        72,
        91,
        77,
        88,
        106,
        126,
        126,
        107,
        108,
        110,
        76,
        111,
        100,
        118,
        106,
        105,
        116,
        126,
        109,
        83,
        118,
        127,
        111,
        125,
        96,
        127,
        119,
        98,
        55,
        52,
        93,
        11,
        9,
        1,
        5,
        7,
        27,
        13,
        3,
        6,
        12,
        64,
        50,
        3,
        21,
        18,
        12,
        25,
        18,
        23,
        89,
        26,
        26,
        92,
        47,
        23,
        0,
        0,
        16,
        26,
        19,
        27,
        85,
        46,
        46,
        104,
        30,
        39,
        33,
        40,
        34,
        53,
        48,
        96,
        18,
        35,
        53,
        50,
        32,
        40,
        123,
        119,
        54,
        48,
        51,
        53,
        51,
        55,
        115,
        127,
        52,
        56,
        54,
        54,
        57,
        207,
        134,
        206,
        204,
        207,
        219,
        217,
        223,
        199,
        131,
        143,
        199,
        195,
        198,
        208,
        208,
        200,
        222,
        214,
        216,
        211,
        218,
        134,
        234,
        219,
        221,
        212,
        222,
        193,
        196,
        231,
        208,
        248,
        253,
        237,
        251,
        204,
        238,
        239,
        230,
        247,
        243,
        160,
        226,
        233,
        245,
        246,
        224,
        249,
        239,
        249,
        244,
        251,
        241,
        232,
        248,
        188,
        179,
        227,
        228,
        245,
        244,
        241,
        230,
        153,
        141,
        157,
        133,
        130,
        150,
        194,
        165,
        131,
        129,
        137,
        141,
        143,
        147,
        133,
        139,
        158,
        148,
        216,
        170,
        155,
        141,
        138,
        148,
        145,
        154,
        159,
        209,
        146,
        146,
        212,
        162,
        163,
        165,
        172,
        166,
        185,
        188,
        236,
        189,
        163,
        177,
        161,
        225,
        180,
        162,
        183,
        181,
        187,
        183,
        188,
        182,
        150,
        190,
        190,
        180,
        190,
        186,
        164,
        176,
        184,
        179,
        187,
        245,
        125,
        105,
        105,
        109,
        99,
        102,
        98,
        100,
        76,
        74,
        67,
        72,
        71,
        7,
        71,
        87,
        95,
        90,
        91,
        80,
        253,
        140,
        82,
        29,
        86,
        86,
        16,
        67,
        83,
        68,
        68,
        84,
        102,
        111,
        103,
        41,
        106,
        106,
        44,
        100,
        111,
        98,
        103,
        100,
        104,
        39,
        96,
        96,
        58,
        76,
        113,
        119,
        122,
        112,
        107,
        110,
        50,
        119,
        117,
        98,
        114,
        114,
        52,
        87,
        11,
        8,
        3,
        40,
        30,
        31,
        31,
        35,
        13,
        67,
        6,
        20,
        3,
        71,
        20,
        10,
        9,
        18,
        26,
        21,
        27,
        95,
        20,
        28,
        16,
        26,
        28,
        24,
        2,
        22,
        6,
        85,
        47,
        39,
        104,
        58,
        43,
        61,
        58,
        36,
        33,
        42,
        47,
        97,
        34,
        34,
        100,
        55,
        63,
        40,
        40,
        56,
        50,
        59,
        51,
        46,
        114,
        55,
        53,
        113,
        33,
        62,
        58,
        49,
        197,
        220,
        219,
        135,
        142,
        252,
        248,
        236,
        240,
        247,
        128,
        227,
        231,
        228,
        239,
        240,
        234,
        155,
        149,
        219,
        223,
        220,
        215,
        200,
        194,
        231,
        209,
        195,
        209,
        210,
        192,
        143,
        170,
        166,
        225,
        231,
        237,
        227,
        249,
        233,
        231,
        185,
        160,
        172,
        231,
        235,
        232,
        198,
        232,
        242,
        236,
        240,
        253,
        254,
        240,
        189,
        191,
        226,
        229,
        248,
        243,
        227,
        180,
        181,
        199,
        158,
        155,
        140,
        156,
        213,
        204,
        192,
        146,
        130,
        147,
        146,
        145,
        136,
        150,
        129,
        192,
        178,
        150,
        144,
        157,
        150,
        157,
        221,
        151,
        153,
        149,
        146,
        131,
        148,
        157,
        54,
        121,
        165,
        232,
        173,
        171,
        239,
        155,
        143,
        131,
        135,
        141,
        136,
        136,
        231,
        167,
        170,
        170,
        178,
        189,
        189,
        254,
        188,
        179,
        173,
        187,
        182,
        180,
        241,
        254,
        242,
        183,
        186,
        90,
        66,
        73,
        77,
        65,
        15,
        4
      };
            // Visits every position once. Running the same loop a second time would undo it,
            // because XOR with the same mask twice gives back the original byte.
            for (global::System.Int32 i = 0; i < encodedData.Length; i++)
            {
                // The mask depends on the position. The result is cast to a byte, so only the low
                // 8 bits of i matter. At i = 3 the mask is 3 ^ 170 = 169. At i = 256 the low byte
                // of i is 0, so the mask is 170 again, the same as at i = 0.
                encodedData[i] = (global::System.Byte)(encodedData[i] ^ i ^ 170);
            }
        }

        /// <summary>
        /// Turns one slice of the transformed table into a string and fills the matching cache
        /// slot. Offset and length count bytes, not characters, so a string with multi-byte UTF-8
        /// characters has a larger length than character count. The slice must lie inside the
        /// 903-byte table, or GetString throws.
        /// </summary>
        private static global::System.String Decode(global::System.Int32 index, global::System.Int32 offset, global::System.Int32 length)
        {
            global::System.String value = global::System.Text.Encoding.UTF8.GetString(encodedData, offset, length);
            // Filling the slot here is what lets the accessor's null check skip Decode on its next
            // call.
            cache[index] = value;
            return value;
        }

        /// <summary>
        /// Covers bytes 0 to 55, the first 56 bytes of the table; StopBackupJob logs it before
        /// starting the stop run.
        /// </summary>
        public static global::System.String StopBackupLogMessage()
        {
            return cache[0] ?? Decode(0, 0, 56);
        }

        /// <summary>
        /// Covers bytes 56 to 62. CreateNewBackup and StopBackupJob both start their process from
        /// this path.
        /// </summary>
        public static global::System.String BackupToolPath()
        {
            return cache[1] ?? Decode(1, 56, 7);
        }

        /// <summary>
        /// Covers bytes 63 to 78 and is passed as the whole argument string of the stop run.
        /// </summary>
        public static global::System.String StopBackupArguments()
        {
            return cache[2] ?? Decode(2, 63, 16);
        }

        /// <summary>
        /// Covers bytes 79 to 166, the longest slice at 88 bytes; logged when the feature check
        /// starts.
        /// </summary>
        public static global::System.String VerifyFeatureLogMessage()
        {
            return cache[3] ?? Decode(3, 79, 88);
        }

        /// <summary>
        /// Covers bytes 167 to 170. The feature check and the server enable run both start this
        /// program.
        /// </summary>
        public static global::System.String FeatureToolPath()
        {
            return cache[4] ?? Decode(4, 167, 4);
        }

        /// <summary>
        /// Covers bytes 171 to 228; these are the arguments for the feature check run.
        /// </summary>
        public static global::System.String VerifyFeatureArguments()
        {
            return cache[5] ?? Decode(5, 171, 58);
        }

        /// <summary>
        /// Covers bytes 229 to 234. The feature check searches lower-cased output lines for it,
        /// with FeatureKeywordTwo as the alternative.
        /// </summary>
        public static global::System.String FeatureKeywordOne()
        {
            return cache[6] ?? Decode(6, 229, 6);
        }

        public static global::System.String FeatureKeywordTwo()
        {
            return cache[7] ?? Decode(7, 235, 7);
        }

        /// <summary>
        /// Covers bytes 242 to 252. For the feature check to return true, an output line must
        /// contain this or EnabledKeywordTwo, together with a feature keyword.
        /// </summary>
        public static global::System.String EnabledKeywordOne()
        {
            return cache[8] ?? Decode(8, 242, 11);
        }

        public static global::System.String EnabledKeywordTwo()
        {
            return cache[9] ?? Decode(9, 253, 8);
        }

        /// <summary>
        /// Covers bytes 261 to 304; logged when IsWindowsServerVersion starts.
        /// </summary>
        public static global::System.String ServerCheckLogMessage()
        {
            return cache[10] ?? Decode(10, 261, 44);
        }

        /// <summary>
        /// Covers bytes 305 to 325; logged directly in front of the lower-cased friendly name.
        /// </summary>
        public static global::System.String FriendlyNameLogPrefix()
        {
            return cache[11] ?? Decode(11, 305, 21);
        }

        /// <summary>
        /// Covers bytes 326 to 331. IsWindowsServerVersion returns true when the lower-cased
        /// friendly name contains it.
        /// </summary>
        public static global::System.String ServerEditionKeyword()
        {
            return cache[12] ?? Decode(12, 326, 6);
        }

        /// <summary>
        /// Has length 0 at offset 332, so no bytes are read. FriendlyNameLogMessage starts at the
        /// same offset 332, and its own slice is unaffected.
        /// </summary>
        public static global::System.String EmptyValue()
        {
            return cache[13] ?? Decode(13, 332, 0);
        }

        public static global::System.String FriendlyNameLogMessage()
        {
            return cache[14] ?? Decode(14, 332, 30);
        }

        /// <summary>
        /// Covers bytes 362 to 405. FriendlyName opens this subkey under HKEY_LOCAL_MACHINE for
        /// both of the value names below.
        /// </summary>
        public static global::System.String WindowsVersionRegistryPath()
        {
            return cache[15] ?? Decode(15, 362, 44);
        }

        public static global::System.String ProductNameValue()
        {
            return cache[16] ?? Decode(16, 406, 11);
        }

        public static global::System.String EditionIdValue()
        {
            return cache[17] ?? Decode(17, 417, 10);
        }

        /// <summary>
        /// Covers bytes 427 to 435. When the product name starts with it, FriendlyName leaves out
        /// NamePrefix.
        /// </summary>
        public static global::System.String ServerPrefix()
        {
            return cache[18] ?? Decode(18, 427, 9);
        }

        public static global::System.String NamePrefix()
        {
            return cache[19] ?? Decode(19, 436, 10);
        }

        /// <summary>
        /// A single byte at 446. FriendlyName puts it between the product name and the edition id,
        /// but only when the edition id is non-empty.
        /// </summary>
        public static global::System.String NameSeparator()
        {
            return cache[20] ?? Decode(20, 446, 1);
        }

        public static global::System.String EnableServiceLogMessage()
        {
            return cache[21] ?? Decode(21, 447, 50);
        }

        /// <summary>
        /// Covers bytes 497 to 553; these are the arguments for the server enable run. That run
        /// counts as a success when a line contains either EnabledStatusKeyword.
        /// </summary>
        public static global::System.String EnableServiceArguments()
        {
            return cache[22] ?? Decode(22, 497, 57);
        }

        public static global::System.String EnabledStatusKeywordOne()
        {
            return cache[23] ?? Decode(23, 554, 15);
        }

        public static global::System.String EnabledStatusKeywordTwo()
        {
            return cache[24] ?? Decode(24, 569, 14);
        }

        public static global::System.String EnableClientLogMessage()
        {
            return cache[25] ?? Decode(25, 583, 45);
        }

        public static global::System.String VerifyClientLogMessage()
        {
            return cache[26] ?? Decode(26, 628, 19);
        }

        public static global::System.String BackupStartLogMessage()
        {
            return cache[27] ?? Decode(27, 647, 64);
        }

        /// <summary>
        /// Covers bytes 711 to 771. CreateNewBackup logs it and also uses it as the exception
        /// message when enabling fails.
        /// </summary>
        public static global::System.String BackupFailedMessage()
        {
            return cache[28] ?? Decode(28, 711, 61);
        }

        /// <summary>
        /// Covers bytes 772 to 799. CreateNewBackup builds its arguments as this, then the
        /// destination, BackupArgumentsMiddle, the source, and finally BackupArgumentsSuffix.
        /// </summary>
        public static global::System.String BackupArgumentsPrefix()
        {
            return cache[29] ?? Decode(29, 772, 28);
        }

        public static global::System.String BackupArgumentsMiddle()
        {
            return cache[30] ?? Decode(30, 800, 10);
        }

        public static global::System.String BackupArgumentsSuffix()
        {
            return cache[31] ?? Decode(31, 810, 21);
        }

        /// <summary>
        /// Covers bytes 831 to 837. It is appended, followed by the credential's user name, only
        /// for network folders, and then NetworkPasswordArgument and the password follow.
        /// </summary>
        public static global::System.String NetworkUserArgument()
        {
            return cache[32] ?? Decode(32, 831, 7);
        }

        public static global::System.String NetworkPasswordArgument()
        {
            return cache[33] ?? Decode(33, 838, 11);
        }

        public static global::System.String BackupStartedLogMessage()
        {
            return cache[34] ?? Decode(34, 849, 28);
        }

        /// <summary>
        /// Covers bytes 877 to 884. A backup output line containing it is parsed for a number that
        /// follows PercentMarker.
        /// </summary>
        public static global::System.String PercentProgressKeyword()
        {
            return cache[35] ?? Decode(35, 877, 8);
        }

        /// <summary>
        /// Eight bytes, 885 to 892. CreateNewBackup skips exactly 8 characters past where this
        /// marker starts, which matches its length when each byte is one character.
        /// </summary>
        public static global::System.String PercentMarker()
        {
            return cache[36] ?? Decode(36, 885, 8);
        }

        /// <summary>
        /// One byte at 893; its last occurrence in an output line marks where the parsed number
        /// ends.
        /// </summary>
        public static global::System.String ProgressEndMarker()
        {
            return cache[37] ?? Decode(37, 893, 1);
        }

        /// <summary>
        /// Nine bytes, 894 to 902, which end the table. CreateNewBackup skips 9 characters past
        /// where it starts in order to reach the number.
        /// </summary>
        public static global::System.String ProgressKeyword()
        {
            return cache[38] ?? Decode(38, 894, 9);
        }
    }
}
