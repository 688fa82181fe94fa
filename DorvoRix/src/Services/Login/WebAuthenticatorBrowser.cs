using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient.Browser;
using Xamarin.Essentials;

namespace DorvoRix.Services.Login
{
    /// <summary>
    /// OidcClient's browser step on the phone: Xamarin.Essentials' WebAuthenticator opens the
    /// provider's sign-in page and returns the parameters of the redirect to the app.
    /// </summary>
    public class WebAuthenticatorBrowser : IBrowser
    {
        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            try
            {
                WebAuthenticatorResult result = await WebAuthenticator.AuthenticateAsync(new Uri(options.StartUrl), new Uri(options.EndUrl));

                string query = string.Join("&", result.Properties.Select(p => $"{Uri.EscapeDataString(p.Key)}={Uri.EscapeDataString(p.Value)}"));

                return new BrowserResult
                {
                    ResultType = BrowserResultType.Success,
                    Response = options.EndUrl + "?" + query
                };
            }
            catch (TaskCanceledException)
            {
                return new BrowserResult
                {
                    ResultType = BrowserResultType.UserCancel
                };
            }
        }
    }
}
