using DorvoRix.BralaVo.Contracts;

namespace Time.Models
{
    /// <summary>
    /// One person of a time identification and the role in which it was registered.
    /// </summary>
    public class PersonIdentification
    {
        public long? Person { get; set; }
        public PersonRoleType? RoleType { get; set; }
    }
}
