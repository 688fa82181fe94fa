/*
 * Translates a 20-character hexadecimal PTID into readable tool-identification fields, and
 * rebuilds the PTID from a bare tool number and serial number. The first constructor splits the
 * PTID into four parts. Two hex digits pick a part number range from a lookup table. Ten hex
 * digits hold six packed 6-bit characters that form the count number. Three characters are kept as
 * the month code, and five hex digits give the ascending number. The second constructor runs the
 * inverse helpers. Both constructors fill the table before any lookup reads it and store every
 * result in one IxdalinIdentification, whose PrettyPrint renders it as text.
 */
using System;
using System.Collections.Generic;

namespace DorvoRix.Utils.Ixdalin
{
    public class Ixdalin
    {
        public IxdalinIdentification Identification { get; set; }
        /// <summary>
        /// Ordered pairs of a two-digit uppercase hex code and the part number range text. Lookups
        /// scan the list in either direction, so the first matching entry wins.
        /// </summary>
        private List<KeyValuePair<string, string>> partNumbers;
        /// <summary>
        /// Expects at least 20 characters: shorter input makes Substring throw. Non-hex digits in
        /// the hex parts, or non-digits in the month code, make the parsers throw. Characters past
        /// the twentieth are ignored by the parsing but kept in the stored ptid.
        /// </summary>
        public Ixdalin(string ptid)
        {
            // Must run before GetPartNumberRange, which scans this table.
            PopulatePartNumbers();
            Identification = new IxdalinIdentification();

            string bins = ptid.Substring(0, 12);
            Identification.partNumberRange = GetPartNumberRange(bins.Substring(0, 2));
            // The ten hex digits after the code become 40 bits; Bin6bitToAscii drops the first
            // four and reads the other 36 as six characters.
            Identification.countNumber = Bin6bitToAscii(HexToBin(bins.Substring(2)));
            Identification.bareToolNumber = Identification.partNumberRange + Identification.countNumber;

            // Characters 12 to 19 hold three month-code characters followed by five hex digits of
            // the ascending number.
            string sns = ptid.Substring(12, 8);
            string monthCode = sns.Substring(0, 3);
            string ascendingNumber = sns.Substring(3);
            Identification.monthCode = monthCode;
            Identification.manufacturingMonth = GetMonth(monthCode);
            Identification.manufacturingYear = GetYear(monthCode);
            // Converts hex to decimal, e.g. 0001F becomes 000031, so the serial number holds the
            // decimal form.
            Identification.ascendingNumber = GetAscendingNumber(ascendingNumber);
            Identification.serialNumber = monthCode + Identification.ascendingNumber;

            Identification.ptid = ptid;
        }

        /// <summary>
        /// The first four characters of the bare tool number are the range and the rest is the
        /// count number. The serial number is a three-character month code plus a decimal ascending
        /// number, which is stored as given rather than reformatted.
        /// </summary>
        public Ixdalin(string bareToolNumber, string serialNumber)
        {
            PopulatePartNumbers();
            Identification = new IxdalinIdentification();
            Identification.bareToolNumber = bareToolNumber;
            Identification.serialNumber = serialNumber;

            Identification.partNumberRange = bareToolNumber.Substring(0, 4);
            Identification.countNumber = bareToolNumber.Substring(4);

            string monthCode = serialNumber.Substring(0, 3);
            string ascendingNumber = serialNumber.Substring(3);
            Identification.monthCode = monthCode;
            Identification.manufacturingMonth = GetMonth(monthCode);
            Identification.manufacturingYear = GetYear(monthCode);
            Identification.ascendingNumber = ascendingNumber;

            // Reassembles the PTID from four pieces: the range's hex code (empty if the range is
            // not in the table), the count packed back to hex, the month code, and the ascending
            // number as five hex digits. Six count characters give 4 + 36 = 40 bits, which is ten
            // hex digits, matching the layout the other constructor reads.
            Identification.ptid = GetPartNumberHex(Identification.partNumberRange) + BinToHex(AsciiTo6bitBin(Identification.countNumber))
                                    + serialNumber.Substring(0, 3) + GetAscendingNumberHex(serialNumber.Substring(3));
        }

        /// <summary>
        /// Returns the same object as the Identification property, not a copy, so changes made
        /// through either are shared.
        /// </summary>
        public IxdalinIdentification GetIdentification()
        {
            return Identification;
        }

