namespace Enrollment.Models
{
    /// <summary>
    /// What the asset or consumable search is opened for, and the scanned tag it may link.
    /// </summary>
    public class AssetSearchEntity
    {
        public SearchBehaviour Behaviour { get; set; }

        public TagScanResult TagScanResult { get; set; }

        public bool ShowUnlinkedOnly { get; set; }
    }
}
