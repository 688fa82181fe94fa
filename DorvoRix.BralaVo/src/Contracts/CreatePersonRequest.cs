/*
 * New person data: names, an optional identifier type with its value string, and a pincode string.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class CreatePersonRequest
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public PersonIdentifierType? IdentifierType { get; set; }
        public string IdentifierValue { get; set; }
        public string Pincode { get; set; }
    }
}
