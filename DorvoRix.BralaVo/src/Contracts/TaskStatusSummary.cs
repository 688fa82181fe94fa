/*
 * Task counts per state, from sending through expired, each held as an int.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class TaskStatusSummary
    {
        public int TotalSending { get; set; }
        public int TotalUnread { get; set; }
        public int TotalRead { get; set; }
        public int TotalStarted { get; set; }
        public int TotalArrived { get; set; }
        public int TotalDone { get; set; }
        public int TotalRejected { get; set; }
        public int TotalScheduled { get; set; }
        public int TotalExpired { get; set; }
    }
}
