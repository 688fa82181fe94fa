/*
 * Pairs an OfflineData snapshot with full lists next to it: consumables, assets, entity types,
 * locations, persons and units, plus separate group summaries for locations, persons, units, cost
 * locations and stock locations.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class OfflineDataWrapper
    {
        public OfflineData OfflineData { get; set; }
        public List<ConsumableMo> Consumables { get; set; }
        public List<UnitMo> Assets { get; set; }
        public List<EntityTypeMo> EntityTypes { get; set; }
        public List<EntitySummaryMo> Locations { get; set; }
        public List<GroupSummaryMo> LocationGroups { get; set; }
        public List<PersonSummaryMo> Persons { get; set; }
        public List<GroupSummaryMo> PersonGroups { get; set; }
        public List<UnitEntitySummaryMo> Units { get; set; }
        public List<GroupSummaryMo> UnitsGroups { get; set; }
        public List<GroupSummaryMo> CostLocationGroups { get; set; }
        public List<GroupSummaryMo> StockLocationGroups { get; set; }
    }
}
