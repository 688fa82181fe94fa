/*
 * Check-in tokens sent with one scanned registration id string.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class CheckinSiteScanRequest
    {
        public List<string> CheckinTokens { get; set; }
        public string RszRegistrationId { get; set; }
    }
}
