using System;
using System.Text;

namespace MelsaRia.Tools
{
    /// <summary>
    /// Conversions between the COM-friendly and the native forms of the engine's values.
    /// </summary>
    static class axConvert
    {
        public static int BoolToInt(bool value)
        {
            return value ? 1 : 0;
        }

        public static bool IntToBool(int value)
        {
            return value != 0;
        }

        /// <summary>
        /// An ANSI byte array of exactly length bytes, as a ByValArray field needs: the text is cut
        /// or padded with zeros.
        /// </summary>
        public static byte[] StrToByteArray(string value, int length)
        {
            byte[] bytes = new byte[length];
            if (!string.IsNullOrEmpty(value))
            {
                byte[] text = Encoding.Default.GetBytes(value);
                Array.Copy(text, bytes, Math.Min(text.Length, length));
            }
            return bytes;
        }

        /// <summary>
        /// The text of a zero-terminated ANSI byte array.
        /// </summary>
        public static string ByteArrayToString(ref byte[] bytes)
        {
            if (bytes == null)
                return "";
            int length = Array.IndexOf(bytes, (byte)0);
            return Encoding.Default.GetString(bytes, 0, length < 0 ? bytes.Length : length);
        }
    }
}
