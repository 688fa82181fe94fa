/*
 * Builds a tag scan result from a consumable, marking it as linked with the consumable link type
 * whenever the consumable's code is non-null.
 */
using Enrollment.Models;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Utils.Mapping
{
    public class ConsumableMoToTagScanResult : IMapper<ConsumableMo, TagScanResult>
    {
        public TagScanResult Map(ConsumableMo from, TagScanResult to = null)
        {
            if (to == null)
            {
                to = new TagScanResult();
            }

            // Replaces any TagInfoResponse already set on a passed-in result.
            to.TagInfoResponse = new TagInfoResponse()
            { 
                Consumable = from,
                LinkedItemType = LinkType.CONSUMABLE,
                Linked = from.Code != null
            };
            
            to.Value = from.Code;
            
            return to;
        }
    }
}
