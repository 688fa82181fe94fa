/*
 * Speed statistics: average and maximum speed, a percentage, and double-valued figures for no
 * violation and for ten, twenty, thirty and thirty-plus violation bands.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class SpeedProfileMo
    {
        public int AvgSpeed { get; set; }
        public int MaxSpeed { get; set; }
        public double NoViolation { get; set; }
        public int Percentage { get; set; }
        public double TenViolation { get; set; }
        public double ThirtyPlusViolation { get; set; }
        public double ThirtyViolation { get; set; }
        public double TwentyViolation { get; set; }
    }
}
