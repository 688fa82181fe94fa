/*
 * Paged asset search filter. It inherits paging from PagedRequest and adds a text query, optional
 * id filters, a category, a scan value and switches.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class AssetSearchRequest : PagedRequest
    {
        public string Query { get; set; }
        public long? EntityTypeId { get; set; }
        public bool OnlyAssetUnits { get; set; }
        public bool OnlyUnlinked { get; set; }
        public long? CostStockLocationFilter { get; set; }
        public bool SearchNameOnly { get; set; }
        public long? ScheduleId { get; set; }
        public UnitCategory Category { get; set; }
        public string ScanValue { get; set; }
        /// <summary>
        /// The four Query* switches start as true, so they stay on unless a caller or the
        /// deserializer sets them to false.
        /// </summary>
        public bool QueryAssets { get; set; } = true;
        public bool QueryTypes { get; set; } = true;
        public bool QueryAttributes { get; set; } = true;
        public bool QueryStatus { get; set; } = true;
    }
}
