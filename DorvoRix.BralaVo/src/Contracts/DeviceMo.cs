/*
 * A device id and type, with an optional unit id and unit name.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class DeviceMo
    {
        public long DeviceId { get; set; }
        public string DeviceType { get; set; }
        public long? UnitId { get; set; }
        public string UnitName { get; set; }
    }
}