        /// <summary>
        /// Codes run from 00 to 59 in hex, plus FE and FF; both keys and values are compared as
        /// exact strings.
        /// </summary>
        private void PopulatePartNumbers()
        {
            partNumbers = new List<KeyValuePair<string, string>>();
            partNumbers.Add(new KeyValuePair<string, string>("00", "N/A"));
            partNumbers.Add(new KeyValuePair<string, string>("01", "0600"));
            partNumbers.Add(new KeyValuePair<string, string>("02", "0601"));
            partNumbers.Add(new KeyValuePair<string, string>("03", "0602"));
            partNumbers.Add(new KeyValuePair<string, string>("04", "0603"));
            partNumbers.Add(new KeyValuePair<string, string>("05", "0607"));
            partNumbers.Add(new KeyValuePair<string, string>("06", "0608"));
            partNumbers.Add(new KeyValuePair<string, string>("07", "0611"));
            partNumbers.Add(new KeyValuePair<string, string>("08", "0612"));
            partNumbers.Add(new KeyValuePair<string, string>("09", "0613"));
            partNumbers.Add(new KeyValuePair<string, string>("0A", "0614"));
            partNumbers.Add(new KeyValuePair<string, string>("0B", "0615"));
            partNumbers.Add(new KeyValuePair<string, string>("0C", "0616"));
            partNumbers.Add(new KeyValuePair<string, string>("0D", "0617"));
            partNumbers.Add(new KeyValuePair<string, string>("0E", "0618"));
            partNumbers.Add(new KeyValuePair<string, string>("0F", "0619"));
            partNumbers.Add(new KeyValuePair<string, string>("10", "1600"));
            partNumbers.Add(new KeyValuePair<string, string>("11", "1601"));
            partNumbers.Add(new KeyValuePair<string, string>("12", "1602"));
            partNumbers.Add(new KeyValuePair<string, string>("13", "1603"));
            partNumbers.Add(new KeyValuePair<string, string>("14", "1604"));
            partNumbers.Add(new KeyValuePair<string, string>("15", "1605"));
            partNumbers.Add(new KeyValuePair<string, string>("16", "1606"));
            partNumbers.Add(new KeyValuePair<string, string>("17", "1607"));
            partNumbers.Add(new KeyValuePair<string, string>("18", "1608"));
            partNumbers.Add(new KeyValuePair<string, string>("19", "1609"));
            partNumbers.Add(new KeyValuePair<string, string>("1A", "1610"));
            partNumbers.Add(new KeyValuePair<string, string>("1B", "1611"));
            partNumbers.Add(new KeyValuePair<string, string>("1C", "1612"));
            partNumbers.Add(new KeyValuePair<string, string>("1D", "1613"));
            partNumbers.Add(new KeyValuePair<string, string>("1E", "1614"));
            partNumbers.Add(new KeyValuePair<string, string>("1F", "1615"));
            partNumbers.Add(new KeyValuePair<string, string>("20", "1616"));
            partNumbers.Add(new KeyValuePair<string, string>("21", "1617"));
            partNumbers.Add(new KeyValuePair<string, string>("22", "1618"));
            partNumbers.Add(new KeyValuePair<string, string>("23", "1619"));
            partNumbers.Add(new KeyValuePair<string, string>("24", "1981"));
            partNumbers.Add(new KeyValuePair<string, string>("25", "2600"));
            partNumbers.Add(new KeyValuePair<string, string>("26", "2601"));
            partNumbers.Add(new KeyValuePair<string, string>("27", "2602"));
            partNumbers.Add(new KeyValuePair<string, string>("28", "2603"));
            partNumbers.Add(new KeyValuePair<string, string>("29", "2604"));
            partNumbers.Add(new KeyValuePair<string, string>("2A", "2605"));
            partNumbers.Add(new KeyValuePair<string, string>("2B", "2606"));
            partNumbers.Add(new KeyValuePair<string, string>("2C", "2607"));
            partNumbers.Add(new KeyValuePair<string, string>("2D", "2608"));
            partNumbers.Add(new KeyValuePair<string, string>("2E", "2609"));
            partNumbers.Add(new KeyValuePair<string, string>("2F", "2610"));
            partNumbers.Add(new KeyValuePair<string, string>("30", "2615"));
            partNumbers.Add(new KeyValuePair<string, string>("31", "3600"));
            partNumbers.Add(new KeyValuePair<string, string>("32", "3601"));
            partNumbers.Add(new KeyValuePair<string, string>("33", "3602"));
            partNumbers.Add(new KeyValuePair<string, string>("34", "3603"));
            partNumbers.Add(new KeyValuePair<string, string>("35", "3604"));
            partNumbers.Add(new KeyValuePair<string, string>("36", "3605"));
            partNumbers.Add(new KeyValuePair<string, string>("37", "3606"));
            partNumbers.Add(new KeyValuePair<string, string>("38", "3607"));
            partNumbers.Add(new KeyValuePair<string, string>("39", "3608"));
            partNumbers.Add(new KeyValuePair<string, string>("3A", "3609"));
            partNumbers.Add(new KeyValuePair<string, string>("3B", "3610"));
            partNumbers.Add(new KeyValuePair<string, string>("3C", "3611"));
            partNumbers.Add(new KeyValuePair<string, string>("3D", "3612"));
            partNumbers.Add(new KeyValuePair<string, string>("3E", "3613"));
            partNumbers.Add(new KeyValuePair<string, string>("3F", "3614"));
            partNumbers.Add(new KeyValuePair<string, string>("40", "3615"));
            partNumbers.Add(new KeyValuePair<string, string>("41", "3616"));
            partNumbers.Add(new KeyValuePair<string, string>("42", "3617"));
            partNumbers.Add(new KeyValuePair<string, string>("43", "3618"));
            partNumbers.Add(new KeyValuePair<string, string>("44", "3619"));
            partNumbers.Add(new KeyValuePair<string, string>("45", "6035"));
            partNumbers.Add(new KeyValuePair<string, string>("46", "6082"));
            partNumbers.Add(new KeyValuePair<string, string>("47", "6800"));
            partNumbers.Add(new KeyValuePair<string, string>("48", "6801"));
            partNumbers.Add(new KeyValuePair<string, string>("49", "6802"));
            partNumbers.Add(new KeyValuePair<string, string>("4A", "6803"));
            partNumbers.Add(new KeyValuePair<string, string>("4B", "6804"));
            partNumbers.Add(new KeyValuePair<string, string>("4C", "6805"));
            partNumbers.Add(new KeyValuePair<string, string>("4D", "6806"));
            partNumbers.Add(new KeyValuePair<string, string>("4E", "6807"));
            partNumbers.Add(new KeyValuePair<string, string>("4F", "6808"));
            partNumbers.Add(new KeyValuePair<string, string>("50", "6809"));
            partNumbers.Add(new KeyValuePair<string, string>("51", "F00Y"));
            partNumbers.Add(new KeyValuePair<string, string>("52", "F012"));
            partNumbers.Add(new KeyValuePair<string, string>("53", "F013"));
            partNumbers.Add(new KeyValuePair<string, string>("54", "F015"));
            partNumbers.Add(new KeyValuePair<string, string>("55", "F016"));
            partNumbers.Add(new KeyValuePair<string, string>("56", "F034"));
            partNumbers.Add(new KeyValuePair<string, string>("57", "F035"));
            partNumbers.Add(new KeyValuePair<string, string>("58", "F03E"));
            partNumbers.Add(new KeyValuePair<string, string>("59", "F03F"));
            partNumbers.Add(new KeyValuePair<string, string>("FE", "MobileAp"));
            partNumbers.Add(new KeyValuePair<string, string>("FF", "Pseudo"));
        }

