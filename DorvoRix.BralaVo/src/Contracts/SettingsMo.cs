/*
 * One settings entry: an integer Crc, a description, and raw Data bytes, which Json.NET carries as
 * a base64 string.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class SettingsMo
    {
        public int Crc { get; set; }
        public string Description { get; set; }
        public byte[] Data { get; set; }
    }
}
