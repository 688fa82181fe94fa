/*
 * Adds a string IdentifierValue to the fields inherited from TimeIdentificationMo.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class AdHocCheckinRequest : TimeIdentificationMo
    {
        public string IdentifierValue { get; set; }
    }
}
