/*
 * A string value paired with the identifier type it belongs to.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class Identifier
    {
        public IdentifierType Type { get; set; }
        public string Value { get; set; }
    }
}
