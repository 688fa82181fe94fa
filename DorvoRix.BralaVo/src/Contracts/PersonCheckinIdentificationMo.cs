namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Check-in of a person at a site; Site is a location id.
    /// </summary>
    public class PersonCheckinIdentificationMo
    {
        //<summary>
        // The person
        //</summary>
        public PersonIdentificationMo Person { get; set; }

        //<summary>
        // Location where the check-in is happening
        //</summary>
        public long Site { get; set; }
    }
}
