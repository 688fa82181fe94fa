/*
 * Default custom field value for one unit, with an optional entity id.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class CustomFieldDefaultValueMo
    {
        public long UnitId { get; set; }
        public string Value { get; set; }
        public long? EntityId { get; set; }
    }
}
