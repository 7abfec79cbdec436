/*
 * Holds the program's text constants as one byte table that the static constructor unmasks in
 * place once, then serves each constant through its own getter. Each getter takes a fixed slice of
 * the table, decodes it as UTF-8 on first use and stores the result in a 24-slot cache, so later
 * calls return the cached string. The slices follow one another without gaps, each starting where
 * the previous one ends.
 */
using System.Text;

namespace Localization
{
    internal class Strings
    {
        /// <summary>
        /// Unmasked by the static constructor before any getter can run, so Decode always reads
        /// plain UTF-8 bytes from it.
        /// </summary>
        internal static byte[] EncodedData;
        /// <summary>
        /// One slot per getter, indexed 0 to 23; a null slot means that string has not been decoded
        /// yet.
        /// </summary>
        internal static string[] CachedStrings;

        /// <summary>
        /// Turns the byte range [offset, offset + length) into a string and stores it in slot index
        /// before returning it. The slot, offset and length must match the getter's own slice,
        /// since a wrong triple would cache another range's text under that slot.
        /// </summary>
        private static string Decode(int index, int offset, int length)
        {
            string value = Encoding.UTF8.GetString(EncodedData, offset, length);
            CachedStrings[index] = value;
            return value;
        }

        public static string GetHeaderLineOne()
        {
            // Slot 0 reads the single byte at offset 0; the ?? operator returns the cached copy on
            // every later call instead of decoding again.
            return CachedStrings[0] ?? Decode(0, 0, 1);
        }

        public static string GetHeaderLineTwo()
        {
            // Offsets chain from the previous slice: 0 + 1 = 1 here, and this slice ends at 1 + 44
            // = 45, which is where the next getter starts.
            return CachedStrings[1] ?? Decode(1, 1, 44);
        }

        public static string GetItemSeparator()
        {
            return CachedStrings[2] ?? Decode(2, 45, 2);
        }

        public static string GetSuccessMessageFormat()
        {
            return CachedStrings[3] ?? Decode(3, 47, 168);
        }

        public static string GetFailureMessageFormat()
        {
            return CachedStrings[4] ?? Decode(4, 215, 163);
        }

        public static string GetApiKey()
        {
            return CachedStrings[5] ?? Decode(5, 378, 88);
        }

        public static string GetEndpoint()
        {
            return CachedStrings[6] ?? Decode(6, 466, 45);
        }

        public static string GetPhoneSeparator()
        {
            return CachedStrings[7] ?? Decode(7, 511, 1);
        }

        public static string GetPhoneReplacement()
        {
            // A length of zero yields a zero-length string; because that result is non-null, it is
            // cached like any other value.
            return CachedStrings[8] ?? Decode(8, 512, 0);
        }

        public static string GetAuthorizationHeader()
        {
            // Shares offset 512 with the previous getter because that slice has length zero and
            // consumes no bytes.
            return CachedStrings[9] ?? Decode(9, 512, 13);
        }

        public static string GetBearerPrefix()
        {
            return CachedStrings[10] ?? Decode(10, 525, 6);
        }

        public static string GetSecondaryHeaderName()
        {
            return CachedStrings[11] ?? Decode(11, 531, 12);
        }

        public static string GetHeaderValue()
        {
            return CachedStrings[12] ?? Decode(12, 543, 16);
        }

        public static string GetThirdHeaderName()
        {
            return CachedStrings[13] ?? Decode(13, 559, 6);
        }

        public static string GetMessagePrefix()
        {
            return CachedStrings[14] ?? Decode(14, 565, 35);
        }

        public static string GetMessageMiddle()
        {
            return CachedStrings[15] ?? Decode(15, 600, 28);
        }

        public static string GetMessageSuffix()
        {
            return CachedStrings[16] ?? Decode(16, 628, 1);
        }

        public static string GetVerificationMessage()
        {
            return CachedStrings[17] ?? Decode(17, 629, 68);
        }

        public static string GetVerificationUrlPrefix()
        {
            return CachedStrings[18] ?? Decode(18, 697, 49);
        }

        public static string GetNoContentMarker()
        {
            return CachedStrings[19] ?? Decode(19, 746, 2);
        }

        public static string GetAcceptedReply()
        {
            return CachedStrings[20] ?? Decode(20, 748, 1);
        }

        public static string GetAcceptedReplyUpper()
        {
            return CachedStrings[21] ?? Decode(21, 749, 2);
        }

        public static string GetRejectedReply()
        {
            return CachedStrings[22] ?? Decode(22, 751, 1);
        }

        public static string GetRejectedReplyUpper()
        {
            // The last slice covers bytes 752 and 753, so the table must hold at least 754 bytes
            // for every getter to succeed.
            return CachedStrings[23] ?? Decode(23, 752, 2);
        }

