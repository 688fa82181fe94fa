using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Check-out from a vehicle; Persons and Unit are optional, and a null Unit does not restrict
    /// it to one unit.
    /// </summary>
    public class LeaveVehicleRequest
    {
        //<summary>
        // List of persons to check out (optional)
        //</summary>
        public List<long> Persons { get; set; }

        //<summary>
        // Coordinates of the check-out
        //</summary>
        public Coordinate Coordinate { get; set; }

        //<summary>
        // Optional, if provided only work in specific unit
        //</summary>
        public long? Unit { get; set; }
    }
}
