using DorvoRix.BralaVo.Contracts;

namespace Time.Models
{
    /// <summary>
    /// The latest check-in of the signed-in person and how many there were today.
    /// </summary>
    public class CurrentCheckinState
    {
        public long? LastCheckinId { get; set; }
        public string LastCheckinSite { get; set; }
        public CheckinState LastCheckinState { get; set; }
        public int TotalCheckins { get; set; }
    }
}
