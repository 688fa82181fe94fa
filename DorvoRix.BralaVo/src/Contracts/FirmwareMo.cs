namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Latest firmware payload; Version is a plain int alongside the raw bytes in Data.
    /// </summary>
    public class FirmwareMo
    {
        //<summary>
        // Latest firmware file version
        //</summary>
        public int Version { get; set; }

        //<summary>
        // Latest firmware content
        //</summary>
        public byte[] Data { get; set; }
    }
}
