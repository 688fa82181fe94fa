namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Paged entity search; nullable filters left null apply no filtering on that criterion.
    /// </summary>
    public class EntitySearchRequest : PagedRequest
    {
        //<summary>
        // Search query string
        //</summary>
        public string Query { get; set; }

        //<summary>
        // Filter by location or unit type for locations and units.
        //</summary>
        public long? EntityTypeId { get; set; }

        //<summary>
        // Filter by group
        //</summary>
        public long? GroupId { get; set; }
        //<summary>
        // Return only entities that match the filter applications associated with the api key
        //</summary>
        public bool? FilterApplicationToken { get; set; }
    }
}
