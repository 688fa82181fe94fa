namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Driver and passenger rights of a person.
    /// </summary>
    public class PersonStatusConfig
    {
        //<summary>
        // The person
        //</summary>
        public PersonIdentificationMo Person { get; set; }

        //<summary>
        // Can user assign himself as a driver?
        //</summary>
        public bool CanBeDriver { get; set; }

        //<summary>
        // Can you change somehow the passenger driver status?
        //</summary>
        public bool CanChangePassengerDriver { get; set; }
    }
}
