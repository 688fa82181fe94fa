namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Locked means work hours are blocked by the pin-code policy.
    /// </summary>
    public class PersonLockedStatus
    {
        //<summary>
        // True if affected person is locked from work hours due to the implemented pin-code policy
        //</summary>
        public bool Locked { get; set; }

        //<summary>
        // The affected persons
        //</summary>
        public long PersonId { get; set; }
    }
}
