/*
 * Request body for saving an asset: the unit id, a name, three optional avatar ids and a list of
 * custom field values.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class AssetSaveRequest
    {
        public long UnitId { get; set; }
        public string Name { get; set; }
        public long? AvatarSmall { get; set; }
        public long? AvatarMedium { get; set; }
        public long? AvatarLarge { get; set; }
        public List<CustomFieldSaveMo> CustomFields { get; set; }
    }
}
