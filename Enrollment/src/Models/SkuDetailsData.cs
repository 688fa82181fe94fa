namespace Enrollment.Models
{
    /// <summary>
    /// Opens the SKU details: the SKU, whether it is added or edited, and the consumable and tag
    /// scans it belongs to.
    /// </summary>
    public class SkuDetailsData
    {
        public DetailsSkuModel Sku { get; set; }

        public PageFlow PageFlow { get; set; }

        public TagScanResult ConsumableResult { get; set; }

        public TagScanResult TagScanResult { get; set; }
    }
}
