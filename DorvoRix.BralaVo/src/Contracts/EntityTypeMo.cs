namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Entity types form a tree through ParentId; a null ParentId marks a root type.
    /// </summary>
    public class EntityTypeMo
    {
        //<summary>
        // EntityType id
        //</summary>
        public long Id { get; set; }

        //<summary>
        // EntityType  parent id
        //</summary>
        public long? ParentId { get; set; }

        //<summary>
        // The label
        //</summary>
        public string Label { get; set; }
    }
}
