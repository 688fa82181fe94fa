namespace Enrollment.Models.BLE
{
    /// <summary>
    /// A tag configuration to write: settings (a .tns/.bin file and its CRC) and/or firmware (a
    /// hex file and its version). Two configs are the same when these names and numbers are.
    /// </summary>
    public class BleConfig
    {
        public int? Crc { get; set; }

        public string FileName { get; set; }

        public byte[] Data { get; set; }

        public int? FirmwareVersion { get; set; }

        public string FirmwareName { get; set; }

        public byte[] FirmwareData { get; set; }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(FirmwareName))
            {
                return FileName ?? string.Empty;
            }

            return string.IsNullOrEmpty(FileName) ? FirmwareName : $"{FileName} / {FirmwareName}";
        }

        public override bool Equals(object obj)
        {
            return obj is BleConfig other
                && Crc == other.Crc
                && FileName == other.FileName
                && FirmwareVersion == other.FirmwareVersion
                && FirmwareName == other.FirmwareName;
        }

        public override int GetHashCode()
        {
            return (Crc, FileName, FirmwareVersion, FirmwareName).GetHashCode();
        }
    }
}
