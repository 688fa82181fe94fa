namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Person id and name.
    /// </summary>
    public class PersonMo
    {
        //<summary>
        // ID of the person
        //</summary>
        public long PersonId { get; set; }

        //<summary>
        // The first name of the person
        //</summary>
        public string FirstName { get; set; }

        //<summary>
        // The last name of the person
        //</summary>
        public string LastName { get; set; }
    }
}
