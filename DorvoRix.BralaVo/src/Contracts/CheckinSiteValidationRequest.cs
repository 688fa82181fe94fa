/*
 * Check-in tokens with a list of site ids to check.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class CheckinSiteValidationRequest
    {
        public List<string> CheckinTokens { get; set; }
        public List<long> Sites { get; set; }
    }
}
