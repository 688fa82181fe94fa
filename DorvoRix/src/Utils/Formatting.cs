using System;
using System.Text;

namespace DorvoRix.Utils
{
    /// <summary>
    /// Hex text to bytes and back, as the reader protocol writes its commands and reads replies.
    /// </summary>
    public static class Formatting
    {
        /// <summary>
        /// Two hex digits per byte, either case; "FFC2" gives { 0xFF, 0xC2 }. An odd length or a
        /// non-hex digit throws FormatException.
        /// </summary>
        public static byte[] HexStringToByteArray(string hex)
        {
            if (hex == null)
            {
                return null;
            }

            if (hex.Length % 2 != 0)
            {
                throw new FormatException("A hex string needs two digits per byte: " + hex);
            }

            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }

            return bytes;
        }

        /// <summary>
        /// Upper-case hex without separators; { 0xC0, 0x03 } gives "C003".
        /// </summary>
        public static string ByteArrayToHexString(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }

            var builder = new StringBuilder(bytes.Length * 2);
            foreach (var b in bytes)
            {
                builder.Append(b.ToString("X2"));
            }

            return builder.ToString();
        }
    }
}
