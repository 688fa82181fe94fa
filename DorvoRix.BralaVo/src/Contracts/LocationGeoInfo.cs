namespace DorvoRix.BralaVo.Contracts
{
    //<summary>
    // Geographical information of a location
    //</summary>
    public class LocationGeoInfo
    {
        //<summary>
        // The name of the location
        //</summary>
        public string Description { get; set; }

        //<summary>
        // Id of the location
        //</summary>
        public long LocationId { get; set; }

        //<summary>
        // When not using a GeoJson, you can use the geo coordinate to denote a location
        //</summary>
        public Coordinate Coordinate { get; set; }

        //<summary>
        // When not using a simple geo coordinate, you can define a Json containing the circle or polygon coordinates for this location
        //</summary>
        public string GeoJson { get; set; }

        //<summary>
        // The color label for the geo object in case it is a polygon or circle (use HTML hex color code)
        //</summary>
        public string Color { get; set; }
    }
}
