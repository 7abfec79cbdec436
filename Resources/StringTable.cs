/*
 * Decodes a byte table in place once, in the static constructor, and hands out ten strings through
 * accessors. Each accessor reads its text as UTF-8 from a fixed offset and length in that buffer.
 * Every accessor first checks its own slot in DecodedStrings and calls GetString only when the
 * slot is null. GetString decodes the slice and stores it in that slot, so later calls return the
 * cached string. Other classes read their fixed texts through these accessors.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Resources
{
    [StructLayout( LayoutKind.Auto, CharSet = CharSet.Auto )]
    internal class StringTable
    {
        /// <summary>
        /// Holds the encoded bytes until the static constructor runs and the decoded bytes
        /// afterwards; GetString reads its slices from it.
        /// </summary>
        internal static byte[] EncodedBytes;
        /// <summary>
        /// One cache slot per accessor, indexes 0 through 9; a null slot means that string has not
        /// been built yet.
        /// </summary>
        internal static string[] DecodedStrings;

        static StringTable()
        {
            DecodedStrings = new string[10];
            EncodedBytes = new byte[]
            {
                159,
                146,
                152,
                153,
                155,
                199,
                216,
                217,
                210,
                153,
                143,
                142,
                202,
                200,
                199,
                196,
                214,
                211,
                215,
                202,
                202,
                133,
                147,
                223,
                211,
                208,
                219,
                208,
                198,
                199,
                199,
                154,
                249,
                238,
                250,
                255,
                231,
                236,
                233,
                195,
                237,
                247,
                160,
                226,
                233,
                233,
                234,
                224,
                249,
                239,
                253,
                253,
                240,
                234,
                240,
                241,
                208,
                242,
                243,
                250,
                215,
                231,
                228,
                230,
                190,
                142,
                155,
                157,
                168,
                128,
                128,
                137,
                135,
                145,
                205,
                140,
                139,
                202,
                151,
                150,
                185,
                148,
                150,
                151,
                155,
                156,
                136,
                152,
                150,
                182,
                130,
                131,
                153,
                133,
                212,
                148,
                166,
                235,
                171,
                166,
                163,
                191,
                190,
                162,
                160,
                162,
                178,
                225,
                163,
                171,
                228,
                164,
                185,
                184,
                189,
                170,
                177,
                255,
                184,
                184,
                242,
                166,
                190,
                176,
                246,
                180,
                161,
                176,
                68,
                95,
                73,
                9,
                74,
                74,
                12,
                88,
                81,
                86,
                65,
                83,
                79,
                72,
                4,
                68,
                26,
                78,
                86,
                88,
                30,
                92,
                93,
                79,
                66,
                86,
                68,
                80,
                22,
                83,
                81,
                21,
                120,
                110,
                108
            };
            // The transform runs in place and only once, because a static constructor runs once;
            // XOR undoes itself, so running it again would restore the encoded bytes and break
            // every later GetString.
            for ( int i = 0; i < EncodedBytes.Length; i++)
            {
                // Each byte is XORed with its own index and with 170, so the byte at index 5 is
                // XORed with 5 and 170, and equal stored bytes at different positions give
                // different results; the cast is needed because XOR on bytes yields an int.
                EncodedBytes[i] = (byte)( EncodedBytes[i] ^ i ^ 170 );
            }
        }

        /// <summary>
        /// Decodes length bytes starting at offset as UTF-8 and caches the result in slot index;
        /// the caller must pass a slice that lies inside EncodedBytes.
        /// </summary>
        private static string GetString( int index, int offset, int length)
        {
            string result = Encoding.UTF8.GetString( EncodedBytes, offset, length );
            // Concurrent first calls may each decode and write the same string here, and the last
            // write wins.
            DecodedStrings[index] = result;
            return result;
        }

        public static string HostName()
        {
            // The slices run back to back: 0+5=5, 5+17=22, 22+17=39 and so on up to 89+74=163, so
            // changing one length shifts every later offset.
            return DecodedStrings[0] ?? GetString( 0, 0, 5 );
        }

        public static string UriScheme()
        {
            return DecodedStrings[1] ?? GetString( 1, 5, 17 );
        }

        public static string UriPath()
        {
            return DecodedStrings[2] ?? GetString( 2, 22, 17 );
        }

        public static string DefaultResult()
        {
            return DecodedStrings[3] ?? GetString( 3, 39, 13 );
        }

        public static string EmptyCredential()
        {
            return DecodedStrings[4] ?? GetString( 4, 52, 4 );
        }

        public static string TempFolderPrefix()
        {
            return DecodedStrings[5] ?? GetString( 5, 56, 19 );
        }

        public static string DateTimeFormat()
        {
            return DecodedStrings[6] ?? GetString( 6, 75, 5 );
        }

        public static string ValidResult()
        {
            return DecodedStrings[7] ?? GetString( 7, 80, 9 );
        }

        public static string FailureLogMessage()
        {
            return DecodedStrings[8] ?? GetString( 8, 89, 74 );
        }

        public static string DefaultRemainingTime()
        {
            return DecodedStrings[9] ?? GetString( 9, 163, 0 );
        }
    }
}
