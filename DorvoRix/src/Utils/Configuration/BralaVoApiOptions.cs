/*
 * Groups three parallel sets of base URL, client id and client secret strings: one unsuffixed, one
 * with the Test suffix and one with the Acceptance suffix.
 */
namespace DorvoRix.Utils.Configuration
{
    /// <summary>
    /// None of these properties has a default or validation, so any unset one stays null.
    /// </summary>
    public class BralaVoApiOptions
    {
        public string BaseUrl { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string BaseUrlTest { get; set; }
        public string ClientIdTest { get; set; }
        public string ClientSecretTest { get; set; }
        public string BaseUrlAcceptance { get; set; }
        public string ClientIdAcceptance { get; set; }
        public string ClientSecretAcceptance { get; set; }
    }
}
