/*
 * Drives the commissioning-code sign-in through CommisioningCodeViewModel and checks the stored
 * login, the session, the Shell route and the popups shown. FreshPhone resets the shared app
 * before each test, and Dispose closes any popups left open. Continue, Answer, SignInVan and
 * Location are internal static helpers that the other Time test classes import with using static.
 * The view models' commands finish in the background, so every result is polled with Eventually
 * rather than read at once.
 */
using System;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.BralaVo;
using Rg.Plugins.Popup.Services;
using Time;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.Services.Session;
using Time.ViewModels;
using Time.ViewModels.Popups;
using Time.Views.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static DorvoRix.Tests.Time.PersonJobsTests;
using static DorvoRix.Tests.Waits;

namespace DorvoRix.Tests.Time
{
    /// <summary>
    /// Signing in with a commissioning code on CommisioningCodeView, as App joins its view model,
    /// against the back-end stand-in; then the stored login, the environment switch and logging out.
    /// </summary>
    [Collection("Time")]
    public class CommissioningTests : IDisposable
    {
        /// <summary>
        /// Codes typed in the tests below. They are internal so the other Time test classes can
        /// sign in the same way.
        /// </summary>
        internal const string PersonCode = "102026000196";
        internal const string VehicleCode = "102026000297";
        internal const string FleetCode = "102026000301";
        internal const string TimeClockCode = "102026000402";
        internal const string EasyIdTimeClockCode = "102026000604";

        public CommissioningTests(TimeAppFixture time)
        {
            // xUnit builds a new instance for each test, so each test starts from a wiped phone.
            FreshPhone();
        }

        public void Dispose()
        {
            // Closes any popup a test left open, without animation, so the next test's Answer
            // finds only its own.
            PopupNavigation.Instance.PopAllAsync(false).Wait();
        }

        /// <summary>
        /// The Shell's current route as text. Tests check it with Contains because the full route
        /// holds more than the page name.
        /// </summary>
        internal static string Location => Shell.Current.CurrentState.Location.OriginalString;

        /// <summary>
        /// A phone whose data were wiped: no stored login, no preferences, no crew in the session.
        /// </summary>
        internal static void FreshPhone()
        {
            // Set first, so async work started by the steps below, and by the test, captures
            // UiContext.
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            PopupNavigation.Instance.PopAllAsync(false).Wait();
            // Log out only when a login is active; Logout is awaited before the logins table is
            // dropped.
            if (Session.Login != null)
            {
                Session.Logout(true).Wait();
            }
            // With no stored logins, nothing resumes when the code page appears.
            new LoginDao().DeleteTable().Wait();
            Session.DriverList.Clear();
            Session.SelectedPersons.Clear();
            Preferences.Clear();
            // "//" makes the code page the root route, so earlier pages do not stay on the stack.
            Shell.Current.GoToAsync("//CommisioningCodeView").Wait();
        }

