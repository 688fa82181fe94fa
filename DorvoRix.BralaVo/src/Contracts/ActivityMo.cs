/*
 * Plain model of an activity with a numeric Id and a Description.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class ActivityMo
    {
        public string Description { get; set; }
        public long Id { get; set; }
    }
}
