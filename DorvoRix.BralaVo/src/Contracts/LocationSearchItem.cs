namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// locationId is null when the result is an address without a stored location; the lower-case
    /// name is used as it stands.
    /// </summary>
    public class LocationSearchItem
    {
        //<summary>
        // Address of this location
        //</summary>
        public Address Address { get; set; }

        //<summary>
        // Id of the found location
        //</summary>
        public long? locationId { get; set; }

        //<summary>
        // Position of this location
        //</summary>
        public Coordinate Coordinate { get; set; }

        //<summary>
        // Description of this location
        //</summary>
        public string Description { get; set; }
    }
}
