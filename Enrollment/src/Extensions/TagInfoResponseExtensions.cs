/*
 * Reads a tag lookup response to find what the tag links to and whether it meets the condition
 * checked by IsNotActive.
 */
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Extensions
{
    public static class TagInfoResponseExtensions
    {
        public static LinkTargetType ToLinkTargetType(this TagInfoResponse tagInfoResponse)
        {
            // Unit wins over Consumable when both are set; when neither is set, the result is SKU.
            if (tagInfoResponse.Unit != null) return LinkTargetType.ASSET;
            
            return tagInfoResponse.Consumable != null
                ? LinkTargetType.CONSUMABLE
                : LinkTargetType.SKU;
        }

        public static bool IsNotActive(this TagInfoResponse tagInfoResponse)
        {
            // True when a config update is allowed or a target firmware or CRC is set, and the tag
            // has reported no configuration or no battery. For example, CanUpdateConfig true with
            // an empty CurrentBattery gives true.
            return (tagInfoResponse.CanUpdateConfig
                    || tagInfoResponse.TargetFirmwareVersion.HasValue
                    || tagInfoResponse.TargetConfigurationCrc.HasValue)
                   && (string.IsNullOrEmpty(tagInfoResponse.CurrentConfiguration)
                       || string.IsNullOrEmpty(tagInfoResponse.CurrentBattery));
        }
    }
}
