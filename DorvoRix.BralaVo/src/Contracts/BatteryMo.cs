/*
 * One battery: its name and a double-precision capacity value.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class BatteryMo
    {
        public string Name { get; set; }
        public double Capactiy { get; set; }
    }
}
