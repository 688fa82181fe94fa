/*
 * Parses and checks one Intel HEX line in the constructor, so a record that exists has already
 * passed the syntax, length and checksum checks; any failure throws FormatException carrying the
 * offending line.
 */
using System;
using System.Globalization;

namespace Enrollment.Models.BLE
{
    /// <summary>
    /// One line of an Intel HEX file: ":LLAAAATT" followed by LL data bytes and a checksum.
    /// </summary>
    public class IntelHexRecord
    {
        public int Length { get; }

        public int Address { get; }

        public int Type { get; }

        public byte[] Data { get; }

        public IntelHexRecord(string line)
        {
            line = line.Trim();

            // Eleven characters is the smallest record: the colon plus two length, four address,
            // two type and two checksum digits, with no data.
            if (line.Length < 11 || line[0] != ':')
            {
                throw new FormatException("not an Intel HEX record: " + line);
            }

            Length = int.Parse(line.Substring(1, 2), NumberStyles.HexNumber);
            Address = int.Parse(line.Substring(3, 4), NumberStyles.HexNumber);
            Type = int.Parse(line.Substring(7, 2), NumberStyles.HexNumber);

            // Each data byte adds two digits, so a record with LL data bytes needs at least 11 +
            // 2·LL characters.
            if (line.Length < 11 + Length * 2)
            {
                throw new FormatException("Intel HEX record shorter than its length: " + line);
            }

            Data = new byte[Length];
            int checksum = Length + (Address >> 8) + (Address & 0xFF) + Type;
            for (int i = 0; i < Length; i++)
            {
                Data[i] = byte.Parse(line.Substring(9 + i * 2, 2), NumberStyles.HexNumber);
                checksum += Data[i];
            }

            int expected = int.Parse(line.Substring(9 + Length * 2, 2), NumberStyles.HexNumber);
            // The checksum byte is the two's complement of the low byte of every earlier byte's
            // sum. For ":0300300002337A1E" the bytes sum to 0xE2, and -0xE2 & 0xFF gives 0x1E.
            if (((-checksum) & 0xFF) != expected)
            {
                throw new FormatException("Intel HEX checksum mismatch: " + line);
            }
        }
    }
}
