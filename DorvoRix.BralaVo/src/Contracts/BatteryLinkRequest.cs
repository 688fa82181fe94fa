/*
 * A battery name with an optional unit id and an optional device id.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class BatteryLinkRequest
    {
        public long? UnitId { get; set; }
        public long? DeviceId { get; set; }
        public string BatteryName { get; set; }
    }
}
