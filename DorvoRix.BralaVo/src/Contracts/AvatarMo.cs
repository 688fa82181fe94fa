/*
 * Avatar image bytes paired with a description string.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class AvatarMo
    {
        public byte[] Data { get; set; }
        public string Description { get; set; }
    }
}