        /// <summary>
        /// Expands each hex digit into four binary digits, so the output is four times as long;
        /// e.g. A3 gives 10100011. An invalid digit makes Convert.ToInt32 throw.
        /// </summary>
        private string HexToBin(string hex)
        {
            string bin = "";
            for(int i = 0; i < hex.Length; ++i)
            {
                string binary = Convert.ToString(Convert.ToInt32(hex[i].ToString(), 16), 2).PadLeft(4, '0');
                bin += binary;
            }
            return bin;
        }

        /// <summary>
        /// Reads the bit string four bits at a time and emits one uppercase hex digit per group.
        /// The length must be a multiple of four, or Substring throws on the last group.
        /// </summary>
        private string BinToHex(string bin)
        {
            string hex = "";
            for (int i = 0; i < bin.Length; i += 4)
            {
                string hexBit = string.Format("{0:X1}", Convert.ToByte(bin.Substring(i, 4), 2));
                hex += hexBit;
            }
            return hex;
        }

        /// <summary>
        /// Skips the four leading padding bits, then turns each 6-bit group (0 to 63) into a
        /// character by adding 32. That gives codes from 32 (space) to 95 (underscore), a range
        /// covering digits and uppercase letters. E.g. 010001 is 17, and 17 plus 32 is 49, the
        /// digit 1.
        /// </summary>
        private string Bin6bitToAscii(string str)
        {
            string sub = str.Substring(4);
            string _str = "";
            for (int i = 0; i < sub.Length; i += 6)
            {
                int charCode = Convert.ToInt32(sub.Substring(i, 6), 2);
                charCode += 32;
                _str += ((char)charCode).ToString();
            }
            return _str;
        }

