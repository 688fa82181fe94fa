/*
 * Entity type reference pairing an id with its description.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class SingleEntityTypeMo
    {
        public long Id { get; set; }
        public string Description { get; set; }
    }
}
