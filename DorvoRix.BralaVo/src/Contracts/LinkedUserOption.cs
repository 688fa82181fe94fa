namespace DorvoRix.BralaVo.Contracts
{
    //<summary>
    // A linked user that can be selected by a user
    //</summary>
    public class LinkedUserOption
    {
        //<summary>
        // The user id
        //</summary>
        public long Id { get; set; }

        //<summary>
        // The customer that owns this user
        //</summary>
        public string Customer { get; set; }

        //<summary>
        // The user description
        //</summary>
        public string Description { get; set; }

        //<summary>
        // The user permission profile
        //</summary>
        public string Profile { get; set; }
    }
}