        /// <summary>
        /// The phone's UI thread has a synchronization context (SearchAsYouTypeBehavior observes on
        /// it); here each posted piece of work runs on the pool with the context set again.
        /// </summary>
        private sealed class UiContext : SynchronizationContext
        {
            /// <summary>
            /// Runs the callback on the thread pool rather than a UI loop. Nothing blocks waiting
            /// for it, so a test thread sitting in Wait cannot deadlock on it.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    // Set inside the work item, so continuations from this callback post back to
                    // this same context.
                    SetSynchronizationContext(this);
                    d(state);
                });
            }

            /// <summary>
            /// Returns this instance, so every copy posts the same way.
            /// </summary>
            public override SynchronizationContext CreateCopy() => this;
        }

        /// <summary>
        /// A vehicle code asks the dark-theme question first. The sign-in counts as done only once
        /// the overview is open and the session's unit is 201.
        /// </summary>
        internal static void SignInVan()
        {
            Continue(VehicleCode, true);
            Eventually(() => Location.Contains("VehicleOverviewView") && Session.Login?.RelatedUnit == 201, "the van signs in");
        }

        /// <summary>
        /// Waits until a popup of type T is open, then gives its view model so the test can press
        /// its buttons. The cast throws if the popup's binding context is not a PopupBaseViewModel.
        /// </summary>
        internal static PopupBaseViewModel Answer<T>() where T : PopupBaseView
        {
            Eventually(() => Popup<T>() != null, $"{typeof(T).Name} is shown");
            return (PopupBaseViewModel)Popup<T>().BindingContext;
        }

        /// <summary>
        /// Types the code and continues; a vehicle's or time clock's code asks about the dark theme
        /// first, which is answered no.
        /// </summary>
        internal static CommisioningCodeViewModel Continue(string code, bool darkThemeQuestion)
        {
            // A new view model each time, as when the code page is opened, with the code already
            // typed.
            var viewModel = new CommisioningCodeViewModel { EntryCodeText = code };
            viewModel.VehicleSelectCommand.Execute(null);
            if (darkThemeQuestion)
            {
                // Cancel answers "no" to the dark theme.
                Answer<DarkModeView>().CancelCommand.Execute(null);
            }
            return viewModel;
        }

        [Fact]
        public void PersonCodeSignsInAndStoresTheLogin()
        {
            Continue(PersonCode, false);

            Eventually(() => Location.Contains("PersonHomeView"), "the person's home opens");
            LoginModel stored = new LoginDao().SelectCurrentLoggedIn().Result;
            // The stored value is the typed digits grouped with dashes, not the raw 12 digits.
            Assert.Equal("10-2026-0001-96", stored.Value);
            Assert.Equal(TimeAppView.PERSONAL, stored.AppView);
            Assert.Equal(PersonJobsTests.Anna, stored.RelatedPerson);
            Assert.Equal("Anna Peeters", stored.RelatedPersonName);
        }

        [Fact]
        public void VehicleCodeAsksForTheDarkThemeThenOpensItsVehicle()
        {
            SignInVan();

            LoginModel stored = new LoginDao().SelectCurrentLoggedIn().Result;
            Assert.Equal(TimeAppView.VEHICLE, stored.AppView);
            Assert.Equal(201, stored.RelatedUnit);
            Assert.Equal("Van 1-ABC-123", stored.RelatedUnitName);
            // DarkTheme is nullable, so both null and false pass here.
            Assert.False(stored.DarkTheme == true);
        }

        [Fact]
        public void TimeClockCodeOpensTheTimeClock()
        {
            Continue(TimeClockCode, true);

            Eventually(() => Location.Contains("TimeClockHomeView"), "the time clock opens");
            Assert.Equal(TimeAppView.TIMECLOCK, Session.Login.AppView);
            Assert.Equal(301, Session.Login.RelatedUnit);
        }

        [Fact]
        public void FleetCodeLetsChooseTheVehicleAndSwitchItLater()
        {
            var viewModel = new CommisioningCodeViewModel { EntryCodeText = FleetCode };
            viewModel.VehicleSelectCommand.Execute(null);
            // Confirm answers "yes", which the stored DarkTheme == true below shows.
            Answer<DarkModeView>().ConfirmCommand.Execute(null);

            // The vehicle is chosen next, on SelectVehicleView (see VehicleJobsTests).
            Eventually(() => new LoginDao().SelectCurrentLoggedIn().Result?.DarkTheme == true, "yes keeps the dark theme");
            // A fleet login is a vehicle login with no unit yet; SwitchUnit lets the unit be
            // chosen and changed.
            Assert.Equal(TimeAppView.VEHICLE, Session.Login.AppView);
            Assert.True(Session.Login.SwitchUnit);
            Assert.Null(Session.Login.RelatedUnit);
            // Sets the app theme back to Unspecified so the dark theme chosen here does not carry
            // into later tests in the same app.
            Application.Current.UserAppTheme = OSAppTheme.Unspecified;
        }

        [Fact]
        public void PersonGroupCodeIsRefused()
        {
            // This code is refused with a popup before any login is kept.
            Continue("102026000503", false);

            Answer<FunctionNotSupportedView>();
            Assert.Null(Session.Login);
        }

        [Fact]
        public void MalformedCodeIsInvalid()
        {
            // Five digits cannot be a commissioning code, so the invalid-key popup shows and no
            // sign-in is tried.
            Continue("12345", false);

            Answer<InvalidKeyView>();
            Assert.Null(Session.Login);
        }

        [Fact]
        public void UnknownCodeFailsToSignIn()
        {
            // The check digits are right (20269999 mod 97 = 6), so the back end is asked.
            var code = Continue("102026999906", false);

            // The back end rejected the code, so nothing is stored.
            Answer<LoginFailedView>();
            Assert.Null(new LoginDao().SelectCurrentLoggedIn().Result);
            // IsBusy is cleared after the failure, so the code field is usable again.
            Eventually(() => !code.IsBusy, "the code can be typed again");
        }

        [Fact]
        public void ScannedCodeSignsInLikeATypedOne()
        {
            // Hands PersonCode to the scanner so the scan command reads it instead of a camera.
            ZXing.Mobile.MobileBarcodeScanner.GiveCode(PersonCode);

            new CommisioningCodeViewModel().ScanCodeQrCommand.Execute(null);

            Eventually(() => Location.Contains("PersonHomeView"), "the scanned code signs in");
            Assert.Equal("Anna Peeters", Session.Login.RelatedPersonName);
        }

        [Fact]
        public void StoredLoginIsResumedAtTheNextStart()
        {
            SignInVan();
            // Clearing the session and the token, then returning to the code page, imitates an app
            // restart with the stored login still on the phone.
            Session.Login = null;
            App.ServiceProvider.GetRequiredService<IBralaVoLogin>().CurrentToken = string.Empty;
            Shell.Current.GoToAsync("//CommisioningCodeView").Wait();

            // OnAppearing finds the stored login and resumes it without a code.
            new CommisioningCodeViewModel().OnAppearing();

            Eventually(() => Location.Contains("VehicleOverviewView") && Session.Login?.RelatedUnit == 201, "the stored vehicle login resumes");
            // Resuming signed in again, so a new token was fetched.
            Assert.False(string.IsNullOrEmpty(App.ServiceProvider.GetRequiredService<IBralaVoLogin>().CurrentToken));
        }

        [Fact]
        public void FiveTapsOnTheLogoSwitchTheEnvironmentForTheNextStart()
        {
            var viewModel = new CommisioningCodeViewModel();
            // Four taps on the logo are not enough, so no environment popup opens.
            for (int i = 0; i < 4; i++)
            {
                viewModel.EnvironmentChangeCommand.Execute(null);
            }
            Assert.Null(Popup<EnvironmentView>());

            viewModel.EnvironmentChangeCommand.Execute(null);
            Eventually(() => Popup<EnvironmentView>() != null, "the fifth tap opens the environment switch");
            ((EnvironmentViewModel)Popup<EnvironmentView>().BindingContext).SetTestCommand.Execute(null);

            // A new view model reads the environment choice when it appears, as at the next start:
            // test on, acceptance off.
            var next = new CommisioningCodeViewModel();
            next.OnAppearing();
            Assert.True(next.IsTest);
            Assert.False(next.IsAcceptance);
        }

        [Fact]
        public void LogoutKeepsTheStoredLoginUnlessDataAreDeleted()
        {
            Continue(PersonCode, false);
            Eventually(() => Location.Contains("PersonHomeView"), "the person signs in");
            // Kept so the login reused after logging out can be matched.
            int? id = Session.Login.Id;

            new AppShellViewModel().LogOutCommand.Execute(null);
            Answer<LogoutView>().ConfirmCommand.Execute(null);

            Eventually(() => Location.Contains("CommisioningCodeView") && Session.Login == null, "logging out returns to the code");
            // A plain logout keeps the login row and only marks it logged out.
            Assert.False(new LoginDao().SelectAll().Result.Single(l => l.Id == id).LoggedIn);

            Continue(PersonCode, false);
            // Typing the same code again reuses that row instead of adding one.
            Eventually(() => Location.Contains("PersonHomeView") && Session.Login?.Id == id, "the same login is used again");
            new AppShellViewModel().LogOutCommand.Execute(null);
            var logout = Answer<LogoutView>();
            // With DeleteData set, confirming the logout removes every stored login.
            logout.DeleteData = true;
            logout.ConfirmCommand.Execute(null);

            Eventually(() => Location.Contains("CommisioningCodeView") && Session.Login == null, "logging out returns to the code");
            Assert.Empty(new LoginDao().SelectAll().Result);
        }
    }
}
