/*
 * Asks for avatars of many entity ids of one GroupType in one AvatarFormatMo format.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class EntityAvatarBatchRequest
    {
        public List<long> EntityIds { get; set; }
        public GroupType EntityType { get; set; }
        public AvatarFormatMo Format { get; set; }
    }
}
