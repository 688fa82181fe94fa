/*
 * One mobility entry: direction, role, and optional distance and duration, both doubles.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class MobilityItemMo
    {
        public Direction Direction { get; set; }
        public double? Distance { get; set; }
        public double? Duration { get; set; }
        public Role Role { get; set; }
    }
}
