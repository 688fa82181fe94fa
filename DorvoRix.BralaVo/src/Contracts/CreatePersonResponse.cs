/*
 * Id and name of the created person.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class CreatePersonResponse
    {
        public long PersonId { get; set; }
        public string Name { get; set; }
    }
}
