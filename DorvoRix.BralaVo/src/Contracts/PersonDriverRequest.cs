namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Marks a person as driver of a unit, with the check-in coordinate.
    /// </summary>
    public class PersonDriverRequest
    {
        //<summary>
        // The person to mark as driver
        //</summary>
        public PersonIdentificationMo Person { get; set; }

        //<summary>
        // The vehicle the person is driving
        //</summary>
        public long Unit { get; set; }

        //<summary>
        // Coordinates of the check-in
        //</summary>
        public Coordinate Coordinate { get; set; }
    }
}
