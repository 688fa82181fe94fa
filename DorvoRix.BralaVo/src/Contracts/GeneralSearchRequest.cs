namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Paged search over all entity kinds; the unit and location type filters only make sense for a
    /// matching SearchEntityType.
    /// </summary>
    public class GeneralSearchRequest : PagedRequest
    {
        //<summary>
        // Search query string
        //</summary>
        public string Query { get; set; }

        //<summary>
        // Filter one of the search types
        //</summary>
        public SearchEntityType? SearchEntityType { get; set; }

        //<summary>
        // More detailed filter for the unit type (depends)
        //</summary>
        public SearchUnitType? SearchUnitType { get; set; }

        //<summary>
        // More detailed filter for the location type (depends)
        //</summary>
        public SearchLocationType? SearchLocationType { get; set; }

        //<summary>
        // Search on the name only
        //</summary>
        public bool OnlyName { get; set; }

        //<summary>
        // Filter by location or unit type for locations and units.
        //</summary>
        public long? EntityTypeId { get; set; }

        //<summary>
        // Filter by group
        //</summary>
        public long? GroupId { get; set; }

        //<summary>
        // Filter specific live tracking filter
        //</summary>
        public long? LiveTrackingFilter { get; set; }

        //<summary>
        // Return only entities with communication capabilities
        //</summary>
        public bool OnlyEntitiesWithCommunication { get; set; }
    }
}