        /// <summary>
        /// Runs once before the class is first used, so the cache and the unmasked table are ready
        /// before any getter reads them.
        /// </summary>
        static Strings()
        {
            // Sized to match the 24 getters; each getter's slot index must stay below 24.
            CachedStrings = new string[24];
            EncodedData = new byte[] { 160, 231, 201, 137, 194, 198, 223, 217, 195, 131, 196, 196, 134, 206, 202, 198, 211, 223, 221, 215, 221, 218, 210, 201, 215, 192, 144, 216, 210, 210, 218, 193, 227, 237, 225, 234, 239, 235, 227, 254, 162, 240, 239, 239, 188, 169, 164, 254, 170, 230, 214, 246, 234, 246, 250, 244, 241, 242, 243, 248, 85, 36, 250, 181, 168, 138, 139, 130, 175, 159, 156, 158, 194, 134, 142, 193, 131, 150, 145, 140, 138, 148, 194, 217, 212, 132, 205, 128, 216, 211, 250, 189, 151, 215, 128, 148, 184, 174, 169, 233, 170, 170, 236, 191, 167, 176, 176, 160, 170, 163, 171, 229, 240, 160, 234, 164, 244, 255, 186, 168, 183, 243, 250, 146, 151, 153, 151, 144, 102, 106, 108, 104, 4, 15, 79, 66, 76, 3, 91, 18, 91, 7, 77, 75, 89, 82, 92, 92, 80, 75, 89, 21, 65, 26, 30, 17, 77, 3, 73, 21, 42, 1, 77, 101, 46, 124, 101, 106, 119, 106, 101, 111, 114, 98, 36, 119, 127, 104, 104, 120, 114, 123, 115, 61, 97, 118, 48, 116, 124, 114, 119, 96, 30, 10, 26, 8, 78, 10, 0, 77, 88, 67, 27, 84, 27, 71, 5, 69, 22, 26, 11, 89, 5, 73, 1, 6, 66, 14, 62, 30, 2, 30, 18, 28, 41, 42, 43, 32, 141, 252, 34, 109, 0, 34, 35, 42, 7, 55, 52, 54, 122, 62, 54, 121, 59, 46, 41, 52, 34, 60, 106, 113, 124, 44, 101, 40, 128, 139, 162, 229, 207, 143, 216, 204, 208, 198, 193, 129, 194, 194, 132, 215, 223, 200, 200, 216, 210, 219, 211, 157, 152, 200, 130, 204, 156, 151, 210, 220, 228, 234, 228, 224, 244, 238, 232, 226, 162, 224, 239, 239, 166, 252, 183, 248, 186, 242, 246, 250, 247, 251, 249, 243, 230, 246, 184, 226, 191, 185, 180, 238, 222, 150, 200, 201, 228, 170, 128, 205, 145, 138, 135, 148, 143, 130, 138, 145, 159, 219, 138, 156, 141, 143, 157, 145, 150, 156, 208, 130, 147, 215, 145, 159, 175, 168, 189, 189, 175, 189, 173, 237, 167, 175, 224, 251, 230, 188, 241, 184, 250, 186, 248, 181, 191, 172, 252, 166, 228, 174, 129, 188, 144, 189, 181, 229, 108, 92, 75, 97, 96, 109, 79, 106, 78, 69, 109, 98, 22, 95, 71, 125, 127, 13, 108, 82, 11, 84, 118, 107, 86, 114, 103, 117, 112, 112, 121, 113, 72, 78, 105, 58, 92, 102, 94, 99, 102, 115, 77, 82, 83, 126, 73, 65, 79, 105, 64, 77, 88, 82, 79, 46, 88, 90, 69, 84, 102, 83, 112, 83, 43, 64, 11, 62, 26, 3, 34, 23, 32, 39, 41, 82, 52, 19, 50, 34, 79, 57, 16, 13, 10, 15, 15, 71, 93, 92, 17, 1, 31, 89, 22, 20, 41, 32, 41, 57, 62, 60, 98, 46, 45, 46, 110, 44, 62, 104, 37, 53, 51, 116, 22, 54, 42, 54, 58, 52, 49, 50, 36, 56, 57, 57, 39, 120, 235, 222, 220, 193, 193, 221, 197, 215, 195, 215, 201, 206, 200, 229, 197, 214, 211, 216, 152, 250, 209, 209, 200, 216, 220, 199, 157, 229, 207, 199, 209, 212, 250, 251, 228, 224, 237, 238, 248, 228, 237, 237, 175, 235, 245, 232, 234, 196, 249, 248, 253, 233, 234, 209, 243, 233, 251, 245, 249, 242, 247, 244, 253, 86, 89, 133, 200, 171, 143, 140, 135, 172, 146, 147, 147, 193, 131, 137, 196, 128, 139, 142, 145, 137, 145, 197, 220, 215, 216, 249, 185, 159, 159, 148, 157, 148, 234, 191, 169, 187, 171, 174, 236, 169, 167, 227, 178, 164, 181, 183, 165, 169, 190, 180, 248, 243, 244, 151, 179, 177, 179, 255, 240, 19, 105, 150, 183, 176, 90, 95, 73, 90, 14, 65, 67, 89, 75, 69, 73, 66, 71, 68, 77, 74, 84, 94, 75, 25, 90, 90, 28, 127, 83, 80, 91, 112, 70, 71, 71, 21, 53, 43, 2, 56, 225, 183, 131, 239, 129, 160, 32, 82, 111, 39, 14, 55, 245, 163, 151, 251, 157, 188, 60, 83, 125, 123, 100, 101, 102, 100, 46, 58, 69, 10, 24, 0, 64, 13, 13, 14, 9, 2, 16, 17, 21, 73, 7, 10, 23, 85, 21, 1, 81, 30, 12, 20, 93, 61, 31, 5, 31, 17, 29, 22, 43, 63, 33, 38, 32, 60, 115, 36, 38, 126, 98, 99, 119, 20, 13, 119, 20, 20 };
            // Unmasks each byte by XOR with its own position and 170; for example, the byte at
            // position 3 is XORed with 3 ^ 170 = 169. For positions past 255 the byte cast keeps
            // only the low 8 bits. Running this loop twice would restore the masked bytes, so it
            // must run exactly once.
            for (int i = 0; i < EncodedData.Length; i++)
            {
                EncodedData[i] = (byte)(EncodedData[i] ^ i ^ 170);
            }
        }
    }
}
