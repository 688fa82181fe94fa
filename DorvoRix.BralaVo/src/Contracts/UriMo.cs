using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Uri.
    /// </summary>
    public class UriMo
    {
        /// <summary>
        /// Uri.
        /// </summary>
        public string uri { get; set; }
    }
}
