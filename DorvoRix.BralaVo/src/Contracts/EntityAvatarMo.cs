/*
 * Avatar bytes keyed by entity id.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class EntityAvatarMo
    {
        public long EntityId { get; set; }
        public byte[] Data { get; set; }
    }
}
