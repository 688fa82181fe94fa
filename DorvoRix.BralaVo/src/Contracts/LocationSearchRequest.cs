namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Paged location search by address or name fragment.
    /// </summary>
    public class LocationSearchRequest : PagedRequest
    {
        //<summary>
        // Part of address or location name
        //</summary>
        public string Query { get; set; }
    }
}
