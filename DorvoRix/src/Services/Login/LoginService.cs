using System;
using System.Threading.Tasks;
using DorvoRix.Models;
using IdentityModel.Jwk;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;

namespace DorvoRix.Services.Login
{
    /// <summary>
    /// Signs in with Google or Microsoft (OpenID Connect, authorization code with PKCE, through
    /// OidcClient). The sign-in page runs in the system browser (WebAuthenticatorBrowser); the
    /// result holds the identity token the app hands to the back end's openid grant.
    /// </summary>
    public class LoginService : ILoginService
    {
        /// <summary>
        /// Names the address under which stand-in providers serve google/ and microsoft/ (e.g.
        /// http://127.0.0.1:5080/oidc/), for runs without the real providers; unset, the real Google
        /// and Microsoft endpoints are used.
        /// </summary>
        public const string ProviderAddressVariable = "DORVORIX_OPENID";

        private const string GoogleAuthority = "https://accounts.google.com";
        private const string GoogleAuthorizeEndpoint = "https://accounts.google.com/o/oauth2/v2/auth";
        private const string GoogleTokenEndpoint = "https://oauth2.googleapis.com/token";
        private const string GoogleUserInfoEndpoint = "https://openidconnect.googleapis.com/v1/userinfo";

        private const string MicrosoftAuthority = "https://login.microsoftonline.com/common/v2.0";
        private const string MicrosoftAuthorizeEndpoint = "https://login.microsoftonline.com/common/oauth2/v2.0/authorize";
        private const string MicrosoftTokenEndpoint = "https://login.microsoftonline.com/common/oauth2/v2.0/token";
        private const string MicrosoftUserInfoEndpoint = "https://graph.microsoft.com/oidc/userinfo";

        private const string Scope = "openid profile email";

        private OpenIdConfigurationMo configuration;

        public void Initialize(OpenIdConfigurationMo configuration)
        {
            this.configuration = configuration;
        }

        public async Task<LoginResult> CreateGoogleToken()
        {
            EnsureInitialized();

            string standIn = StandInProvider("google");
            OidcClient client = standIn == null
                ? CreateOidcClient(GoogleAuthority, configuration.GoogleClientId, Scope, configuration.GoogleRedirectUrl,
                    GoogleAuthority, GoogleTokenEndpoint, GoogleAuthorizeEndpoint, GoogleUserInfoEndpoint)
                : CreateOidcClient(standIn, configuration.GoogleClientId, Scope, configuration.GoogleRedirectUrl,
                    standIn, standIn + "/token", standIn + "/authorize", standIn + "/userinfo");

            return await client.LoginAsync(new LoginRequest());
        }

        public async Task<LoginResult> CreateMicrosoftToken()
        {
            EnsureInitialized();

            string standIn = StandInProvider("microsoft");
            OidcClient client = standIn == null
                ? CreateOidcClient(MicrosoftAuthority, configuration.MicrosoftClientId, Scope, configuration.MicrosoftRedirectUrl,
                    MicrosoftAuthority, MicrosoftTokenEndpoint, MicrosoftAuthorizeEndpoint, MicrosoftUserInfoEndpoint)
                : CreateOidcClient(standIn, configuration.MicrosoftClientId, Scope, configuration.MicrosoftRedirectUrl,
                    standIn, standIn + "/token", standIn + "/authorize", standIn + "/userinfo");

            return await client.LoginAsync(new LoginRequest());
        }

        /// <summary>
        /// The provider is described here rather than discovered, so sign-in needs no discovery
        /// round trip; the user info is not loaded, as the app only needs the identity token. The
        /// key set stays empty: OidcClient checks no token signature by default, and the token's
        /// signature is checked by the back end's openid grant, which it is for.
        /// </summary>
        public OidcClient CreateOidcClient(string authorityUrl, string clientId, string scope, string redirectUrl, string issuerName, string tokenEndpoint, string authorizeEndpoint, string userInfoEndPoint, string clientSecret = null)
        {
            var options = new OidcClientOptions
            {
                Authority = authorityUrl,
                ClientId = clientId,
                ClientSecret = clientSecret,
                Scope = scope,
                RedirectUri = redirectUrl,
                Browser = new WebAuthenticatorBrowser(),
                LoadProfile = false,
                ProviderInformation = new ProviderInformation
                {
                    IssuerName = issuerName,
                    AuthorizeEndpoint = authorizeEndpoint,
                    TokenEndpoint = tokenEndpoint,
                    UserInfoEndpoint = userInfoEndPoint,
                    KeySet = new JsonWebKeySet()
                }
            };

            return new OidcClient(options);
        }

        /// <summary>
        /// The stand-in provider's address (its issuer), or null when the real providers are used.
        /// </summary>
        private static string StandInProvider(string provider)
        {
            string address = Environment.GetEnvironmentVariable(ProviderAddressVariable);
            return string.IsNullOrWhiteSpace(address) ? null : address.TrimEnd('/') + "/" + provider;
        }

        private void EnsureInitialized()
        {
            if (configuration == null)
            {
                throw new InvalidOperationException("LoginService is not initialized; call Initialize with the OpenID configuration first.");
            }
        }
    }
}
