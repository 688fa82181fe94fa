/*
 * Runs Eco's login, day, route and popup view models against the back end that the shared
 * EcoAppFixture starts, using the services from Eco.App.ServiceProvider. All tests in the Eco
 * collection share one fixture and run one at a time. The constructor therefore clears the
 * gateway's token, SecureStorage and Preferences before each test, and Dispose pops every popup
 * afterwards. ICommand.Execute returns before the command's work ends, so those outcomes are
 * checked through Eventually, while awaited calls such as GetData are asserted directly. The seed
 * accounts cover password, two-factor, linked-profile and OpenID sign-in.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.BralaVo;
using DorvoRix.Resources;
using DorvoRix.Models;
using Eco.ViewModels;
using Eco.ViewModels.Popups;
using Eco.Views;
using Eco.Views.CustomViews;
using Eco.Views.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static DorvoRix.Tests.Waits;

namespace DorvoRix.Tests.Eco
{
    /// <summary>
    /// Eco's jobs through its own view models, with the services App registered, against the
    /// back-end stand-in.
    /// </summary>
    [Collection("Eco")]
    public class EcoJobTests : IDisposable
    {
        private readonly EcoAppFixture eco;
        private readonly IBralaVoLogin login;

        public EcoJobTests(EcoAppFixture eco)
        {
            this.eco = eco;
            // The gateway lives as long as the fixture, so a token set in one test would carry
            // into the next without the reset below.
            login = global::Eco.App.ServiceProvider.GetRequiredService<IBralaVoLogin>();
            // The token is emptied rather than set to null, and the tests test for "no token" with
            // string.IsNullOrEmpty.
            login.CurrentToken = string.Empty;
            SecureStorage.RemoveAll();
            Preferences.Clear();
        }

        public void Dispose()
        {
            // Later tests call Single and DoesNotContain on the shared popup stack, so every popup
            // is removed here without animation.
            PopupNavigation.Instance.PopAllAsync(false).Wait();
        }

        private static LoginViewModel LoginForm(string username, string password)
        {
            var viewModel = new LoginViewModel(new ContentPage().Navigation);
            viewModel.LvOptions.Username.Value = username;
            viewModel.LvOptions.Password.Value = password;
            return viewModel;
        }

        [Fact]
        public void PasswordSignInSavesTheUserAndOpensTheDay()
        {
            var viewModel = LoginForm("frank", "frank-2026");

            // LoginType.NONE selects the username-and-password path, where the OpenID test passes
            // MICROSOFT or GOOGLE.
            viewModel.LoginCommand.Execute(LoginType.NONE);

            Eventually(() => Preferences.Get("username", "") == "frank", "the username is saved after sign-in");
            Assert.False(string.IsNullOrEmpty(login.CurrentToken));
            Eventually(() => Shell.Current.CurrentState.Location.OriginalString.Contains("PersonDayView"), "the day view is shown");
        }

        [Fact]
        public void EmptyFieldsAndAWrongPasswordShowTheirErrors()
        {
            var viewModel = LoginForm("", "");

            viewModel.LoginCommand.Execute(LoginType.NONE);
            Eventually(() => !viewModel.LvOptions.Username.IsValid && !viewModel.LvOptions.Password.IsValid, "empty fields are refused");
            Assert.Equal(AppLang.SC_emptyUsername, viewModel.LvOptions.Username.Errors.Single());
            Assert.Equal(AppLang.SC_emptyPassword, viewModel.LvOptions.Password.Errors.Single());

            viewModel.LvOptions.Username.Value = "frank";
            viewModel.LvOptions.Password.Value = "wrong";
            // A wrong password passes validation, and the back end refuses it, which shows the
            // ErrorLogin popup and leaves no token.
            viewModel.LoginCommand.Execute(LoginType.NONE);

            Eventually(() => PopupNavigation.Instance.PopupStack.OfType<ErrorLogin>().Any(), "the login error popup is shown");
            Assert.True(string.IsNullOrEmpty(login.CurrentToken));
        }

        [Fact]
        public void TwoFactorAccountAsksForTheCodeThenSignsIn()
        {
            var viewModel = LoginForm("bram", "bram-2026");

            // The two-factor account answers the first attempt by asking for a code and gives no
            // token yet.
            viewModel.LoginCommand.Execute(LoginType.NONE);
            Eventually(() => viewModel.LvOptions.HasTwoFactor, "the one-time code is asked");
            Assert.True(string.IsNullOrEmpty(login.CurrentToken));

            viewModel.LvOptions.OneTimePassword.Value = "111111";
            // The next Execute sends the code. 111111 is refused, which sets the login error and
            // clears IsBusy.
            viewModel.LoginCommand.Execute(LoginType.NONE);
            Eventually(() => viewModel.LvOptions.Error == AppLang.SC_errorLogin && !viewModel.IsBusy, "a wrong code shows the error and stops the spinner");

            viewModel.LvOptions.OneTimePassword.Value = "424242";
            // 424242 is the code this account accepts, so the sign-in finishes and saves the
            // username.
            viewModel.LoginCommand.Execute(LoginType.NONE);

            Eventually(() => Preferences.Get("username", "") == "bram", "the two-factor sign-in completes");
        }

        [Fact]
        public void LinkedProfilesAreListedAndTheChosenOneSignsIn()
        {
            var viewModel = LoginForm("fleet", "fleet-2026");

            viewModel.LoginCommand.Execute(LoginType.NONE);
            Eventually(() => viewModel.LvOptions.IsMultiUser && viewModel.LvOptions.Users.Count == 2, "the linked profiles are listed");

            // Continuing with no profile selected only opens the EmptyProfile popup.
            viewModel.ContinueCommand.Execute(null);
            Eventually(() => PopupNavigation.Instance.PopupStack.OfType<EmptyProfile>().Any(), "continuing without a profile asks for one");

            var frank = viewModel.LvOptions.Users.Single(u => u.Id == 4);
            // Selecting the profile with Id 4 and continuing signs in as that profile.
            frank.IsSelected = true;
            viewModel.ContinueCommand.Execute(null);

            Eventually(() => login.UserId == 4 && Preferences.ContainsKey("username"), "the chosen profile is signed in");
        }

        [Fact]
        public void StoredSessionIsResumedOnOpening()
        {
            // A real token is obtained through the fixture and then taken off the gateway, so only
            // the stored copy can bring it back.
            eco.SignIn("frank", "frank-2026");
            string token = login.CurrentToken;
            login.CurrentToken = string.Empty;
            // The token goes under the SecureStorage key "token" and the username into
            // Preferences, where OnAppearing finds the saved session.
            SecureStorage.SetAsync("token", token).Wait();
            Preferences.Set("username", "frank");
            var viewModel = new LoginViewModel(new ContentPage().Navigation);

            viewModel.OnAppearing();

            Eventually(() => login.CurrentToken == token, "the stored token is handed to the gateway");
            Assert.Equal("frank", viewModel.LvOptions.Username.Value);
        }

        [Fact]
        public void EnvironmentSwitchIsStoredForTheNextStart()
        {
            var viewModel = new EnvironmentViewModel();

            // SetTestCommand stores TESTMODE for the next start and leaves ACCEPTANCEMODE false.
            viewModel.SetTestCommand.Execute(null);

            Eventually(() => Preferences.Get("TESTMODE", false), "test mode is stored");
            Assert.False(Preferences.Get("ACCEPTANCEMODE", false));
        }

        [Fact]
        public async Task DayScoresAreLoadedAndSummed()
        {
            eco.SignIn("frank", "frank-2026");
            var viewModel = new PersonDayViewModel(new ContentPage().Navigation);

            await viewModel.GetData();

            Assert.True(viewModel.Visible);
            Assert.NotEmpty(viewModel.Scores.EcoScores);
            // Scores without a distance count as 0, so distances 12, null and 5 must add up to 17.
            Assert.Equal(viewModel.Scores.EcoScores.Sum(s => s.Distance ?? 0), viewModel.TotalDistance);
            Assert.Equal(viewModel.Scores.EcoScores.Sum(s => s.NrViolations), viewModel.TotalViolations);
            // The map data holds one entry for each score.
            Assert.Equal(viewModel.Scores.EcoScores.Count, viewModel.CalculatedMapData.MapDatas.Count);
            Assert.Equal("Frank Dubois", global::Eco.App.ServiceProvider.GetRequiredService<global::Eco.Services.Session.ISessionService>().GetName());
        }

        [Fact]
        public void PreviousDayLoadsAndNextDayStopsAtToday()
        {
            eco.SignIn("frank", "frank-2026");
            var viewModel = new PersonDayViewModel(new ContentPage().Navigation);

            // SubtractDate changes SelectedDate at once, while re-enabling the next-day button and
            // loading the scores finish later.
            viewModel.SubtractDateCommand.Execute(null);
            Assert.Equal(DateTime.Today.AddDays(-1), viewModel.SelectedDate);
            Eventually(() => !viewModel.DisableAddDate, "the next day can be chosen");
            Eventually(() => viewModel.Scores != null && !viewModel.Loading, "yesterday's scores are loaded");
            Assert.NotEqual(global::Eco.Resources.Strings.today, viewModel.DateTitle);

            viewModel.AddDateCommand.Execute(null);
            Eventually(() => viewModel.DisableAddDate && viewModel.DateTitle == global::Eco.Resources.Strings.today, "today disables the next day and is the title again");
            Assert.Equal(DateTime.Today, viewModel.SelectedDate);

            // A further AddDate on today leaves the date unchanged, because the day never moves
            // past today.
            viewModel.AddDateCommand.Execute(null);
            Assert.Equal(DateTime.Today, viewModel.SelectedDate);
        }

        [Fact]
        public async Task MoreInfoPagesThroughTheUnits()
        {
            eco.SignIn("frank", "frank-2026");
            var day = new PersonDayViewModel(new ContentPage().Navigation);
            await day.GetData();
            var scores = day.Scores.EcoScores;

            day.OpenMoreInfoCommand.Execute(null);
            Eventually(() => PopupNavigation.Instance.PopupStack.OfType<MoreInfoPopup>().Any(), "the more-info popup opens");
            var popup = PopupNavigation.Instance.PopupStack.OfType<MoreInfoPopup>().Single();
            var viewModel = (MoreInfoViewModel)popup.BindingContext;
            // Donut is the chart named in the popup's XAML, and its Progress shows the selected
            // unit's idling share.
            var donut = popup.FindByName<CustomDonutChart>("Donut");

            // The popup opens on the first unit, so only paging forward is offered.
            Assert.Equal(scores[0], viewModel.Selectedscores);
            Assert.Equal(scores[0].IdlingTimePercent, donut.Progress);
            Assert.False(viewModel.SubVisible);
            Assert.True(viewModel.AddVisible);

            // AddUnitId moves to the next unit, and DrivingPercent is 100 minus the idling share,
            // so an idling share of 30 gives 70.
            viewModel.AddUnitIdCommand.Execute(null);

            Assert.Equal(scores[1], viewModel.Selectedscores);
            Assert.Equal(100 - scores[1].IdlingTimePercent, viewModel.DrivingPercent);
            Assert.Equal(scores[1].IdlingTimePercent, donut.Progress);
            Assert.True(viewModel.SubVisible);

            // A unit without an idling share empties the donut rather than keeping the last unit's arc.
            scores[0].IdlingTimePercent = null;
            viewModel.SubUnitIdCommand.Execute(null);
            Assert.Equal(0, donut.Progress);
        }

        [Fact]
        public async Task RouteDetailsListViolationsAndLookUpTheirAddress()
        {
            eco.SignIn("frank", "frank-2026");
            var day = new PersonDayViewModel(new ContentPage().Navigation);
            await day.GetData();
            var viewModel = new RouteDetailsPageViewModel(day.CalculatedMapData, day.Scores.EcoScores);

            // LoadMoreMomentData fills UnitData from the first score's moments and lists its
            // violations, each with the Loading text as its address.
            viewModel.LoadMoreMomentData();

            Assert.Equal(day.Scores.EcoScores[0].UnitMoments, viewModel.UnitData);
            Assert.NotEmpty(viewModel.Violations);
            var violation = viewModel.Violations[0];
            Assert.Equal(global::Eco.Resources.Strings.Loading, violation.FormattedAddress);

            // Passing false opens the violation and looks up its address, which then replaces the
            // Loading text.
            viewModel.ViolationsDetails(violation.Id, false);

            Eventually(() => violation.Extended, "the violation opens");
            Assert.NotEqual(global::Eco.Resources.Strings.Loading, violation.FormattedAddress);
            Assert.False(string.IsNullOrEmpty(violation.FormattedAddress));

            // ViolationsActive turns the violation markers on for the selected unit, and
            // TripActive at the end turns them off.
            viewModel.ViolationsActiveCommand.Execute(null);
            Assert.True(viewModel.SelectedData.Markers);

            // Paging keeps the violation pins; paging back closes the opened violation until it is looked up again.
            viewModel.AddUnitIdCommand.Execute(null);
            Assert.Equal(day.CalculatedMapData.MapDatas[1].UnitId, viewModel.SelectedData.UnitId);
            Assert.True(viewModel.SelectedData.Markers);
            viewModel.SubUnitIdCommand.Execute(null);
            Assert.Same(violation, viewModel.Violations[0]);
            Assert.False(violation.Extended);

            viewModel.TripActiveCommand.Execute(null);
            Assert.False(viewModel.SelectedData.Markers);
        }

        [Fact]
        public async Task RouteDetailsPageOpensFromTheDay()
        {
            eco.SignIn("frank", "frank-2026");
            var day = new PersonDayViewModel(new ContentPage().Navigation);
            await day.GetData();

            day.OpenRouteDetailsCommand.Execute(null);

            Eventually(() => Shell.Current.CurrentPage is RouteDetailsPage, "the route details page is shown");
            var page = (RouteDetailsPage)Shell.Current.CurrentPage;
            Assert.Equal(day.Scores.EcoScores[0], ((RouteDetailsPageViewModel)page.BindingContext).EcoScore);
        }

        [Fact]
        public void LogoutClearsTheSessionAfterConfirming()
        {
            eco.SignIn("frank", "frank-2026");
            Preferences.Set("username", "frank");
            // App.MainPage is the Shell, and its BindingContext is the AppShellViewModel that
            // holds the logout command.
            var shell = (Shell)eco.App.MainPage;

            ((AppShellViewModel)shell.BindingContext).LogOutCommand.Execute(null);
            Eventually(() => PopupNavigation.Instance.PopupStack.OfType<LogoutView>().Any(), "logout asks for confirmation");
            Assert.False(string.IsNullOrEmpty(login.CurrentToken));

            var popup = PopupNavigation.Instance.PopupStack.OfType<LogoutView>().Single();
            ((PopupBaseViewModel)popup.BindingContext).ConfirmCommand.Execute(null);

            Eventually(() => string.IsNullOrEmpty(login.CurrentToken), "the token is dropped");
            Assert.False(Preferences.ContainsKey("username"));
        }

        [Fact]
        public async Task UserWithoutDriverGetsTheNoRelatedPersonPopup()
        {
            // This account has no linked driver, so loading the day shows NoRelatedPerson and
            // still ends Loading.
            eco.SignIn("fleet", "fleet-2026");
            var viewModel = new PersonDayViewModel(new ContentPage().Navigation);

            await viewModel.GetData();

            Assert.Contains(PopupNavigation.Instance.PopupStack, p => p is NoRelatedPerson);
            Assert.False(viewModel.Loading);
        }

        [Fact]
        public void ResetPasswordOpensTheBackEndsLink()
        {
            var viewModel = new LoginViewModel(new ContentPage().Navigation);
            // The test expects opening the link to write a "[launcher] open" line to the console,
            // so Console.Out is swapped for a writer it can read.
            var output = new System.IO.StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                // No one signs in first, because the reset link is fetched without a bearer, as
                // BralaVoClientTests shows.
                viewModel.ResetPasswordCommand.Execute(null);
                Eventually(() => output.ToString().Contains("[launcher] open http"), "the reset-password page opens");
            }
            finally
            {
                // Console is restored in finally, so a failed wait does not leave the swapped
                // writer in place for later tests.
                Console.SetOut(console);
            }
            Assert.DoesNotContain(PopupNavigation.Instance.PopupStack, p => p is NotFound);
        }

        [Fact]
        public void EnvironmentPopupOpensOnTheFifthTap()
        {
            var viewModel = new LoginViewModel(new ContentPage().Navigation);

            // Each tap waits until IsBusy clears before the next, so the taps are counted one by
            // one: four must not open the popup, and the fifth must.
            for (int i = 0; i < 4; i++)
            {
                viewModel.EnvironmentChangeCommand.Execute(null);
                Eventually(() => !viewModel.IsBusy, "the tap is handled");
            }
            Assert.DoesNotContain(PopupNavigation.Instance.PopupStack, p => p is EnvironmentView);

            viewModel.EnvironmentChangeCommand.Execute(null);
            Eventually(() => PopupNavigation.Instance.PopupStack.OfType<EnvironmentView>().Any(), "the environment popup opens");
        }

        [Fact]
        public async Task FailedLoadOffersARetryThatLoadsTheDay()
        {
            var viewModel = new PersonDayViewModel(new ContentPage().Navigation);

            // No one is signed in yet, so the load fails, the NoItemsLoaded popup is shown and
            // Scores stays null.
            await viewModel.GetData();

            // Single depends on the previous test's Dispose having emptied the popup stack.
            var popup = PopupNavigation.Instance.PopupStack.OfType<NoItemsLoaded>().Single();
            Assert.Null(viewModel.Scores);

            eco.SignIn("frank", "frank-2026");
            ((PopupBaseViewModel)popup.BindingContext).ConfirmCommand.Execute(null);

            Eventually(() => viewModel.Scores != null, "the retry loads the day");
            Assert.DoesNotContain(PopupNavigation.Instance.PopupStack, p => p is NoItemsLoaded);
        }

        [Fact]
        public async Task SwipingUpEnlargesTheListPanel()
        {
            eco.SignIn("frank", "frank-2026");
            var day = new PersonDayViewModel(new ContentPage().Navigation);
            await day.GetData();
            // These static properties are set before the page is built so that it has the day's
            // data.
            RouteDetailsPage.MapDatas = day.CalculatedMapData;
            RouteDetailsPage.EcoScores = day.Scores.EcoScores;
            var page = new RouteDetailsPage();
            var stack = page.FindByName<StackLayout>("Stack");
            var swipe = stack.GestureRecognizers.OfType<SwipeGestureRecognizer>().First();

            // SendSwiped raises the recognizer's Swiped event. Up moves the list to row 0 spanning
            // two rows, and down puts it back in row 1 alone.
            swipe.SendSwiped(stack, SwipeDirection.Up);
            Assert.Equal(0, Grid.GetRow(stack));
            Assert.Equal(2, Grid.GetRowSpan(stack));

            swipe.SendSwiped(stack, SwipeDirection.Down);
            Assert.Equal(1, Grid.GetRow(stack));
            Assert.Equal(1, Grid.GetRowSpan(stack));
        }

        [Theory]
        [InlineData(LoginType.MICROSOFT, "microsoft", "frank")]
        [InlineData(LoginType.GOOGLE, "google", "anna")]
        public void OpenIdSignInThroughTheProviderStandIn(LoginType type, string provider, string user)
        {
            // This points the login at the fixture's server under /oidc for this test only, and
            // finally clears the variable again.
            Environment.SetEnvironmentVariable(DorvoRix.Services.Login.LoginService.ProviderAddressVariable, eco.BaseUrl + "oidc");
            try
            {
                var viewModel = new LoginViewModel(new ContentPage().Navigation);

                viewModel.LoginCommand.Execute(type);
                Eventually(() => WebAuthenticator.SignInUrl != null, "the provider's sign-in page opens");
                Assert.Contains($"/oidc/{provider}/authorize", WebAuthenticator.SignInUrl);

                // The user picks an account on the provider's page, which redirects back to the app.
                using (var browser = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false }))
                {
                    var reply = browser.GetAsync(WebAuthenticator.SignInUrl + $"&login_hint={user}%40dorvorix.test").Result;
                    WebAuthenticator.GiveCallback(reply.Headers.Location.ToString());
                }

                // The sign-in is complete once the username is saved and the gateway holds a
                // token.
                Eventually(() => Preferences.ContainsKey("username") && !string.IsNullOrEmpty(login.CurrentToken), $"the {provider} account is signed in");
            }
            finally
            {
                Environment.SetEnvironmentVariable(DorvoRix.Services.Login.LoginService.ProviderAddressVariable, null);
            }
        }
    }
}
