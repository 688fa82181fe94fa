/*
 * Drives LoginView's username-and-password sign-in through LoginViewModel, and checks the session
 * and stored login that result. The second factor, the choice among linked users and the OpenID
 * providers are covered too. Each test starts from FreshPhone. Form builds a filled-in view model,
 * and SignedIn waits until the person's home is open for the expected person, then returns the
 * stored login. OpenID tests point LoginService at the fixture's server through an environment
 * variable and put the old value back afterwards.
 */
using System;
using System.Linq;
using System.Net.Http;
using DorvoRix.Models;
using DorvoRix.Services.Login;
using Rg.Plugins.Popup.Services;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.ViewModels;
using Time.Views.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static DorvoRix.Tests.Time.CommissioningTests;
using static DorvoRix.Tests.Time.PersonJobsTests;
using static DorvoRix.Tests.Waits;

namespace DorvoRix.Tests.Time
{
    /// <summary>
    /// Signing in without a code on LoginView ("continue without code"): username and password,
    /// the second factor, linked users and the OpenID providers' stand-in.
    /// </summary>
    [Collection("Time")]
    public class LoginJobsTests : IDisposable
    {
        /// <summary>
        /// Kept for BaseUrl, the fixture's server address the OpenID test needs.
        /// </summary>
        private readonly TimeAppFixture time;

        public LoginJobsTests(TimeAppFixture time)
        {
            this.time = time;
            FreshPhone();
        }

        public void Dispose()
        {
            PopupNavigation.Instance.PopAllAsync(false).Wait();
        }

        private static LoginViewModel Form(string username, string password)
        {
            // The view model needs an INavigation; a bare ContentPage gives one.
            var form = new LoginViewModel(new ContentPage().Navigation);
            form.LvOptions.Username.Value = username;
            form.LvOptions.Password.Value = password;
            return form;
        }

        /// <summary>
        /// Polls both the route and the session's person, because the home page can open before the
        /// session's person is set.
        /// </summary>
        private static LoginModel SignedIn(long person)
        {
            Eventually(() => CommissioningTests.Location.Contains("PersonHomeView") && Session.Login?.RelatedPerson == person, $"person {person} signs in");
            return new LoginDao().SelectCurrentLoggedIn().Result;
        }

        [Fact]
        public void ContinueWithoutCodeOpensTheLogin()
        {
            new CommisioningCodeViewModel().LoginCommand.Execute(null);

            Eventually(() => CommissioningTests.Location.Contains("LoginView"), "the login opens");
        }

        [Fact]
        public void PasswordSignsInAndIsResumedAtTheNextStart()
        {
            // LoginType.NONE means username and password, with no external provider.
            Form("anna", "anna-2026").LoginCommand.Execute(LoginType.NONE);

            LoginModel stored = SignedIn(Anna);
            Assert.Equal(LoginValueType.USERNAME, stored.ValueType);
            Assert.Equal("Anna Peeters", stored.RelatedPersonName);
            // The signed-in session also carries the check-in permission.
            Assert.True(Session.CheckinPermission);

            Shell.Current.GoToAsync("//CommisioningCodeView").Wait();
            // Empty fields: on appearing, the form resumes the stored session rather than signing
            // in.
            var resumed = Form(null, null);
            resumed.OnAppearing();
            Eventually(() => CommissioningTests.Location.Contains("PersonHomeView") && !resumed.IsBusy, "the stored session resumes");
        }

        [Fact]
        public void WrongPasswordShowsTheError()
        {
            Form("anna", "wrong").LoginCommand.Execute(LoginType.NONE);

            Answer<ErrorLogin>();
            Assert.Null(Session.Login);
        }

        [Fact]
        public void SecondFactorIsAskedThenSignsIn()
        {
            var form = Form("bram", "bram-2026");
            form.LoginCommand.Execute(LoginType.NONE);
            // Right password but a second factor is on: the form asks for a one-time password and
            // no session starts yet.
            Eventually(() => form.LvOptions.HasTwoFactor && !form.IsBusy, "the one-time password is asked");
            Assert.Null(Session.Login);
            form.LvOptions.OneTimePassword.Value = "111111";
            form.LoginCommand.Execute(LoginType.NONE);
            // A wrong one-time password sets Error and frees the form; the session stays empty.
            Eventually(() => !string.IsNullOrEmpty(form.LvOptions.Error) && !form.IsBusy, "a wrong one-time password is refused and the form is back");

            form.LvOptions.OneTimePassword.Value = "424242";
            form.LoginCommand.Execute(LoginType.NONE);

            SignedIn(Bram);
        }

        [Fact]
        public void LinkedUserIsChosenThenSignsIn()
        {
            var form = Form("fleet", "fleet-2026");
            form.LoginCommand.Execute(LoginType.NONE);
            // This account links two users, so the form lists them and waits for a choice.
            Eventually(() => form.LvOptions.IsMultiUser && form.LvOptions.Users.Count == 2 && !form.IsBusy, "the linked users are listed");

            // Picking user 4 and continuing signs in as person 1006, which SignedIn checks.
            form.LvOptions.Users.Single(u => u.Id == 4).IsSelected = true;
            form.ContinueCommand.Execute(null);

            SignedIn(1006);
        }

        [Fact]
        public void OpenIdProvidersSignInThroughTheirPage()
        {
            // Saved so the finally block can restore the variable for later tests.
            string before = Environment.GetEnvironmentVariable(LoginService.ProviderAddressVariable);
            // The fixture's server answers the providers' pages under the oidc/ path.
            Environment.SetEnvironmentVariable(LoginService.ProviderAddressVariable, time.BaseUrl + "oidc/");
            try
            {
                // Each provider in turn, signing in a different person.
                foreach (var (type, email, person) in new[] { (LoginType.MICROSOFT, "frank@dorvorix.test", 1006L), (LoginType.GOOGLE, "anna@dorvorix.test", Anna) })
                {
                    // Reset between providers, so the second sign-in starts with no login.
                    FreshPhone();
                    Form(null, null).LoginCommand.Execute(type);
                    // SignInUrl is set once the login command opens the provider's page.
                    Eventually(() => WebAuthenticator.SignInUrl != null, $"{type}'s sign-in page opens");
                    // Redirects are not followed, so the response's Location header carries the
                    // callback address.
                    using (var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
                    {
                        // login_hint picks which user the provider signs in.
                        var page = browser.GetAsync(WebAuthenticator.SignInUrl + "&login_hint=" + Uri.EscapeDataString(email)).Result;
                        // Handing the callback back to the authenticator finishes the sign-in
                        // inside the app.
                        WebAuthenticator.GiveCallback(page.Headers.Location.ToString());
                    }

                    SignedIn(person);
                }
            }
            finally
            {
                // Runs even when a wait fails, so a test failure cannot leave the address changed.
                Environment.SetEnvironmentVariable(LoginService.ProviderAddressVariable, before);
            }
        }
    }
}
