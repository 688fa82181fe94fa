/*
 * Entity type and format alongside a list of EntityAvatarMo entries.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class EntityAvatarBatchResponse
    {
        public GroupType EntityType { get; set; }
        public AvatarFormatMo Format { get; set; }
        public List<EntityAvatarMo> EntityAvatars { get; set; }
    }
}
