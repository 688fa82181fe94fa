/*
 * Identifies an entity by id and search entity type, with optional location and unit types.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class EntityDetailRequest
    {
        public long Id { get; set; }
        public SearchEntityType SearchEntityType { get; set; }
        public SearchLocationType? SearchLocationType { get; set; }
        public SearchUnitType? SearchUnitType { get; set; }
    }
}
