using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    // Class provides position info
    public class EntityPositionInfo
    {
        //<summary>
        // Coordinates of the current position.
        //</summary>
        public Coordinate Coordinate { get; set; }

        //<summary>
        // Street name, number, postal code and city of the current position.
        //</summary>
        public string Address { get; set; }

        //<summary>
        // Locations at the current position (key id, value name);
        //</summary>
        public Dictionary<long, string> Locations { get; set; }
    }
}
