/*
 * Login capability flags, which Json.NET reads from the two_factor and multi_user JSON keys.
 */
using Newtonsoft.Json;

namespace DorvoRix.BralaVo
{
    public class LoginOptions
    {
        [JsonProperty("two_factor")]
        public bool HasTwoFactor { get; set; }
        [JsonProperty("multi_user")]
        public bool IsMultiUser { get; set; }
    }
}
