/*
 * Check-in state query by item ids, tokens, Limosas strings and a social security number string.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class CheckinStateRequest
    {
        public List<long> CheckinItemIds { get; set; }
        public List<string> CheckinTokens { get; set; }
        public List<string> Limosas { get; set; }
        public string SocialSecurityNumber { get; set; }
    }
}
