using System;
using System.Net.Http;
using System.Threading.Tasks;
using DorvoRix.BralaVo;
using DorvoRix.Models;
using DorvoRix.Services.Login;
using DorvoRix.Tests.Server;
using IdentityModel.OidcClient;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Essentials;
using Xunit;

namespace DorvoRix.Tests.FrameworkServices
{
    [Collection("FrameworkServices")]
    public class LoginServiceTests : IClassFixture<BralaVoServerFixture>
    {
        private readonly BralaVoServerFixture server;

        public LoginServiceTests(BralaVoServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Plays the user in the browser: picks the account on the provider's sign-in page and hands
        /// the redirect back to the app.
        /// </summary>
        private static async Task SignInInBrowser(Task<LoginResult> signIn, string email)
        {
            string url = null;
            for (int i = 0; i < 200 && url == null && !signIn.IsCompleted; i++)
            {
                url = WebAuthenticator.SignInUrl;
                await Task.Delay(25);
            }

            Assert.True(url != null, signIn.IsCompleted ? "sign-in ended before the browser: " + (await signIn).Error : "no sign-in page");
            using (var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            {
                HttpResponseMessage page = await browser.GetAsync(url + "&login_hint=" + Uri.EscapeDataString(email));
                WebAuthenticator.GiveCallback(page.Headers.Location.ToString());
            }
        }

        [Fact]
        public async Task MicrosoftSignInGivesAnIdTokenTheBackEndAccepts()
        {
            string before = Environment.GetEnvironmentVariable(LoginService.ProviderAddressVariable);
            Environment.SetEnvironmentVariable(LoginService.ProviderAddressVariable, server.BaseUrl + "oidc/");
            try
            {
                var loginService = new LoginService();
                loginService.Initialize(new OpenIdConfigurationMo
                {
                    MicrosoftClientId = "time-app",
                    MicrosoftRedirectUrl = "msauth://com.draveren.timelogger/hash",
                    GoogleClientId = "time-app.apps.googleusercontent.com",
                    GoogleRedirectUrl = "com.googleusercontent.apps.time-app:/oauth2redirect"
                });

                Task<LoginResult> signIn = loginService.CreateMicrosoftToken();
                await SignInInBrowser(signIn, "anna@dorvorix.test");
                LoginResult result = await signIn;

                Assert.False(result.IsError, result.Error);
                IBralaVoLogin gateway = BralaVoServerFixture.Client(server.BaseUrl).GetRequiredService<IBralaVoLogin>();
                Assert.True(gateway.LoginOpenId(result.IdentityToken));
                Assert.Equal("anna", gateway.LoginIdentifier);
            }
            finally
            {
                Environment.SetEnvironmentVariable(LoginService.ProviderAddressVariable, before);
            }
        }
    }
}
