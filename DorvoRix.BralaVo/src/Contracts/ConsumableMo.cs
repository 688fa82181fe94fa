/*
 * Consumable record: id, optional type id and description, code, optional cost, stock keeping
 * units, custom fields, three avatar ids and two stock counts.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class ConsumableMo
    {
        public long Id { get; set; }
        public long? EntityType { get; set; }
        public string EntityTypeDescription { get; set; }
        public string Description { get; set; }
        public string Code { get; set; }
        public double? Cost { get; set; }
        public List<StockKeepingUnitMo> StockKeepingUnits { get; set; }
        public List<CustomFieldMo> CustomFields { get; set; }
        public long? AvatarSmall { get; set; }
        public long? AvatarMedium { get; set; }
        public long? AvatarLarge { get; set; }
        /// <summary>
        /// Both stock counts are nullable, so null means no count was supplied, which differs from
        /// a count of zero.
        /// </summary>
        public int? NrInStockCurrentLocation { get; set; }
        public int? NrInStockOtherLocations { get; set; }
    }
}
