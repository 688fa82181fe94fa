/*
 * Editable consumable fields, like ConsumableMo but without id, stock data or type description. It
 * adds an overrideSoftLimit flag.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class ConsumableUpdateRequest
    {
        public long? EntityType { get; set; }
        public string Description { get; set; }
        public string Code { get; set; }
        public double? Cost { get; set; }
        public List<CustomFieldSaveMo> CustomFields { get; set; }
        public long? AvatarSmall { get; set; }
        public long? AvatarMedium { get; set; }
        public long? AvatarLarge { get; set; }
        /// <summary>
        /// Under Newtonsoft's default naming, the JSON key is the lower-case overrideSoftLimit
        /// exactly as written.
        /// </summary>
        public bool overrideSoftLimit { get; set; }
    }
}
