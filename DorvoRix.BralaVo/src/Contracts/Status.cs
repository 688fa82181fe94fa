/*
 * Runtime figures: total and free memory, uptime and session count, as plain numbers.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class Status
    {
        public long TotalMemory { get; set; }
        public long FreeMemory { get; set; }
        public long Uptime { get; set; }
        public int Sessions { get; set; }
    }
}
