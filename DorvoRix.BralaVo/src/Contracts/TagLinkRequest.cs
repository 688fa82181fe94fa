/*
 * Links a scanned tag to a target given by type and id, with an optional scan target, an
 * identifier type, a tool name and a switch to override a soft limit.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class TagLinkRequest
    {
        public AssetInfoScanType ScanType { get; set; }
        public string ScanValue { get; set; }
        public ScanTarget? ScanTarget { get; set; }
        public LinkTargetType TargetType { get; set; }
        public long TargetId { get; set; }
        public bool OverrideSoftLimit { get; set; }
        public TagIdentifierType IdentifierType { get; set; }
        public string ToolName { get; set; }
    }
}
