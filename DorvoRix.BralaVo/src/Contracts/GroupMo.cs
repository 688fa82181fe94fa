namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Group id and description pair.
    /// </summary>
    public class GroupMo
    {
        //<summary>
        // Group id
        //</summary>
        public long Id { get; set; }

        //<summary>
        // Group description
        //</summary>
        public string Description { get; set; }
    }
}