        /// <summary>
        /// Inverse of Bin6bitToAscii: starts with the four padding bits, subtracts 32 from each
        /// character code and keeps the low six bits of the result. Characters outside 32 to 95 do
        /// not fit in six bits and do not round-trip.
        /// </summary>
        private string AsciiTo6bitBin(string str)
        {
            string _str = "0000";
            for(int i = 0; i < str.Length; ++i)
            {
                string _binary = Convert.ToString(str[i] - 32, 2).PadLeft(8, '0');
                _str += _binary.Substring(2);
            }

            return _str;
        }

        /// <summary>
        /// Upper-cases the code so lookups ignore case. Returns an empty string for a code not in
        /// the table, which leaves the bare tool number as just the count number.
        /// </summary>
        private string GetPartNumberRange(string hexStr)
        {
            string hex = hexStr.ToUpper();
            for(int i = 0; i < partNumbers.Count; ++i)
            {
                if(partNumbers[i].Key == hex)
                {
                    return partNumbers[i].Value;
                }
            }
            return "";
        }

        /// <summary>
        /// Reverse lookup from range text to hex code; returns an empty string when no entry
        /// matches.
        /// </summary>
        private string GetPartNumberHex(string range)
        {
            string r = range.ToUpper();
            for (int i = 0; i < partNumbers.Count; ++i)
            {
                if (partNumbers[i].Value == r)
                {
                    return partNumbers[i].Key;
                }
            }
            return "";
        }

        /// <summary>
        /// Reads the second and third month-code characters as a number modulo 20, so 07 and 27
        /// both give month 7; e.g. code 532 gives 32 % 20 = 12.
        /// </summary>
        private string GetMonth(string monthCode)
        {
            int month = (int.Parse(monthCode.Substring(1, 2)) % 20);
            return month.ToString();
        }

        /// <summary>
        /// Year is 2010 plus the first digit, plus ten times half the second digit rounded down.
        /// E.g. 532 gives 2010 + 5 + 10 = 2025, and 507 gives 2010 + 5 + 0 = 2015.
        /// </summary>
        private string GetYear(string monthCode)
        {
            int year = 2010 + int.Parse(monthCode.Substring(0, 1))
                + (int.Parse(monthCode.Substring(1, 1)) / 2) * 10;
            return year.ToString();
        }

        /// <summary>
        /// Parses the hex digits and formats the value in decimal, padded with zeros to at least
        /// six digits; e.g. 0001F gives 000031.
        /// </summary>
        private string GetAscendingNumber(string asc)
        {
            int num = Convert.ToInt32(asc, 16);
            return string.Format("{0:000000.}", num);
        }

        /// <summary>
        /// Parses the decimal text and writes it as uppercase hex padded to five digits; e.g.
        /// 000031 gives 0001F. Values above FFFFF (1048575) yield more than five digits, since
        /// PadLeft never truncates.
        /// </summary>
        private string GetAscendingNumberHex(string asc)
        {
            string hex = Convert.ToString(Convert.ToInt32(asc), 16).ToUpper();
            hex = hex.PadLeft(5, '0');
            return hex;
        }
    }

    /// <summary>
    /// Holder of the decoded fields, all kept as strings; each Ixdalin constructor fills every
    /// field.
    /// </summary>
    public class IxdalinIdentification
    {
        public string bareToolNumber;
        public string partNumberRange;
        public string countNumber;
        public string serialNumber;
        public string monthCode;
        public string manufacturingMonth;
        public string manufacturingYear;
        public string ascendingNumber;
        public string ptid;

        /// <summary>
        /// Builds a multi-line summary joined by newline characters, indenting the parts under the
        /// bare tool number and the serial number; monthCode is not printed.
        /// </summary>
        public string PrettyPrint()
        {
            return ""
                + "Tag with PTID = " + ptid
                + "\n- Baretool number: " + bareToolNumber
                + "\n  - Part number range: " + partNumberRange
                + "\n  - Count number: " + countNumber
                + "\n- Serial number: " + serialNumber
                + "\n  - Manufacturing month: " + manufacturingMonth
                + "\n  - Manufacturing year: " + manufacturingYear
                + "\n  - Ascending number: " + ascendingNumber
                ;
        }
    }
}
