/*
 * Contact name, email and telephone strings with an optional avatar id.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class EntityContactInfo
    {
        public string Contact { get; set; }
        public string Email { get; set; }
        public string Telephone { get; set; }
        public long? AvatarId { get; set; }
    }
}
