/*
 * Unlinks a scanned tag from a target, with a nullable scan target and target id, plus an unlink
 * reason and comment.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class TagUnlinkRequest
    {
        public AssetInfoScanType ScanType { get; set; }
        public string ScanValue { get; set; }
        public ScanTarget? ScanTarget { get; set; }
        public long? TargetId { get; set; }
        public LinkTargetType TargetType { get; set; }
        public string UnlinkReason { get; set; }
        public string UnlinkReasonComment { get; set; }
    }
}
