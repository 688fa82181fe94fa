using System;
using System.Collections.Generic;
using System.Linq;

namespace Enrollment.Models.BLE
{
    /// <summary>
    /// Conversions between bytes, hex text and the int lists the tag protocols are built from.
    /// </summary>
    public static class ByteHelper
    {
        /// <summary>
        /// "0A1B…", two upper-case hex digits per byte.
        /// </summary>
        public static string BytesToHex(byte[] bytes)
        {
            return bytes == null ? string.Empty : Convert.ToHexString(bytes);
        }

        public static string[] BytesToHexArray(byte[] bytes)
        {
            return bytes == null ? new string[0] : bytes.Select(b => b.ToString("X2")).ToArray();
        }

        /// <summary>
        /// Reads hex text two digits at a time into byte values.
        /// </summary>
        public static int[] StringBytes(string hex)
        {
            var values = new int[hex.Length / 2];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = Convert.ToInt32(hex.Substring(i * 2, 2), 16);
            }
            return values;
        }

        /// <summary>
        /// The image's 4-byte header is the target address, low byte first; the length is what
        /// follows the header.
        /// </summary>
        public static int[] GetAddrAndLength(int[] bin)
        {
            int address = bin[0] | bin[1] << 8 | bin[2] << 16 | bin[3] << 24;
            return new[] { address, bin.Length - 4 };
        }

        public static byte[] ToByteArray(List<int> data)
        {
            return data.Select(d => (byte)(d & 0xFF)).ToArray();
        }
    }
}
