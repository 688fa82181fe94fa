/*
 * One asset search row: id, description texts, a sub-type flag, an optional last location id, a
 * colour string, counters and two meter flags.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class AssetSearchResult
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public string TypeDescription { get; set; }
        public bool HasSubTypes { get; set; }
        /// <summary>
        /// Null when no last location id is given, while Id and both counters read 0 when unset.
        /// </summary>
        public long? LastCostStockLocation { get; set; }
        public string UnitStatusColor { get; set; }
        public long NrOverdueEvents { get; set; }
        public long NrOpenDamages { get; set; }
        public bool HasOdometer { get; set; }
        public bool HasOperationHours { get; set; }
    }
}
