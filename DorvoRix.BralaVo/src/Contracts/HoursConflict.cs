/*
 * One conflict linking a person and project, optionally an activity, to a reason.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class HoursConflict
    {
        public long? Activity { get; set; }
        public long Person { get; set; }
        public long Project { get; set; }
        public Reason Reason { get; set; }
    }
}
