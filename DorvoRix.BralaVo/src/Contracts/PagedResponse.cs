using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// TotalPages follows from TotalElements and PageSize; for example 25 elements at size 10 give
    /// 3 pages.
    /// </summary>
    public class PagedResponse<T>
    {
        //<summary>
        // Matching SearchValue
        //</summary>
        public string SearchValue { get; set; }

        //<summary>
        // Amount of records to receive in the response. Defaults to 10
        //</summary>
        public int PageSize { get; set; }

        //<summary>
        // Offset
        //</summary>
        public int PageNumber { get; set; }

        //<summary>
        // Total Amount Pages
        //</summary>
        public int TotalPages { get; set; }

        //<summary>
        // Total Elements found
        //</summary>
        public int TotalElements { get; set; }

        //<summary>
        // Elements of the specific type
        //</summary>
        public List<T> Elements { get; set; }
    }
}
