using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Body of the oauth/token reply, kept as the session's current token. Read with the default
    /// serializer settings, so the wire names are given here.
    /// </summary>
    public class Token
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }
        [JsonProperty("user_id")]
        public long? UserId { get; set; }
        [JsonProperty("login_identifier")]
        public string LoginIdentifier { get; set; }
    }
}
