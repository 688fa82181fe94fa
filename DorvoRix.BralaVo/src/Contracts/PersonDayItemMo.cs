/*
 * One person's figures for a day: first and last name, a locked flag, and work, pause and mobility
 * hours and mobility distance, all doubles.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class PersonDayItemMo
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool Locked { get; set; }
        public double MobilityDistance { get; set; }
        public double MobilityHours { get; set; }
        public double PauseHours { get; set; }
        public long PersonId { get; set; }
        public double WorkHours { get; set; }
    }
}
