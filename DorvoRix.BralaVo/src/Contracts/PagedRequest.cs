namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Null PageSize means 10 and null PageNumber means 0, so a request with neither set returns
    /// the first 10 records.
    /// </summary>
    public class PagedRequest
    {
        //<summary>
        // Amount of records to receive in the response. Defaults to 10
        //</summary>
        public int? PageSize { get; set; }

        //<summary>
        // Offset, default = 0
        //</summary>
        public int? PageNumber { get; set; }

        //<summary>
        // Sorting specified as string. Examples: Name asc, Distance asc
        //</summary>
        public SortOrder SortOrder { get; set; }
    }
}
