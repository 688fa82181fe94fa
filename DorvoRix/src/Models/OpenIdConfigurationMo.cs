namespace DorvoRix.Models
{
    /// <summary>
    /// The Google and Microsoft sign-in clients the login service uses.
    /// </summary>
    public class OpenIdConfigurationMo
    {
        public string GoogleClientId { get; set; }

        public string GoogleRedirectUrl { get; set; }

        public string MicrosoftClientId { get; set; }

        public string MicrosoftRedirectUrl { get; set; }
    }
}
