namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// A person is given either by id or by role; both fields are nullable.
    /// </summary>
    public class PersonIdentificationMo
    {
        //<summary>
        // Specify person by id
        //</summary>
        public long? Person { get; set; }

        //<summary>
        // Specify person by role
        //</summary>
        public PersonRoleType? RoleType { get; set; }
    }
}
