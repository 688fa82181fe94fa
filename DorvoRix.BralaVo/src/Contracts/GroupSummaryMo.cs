using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Members may mix person, unit and entity ids, so an id alone does not say which kind it is.
    /// </summary>
    public class GroupSummaryMo
    {
        //<summary>
        // Group id
        //</summary>
        public long Id { get; set; }

        //<summary>
        // Which entities are member of this group? Note, this can be person id, unit id or entity id
        //</summary>
        public List<long> Members { get; set; }

        //<summary>
        // Group name
        //</summary>
        public string Name { get; set; }
    }
}
