/*
 * Hour and minute held as separate integers, with no range enforced here.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class TimeData
    {
        public int Hour { get; set; }
        public int Minute { get; set; }
    }
}
