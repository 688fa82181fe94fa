using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Paged response that also reports input tokens that could not be converted to ids.
    /// </summary>
    public class InvalidKeysPagedResponse<T> : PagedResponse<T>
    {
        //<summary>
        // List of tokens that could not be converted to ids
        //</summary>
        public List<string> InvalidTokens { get; set; }
    }
}
