namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Minimal id and name pair; Description holds the entity name, and PersonSummaryMo extends
    /// this type.
    /// </summary>
    public class EntitySummaryMo
    {
        //<summary>
        // Entity id
        //</summary>
        public long Id { get; set; }

        //<summary>
        // Entity name
        //</summary>
        public string Description { get; set; }
    }
}
