using System;

namespace Enrollment.Models
{
    /// <summary>
    /// A scanned asset that stands at another location: offer a transfer, or go on with the scan.
    /// </summary>
    public class ScanBehaviourModel
    {
        public bool TransferOption { get; set; }

        public Action<bool> ContinueAction { get; set; }

        public long AssetId { get; set; }

        public string AssetDescription { get; set; }

        public long? SourceLocation { get; set; }

        public string SourceLocationDescription { get; set; }
    }
}
