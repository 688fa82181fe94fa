/*
 * Stock keeping unit with id, the owning consumable's id and name, description, code, amount,
 * optional cost, and an optional entity type with its description.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class StockKeepingUnitMo
    {
        public long Id { get; set; }
        public long Consumable { get; set; }
        public string ConsumableName { get; set; }
        public string Description { get; set; }
        public string Code { get; set; }
        public int Amount { get; set; }
        public double? Cost { get; set; }
        public long? EntityType { get; set; }
        public string EntityTypeDescription { get; set; }
    }
}
