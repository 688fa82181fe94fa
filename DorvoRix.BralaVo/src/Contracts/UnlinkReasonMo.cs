using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Reason for unlinking a tag from a unit.
    /// </summary>
    public class UnlinkReasonMo
    {
        /// <summary>
        /// Reason key.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Reason translation.
        /// </summary>
        public string Translation { get; set; }
    }
}
