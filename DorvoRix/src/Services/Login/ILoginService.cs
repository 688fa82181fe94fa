/*
 * Login contract. Initialize takes an OpenID configuration, the Google and Microsoft methods
 * return IdentityModel LoginResults, and CreateOidcClient builds an OidcClient from explicit
 * endpoints with an optional client secret.
 */
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using DorvoRix.Models;
using DorvoRix.Services.DevicePermission;

namespace DorvoRix.Services.Login
{
    public interface ILoginService
    {
        Task<LoginResult> CreateGoogleToken();

        Task<LoginResult> CreateMicrosoftToken();
        OidcClient CreateOidcClient(string authorityUrl, string clientId, string scope, string redirectUrl, string issuerName, string tokenEndpoint, string authorizeEndpoint, string userInfoEndPoint, string clientSecret = null);

        void Initialize(OpenIdConfigurationMo configuration);
    }
}
