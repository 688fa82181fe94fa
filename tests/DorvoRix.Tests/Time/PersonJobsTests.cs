/*
 * Drives Time's view models as its screens would, but calls OnAppearing and the commands directly
 * and waits on their effects through Eventually. Each test starts from a fresh sign-in with Anna's
 * commissioning code and ends by popping every popup. State is shared through the ISessionService
 * and IBralaVoService resolved from App.ServiceProvider and through the local DAOs. A test
 * typically sets the session's user, selected persons or status, runs a view model, then checks
 * the local tables and, through the gateway, the server. SetOwnStatus builds on Details, and most
 * tests start from SignIn and Home.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using Rg.Plugins.Popup.Services;
using Time.Database.Daos;
using Time.Models;
using Time.Services.Session;
using Time.ViewModels;
using Time.ViewModels.PersonSection;
using Time.ViewModels.StatusSelection;
using Time.Views.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static DorvoRix.Tests.Waits;

namespace DorvoRix.Tests.Time
{
    /// <summary>
    /// The person's jobs in Time, through its own view models as App joins them, signed in with
    /// Anna's commissioning code against the back-end stand-in.
    /// </summary>
    [Collection("Time")]
    public class PersonJobsTests : IDisposable
    {
        /// <summary>
        /// Person ids as the sign-in, the badges, the DAOs and the gateway use them; Anna is the
        /// signed-in user.
        /// </summary>
        internal const long Anna = 1001;
        internal const long Bram = 1002;
        internal const long Chris = 1003;

        private readonly TimeAppFixture time;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test runs after its own sign-in.
        /// </summary>
        public PersonJobsTests(TimeAppFixture time)
        {
            this.time = time;
            SignIn();
        }

        /// <summary>
        /// Leftover popups are removed without animation, and the call waits for that.
        /// Popup&lt;T&gt; reads the shared popup stack and would otherwise find them in the next
        /// test.
        /// </summary>
        public void Dispose()
        {
            PopupNavigation.Instance.PopAllAsync(false).Wait();
        }

        /// <summary>
        /// Both services are resolved from App's provider on each access rather than held by the
        /// test.
        /// </summary>
        internal static ISessionService Session => global::Time.App.ServiceProvider.GetRequiredService<ISessionService>();

        internal static IBralaVoService Gateway => global::Time.App.ServiceProvider.GetRequiredService<IBralaVoService>();

        /// <summary>
        /// The status details the app opened on its own (a suggestion, leaving the vehicle),
        /// loaded.
        /// </summary>
        internal static SetStatusDetailsViewModel OpenedDetails()
        {
            // The app navigates here by itself. The helper waits for Shell to show a page bound to
            // the status details, runs OnAppearing by hand, then waits until loading ends.
            Eventually(() => Shell.Current.CurrentPage?.BindingContext is SetStatusDetailsViewModel, "the status details open");
            var details = (SetStatusDetailsViewModel)Shell.Current.CurrentPage.BindingContext;
            details.OnAppearing();
            Eventually(() => !details.IsBusy, "the status details load");
            return details;
        }

        internal static T Popup<T>()
        {
            // Gives the first popup of type T on the stack, or null when none is open, so it can
            // serve as a wait condition.
            return PopupNavigation.Instance.PopupStack.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Signs in with Anna's person code on a phone whose data were wiped, as a first start does.
        /// </summary>
        internal static void SignIn()
        {
            // A previous test's login is ended and the preferences cleared, so the code entry
            // meets the state of a first start.
            if (Session.Login != null)
            {
                Session.Logout(true).Wait();
            }
            Preferences.Clear();
            var code = new CommisioningCodeViewModel { EntryCodeText = "102026000196" };
            // Running the command with the code signs in. The wait ends once the login is linked
            // to Anna and the continue button is enabled.
            code.VehicleSelectCommand.Execute(null);
            Eventually(() => Session.Login?.RelatedPerson == Anna && code.EnableContinueButton, "Anna's code signs in");
            // After the code, the session's last sync is reset and Anna is set as its user
            // directly, not through later screens.
            Session.LastSync = null;
            Session.User = new PersonModel { PersonId = Anna, Name = "Anna Peeters" };
        }

        internal static PersonHomeViewModel Home()
        {
            // The home view model is ready once it is no longer busy and has a user.
            var home = new PersonHomeViewModel();
            home.OnAppearing();
            Eventually(() => !home.IsBusy && home.User != null, "the home screen loads");
            return home;
        }

        /// <summary>
        /// Opens the details of a status for the selected persons, as SetStatusView hands it on.
        /// </summary>
        internal static SetStatusDetailsViewModel Details(string status)
        {
            // The status is picked from those SetStatusViewModel offers for the current selection
            // and stored in Session.SelectedStatus. The details view model is created only after
            // that.
            var statuses = new SetStatusViewModel();
            statuses.OnAppearing();
            Eventually(() => statuses.Statuses.Any(s => s.StatusDescription == status), $"{status} is offered");
            Session.SelectedStatus = statuses.Statuses.First(s => s.StatusDescription == status);
            var details = new SetStatusDetailsViewModel();
            details.OnAppearing();
            Eventually(() => !details.IsBusy, "the status details load");
            return details;
        }

        internal static void SetOwnStatus(string status)
        {
            // Earlier selections are cleared and only the user is marked, so the status is set for
            // Anna alone. Confirmation counts as done once the session's selected status is
            // cleared again.
            Session.SelectedPersons.Clear();
            Session.User.IsSelected = true;
            var details = Details(status);
            details.ConfirmStatusCommand.Execute(null);
            Eventually(() => Session.SelectedStatus == null, $"{status} is confirmed");
        }

        [Fact]
        public void HomeShowsOwnStatusKeptOnTheServer()
        {
            // Status 4 is posted straight to the server before the home screen loads. The test
            // expects Break both on the home screen and in the local current identification, so
            // loading home brings the server state into the local table.
            Gateway.PostTimeIdentification(new TimeIdentificationMo
            {
                Status = 4,
                IdentificationTimestamp = DateTime.Now,
                PersonIdentificationMos = new System.Collections.Generic.List<PersonIdentificationMo> { new PersonIdentificationMo { Person = Anna } }
            }).Wait();

            var home = Home();

            Assert.Equal("Anna Peeters", home.User.Name);
            Assert.Equal("Break", home.User.Status?.StatusDescription);
            Assert.Equal("Break", new TimeIdentificationDao().SelectCurrentIdentification(Anna).Result.StatusDescription);
        }

        [Fact]
        public void RetryAfterNoPersonWasLinkedSyncsAtOnce()
        {
            // Item2 of the result holds the posted identifications; the id of the single one is
            // kept so it can be looked up locally later.
            long posted = Gateway.PostTimeIdentification(new TimeIdentificationMo
            {
                Status = 4,
                IdentificationTimestamp = DateTime.Now,
                PersonIdentificationMos = new System.Collections.Generic.List<PersonIdentificationMo> { new PersonIdentificationMo { Person = Anna } }
            }).Result.Item2.Single().IdentificationId.Value;
            // With the login linked to no person, opening home brings up the NoPersonLinked popup,
            // which is taken through CommissioningTests.Answer.
            Session.Login.RelatedPerson = null;
            new PersonHomeViewModel().OnAppearing();
            var noPersonLinked = CommissioningTests.Answer<NoPersonLinked>();

            // Anna is linked again before Confirm, so the retry can sync at once. The test passes
            // when the posted identification appears in the local table.
            Session.Login.RelatedPerson = Anna;
            noPersonLinked.ConfirmCommand.Execute(null);

            Eventually(() => new TimeIdentificationDao().SelectIdentifications(Anna).Result.Any(i => i.IdentificationId == posted), "the retry syncs Anna's identifications");
        }

        [Fact]
        public void SetOwnStatusPostsItAndKeepsItHere()
        {
            Session.User.IsSelected = true;
            var details = Details("Work");
            // Change status navigates through Shell to the status list, and the list's view model
            // is taken from the current page.
            details.ChangeStatusCommand.Execute(null);
            Eventually(() => Shell.Current.CurrentPage?.BindingContext is SetStatusViewModel, "Change status lists the statuses");
            var statuses = (SetStatusViewModel)Shell.Current.CurrentPage.BindingContext;
            statuses.OnAppearing();
            Eventually(() => statuses.Statuses.Any(s => s.StatusDescription == "Training") && !statuses.IsBusy, "Training is offered");
            // Choosing Training stores it as the session's selected status.
            statuses.ItemSelectedCommand.Execute(statuses.Statuses.First(s => s.StatusDescription == "Training"));
            Eventually(() => Session.SelectedStatus?.StatusDescription == "Training", "Training is chosen");
            // OnAppearing runs again so the details show the changed status in their header before
            // confirming.
            details.OnAppearing();
            Eventually(() => details.SetSelectedStatus == "Training" && !details.IsBusy, "the header shows the changed status");
            details.ConfirmStatusCommand.Execute(null);
            Eventually(() => Session.SelectedStatus == null, "Training is confirmed");

            var local = new TimeIdentificationDao().SelectCurrentIdentification(Anna).Result;
            Assert.Equal("Training", local.StatusDescription);
            var server = Gateway.GetTimeCurrentState(Anna).Result.Item2;
            // The server must hold the local row's identification id, with status 7 for Training.
            Assert.Contains(server.LastIdentifications, i => i.Id == local.IdentificationId && i.Status == 7);
        }

        [Fact]
        public void BadgesAtHomeAddTeamMembersAndSetTheirStatus()
        {
            var home = Home();

            // The first badge adds Bram as a selected team member and switches to the team tab.
            // After the second badge the user is still selected.
            home.HandleNfcScan("04A1B2C3D4E502").Wait();
            Eventually(() => home.TeamMembers.Any(m => m.PersonId == Bram && m.IsSelected), "Bram's badge adds him to the team");
            Assert.True(home.TeamTabActive);
            home.HandleNfcScan("04A1B2C3D4E501").Wait();
            Assert.True(Session.User.IsSelected);

            // The team selection goes to the session before Break is confirmed for it. Because the
            // user is selected too, Anna's own current status also becomes Break.
            home.SetTeamMemberStatusCommand.Execute(null);
            Eventually(() => Session.SelectedPersons.Any(p => p.PersonId == Bram), "the selected member is handed to set status");
            Details("Break").ConfirmStatusCommand.Execute(null);

            Eventually(() => new TeamMemberDao().SelectSpecificMember(Bram).Result?.StatusDescription == "Break", "Bram's status is kept");
            Assert.Equal("Break", new TimeIdentificationDao().SelectCurrentIdentification(Anna).Result.StatusDescription);
        }

        [Fact]
        public void UnknownBadgeOffersToRegisterIt()
        {
            var home = Home();

            // Handling the scan is awaited, so the register popup is checked at once, without a
            // wait.
            home.HandleNfcScan("04FFFFFFFFFF01").Wait();

            Assert.NotNull(Popup<RegisterBadgeView>());
        }

        [Fact]
        public void NewMemberIsOfferedTheLatestStatus()
        {
            // Anna's Break becomes the latest status. Scanning in Chris should suggest Break for
            // him alone, and the app opens the details itself.
            SetOwnStatus("Break");
            var home = Home();

            home.HandleNfcScan("04A1B2C3D4E503").Wait();

            Eventually(() => Session.SelectedStatus?.StatusDescription == "Break", "the latest status is suggested");
            Assert.Equal(Chris, Session.SelectedPersons.Single().PersonId);

            OpenedDetails().ConfirmStatusCommand.Execute(null);
            Eventually(() => new TeamMemberDao().SelectSpecificMember(Chris).Result?.StatusDescription == "Break", "Chris's suggested status is kept");
            // On the server, Chris then has an identification with status 4.
            Assert.Contains(Gateway.GetTimeCurrentState(Chris).Result.Item2.LastIdentifications, i => i.Status == 4);
        }

        [Fact]
        public void CheckinUpdateMessageReloadsTheState()
        {
            // The home screen loads before the server gets status 5, so at first it holds the old
            // state.
            var home = Home();
            Gateway.PostTimeIdentification(new TimeIdentificationMo
            {
                Status = 5,
                IdentificationTimestamp = DateTime.Now,
                PersonIdentificationMos = new System.Collections.Generic.List<PersonIdentificationMo> { new PersonIdentificationMo { Person = Anna } }
            }).Wait();

            // InvokeUpdate plays an incoming cloud message, after which the home screen must
            // reload and show End of day.
            global::Time.App.ServiceProvider.GetRequiredService<global::Time.Services.Firebase.ICloudMessageService>().InvokeUpdate();

            Eventually(() => home.User.Status?.StatusDescription == "End of day", "the pushed change is shown");
        }

        [Fact]
        public void SelectAllAndNoneTogglesEveryone()
        {
            var home = Home();
            home.HandleNfcScan("04A1B2C3D4E502").Wait();

            // Select all marks the user and every team member; deselect all clears all of them.
            home.SelectAllCommand.Execute(null);
            Assert.True(home.SelectedAll && home.User.IsSelected && home.TeamMembers.All(m => m.IsSelected));
            Assert.False(home.EnableDelete);
            home.DeSelectAllCommand.Execute(null);
            Assert.False(home.SelectedAll || home.User.IsSelected || home.TeamMembers.Any(m => m.IsSelected));
            Assert.True(home.EnableDelete);
        }

        [Fact]
        public void DeletePersonListRemovesTheChosenMembers()
        {
            var home = Home();
            home.HandleNfcScan("04A1B2C3D4E502").Wait();
            // The delete list is built over the home screen's team members with an empty callback.
            // It has no animation and is pushed unanimated, so it is on the popup stack once the
            // push returns.
            var view = new DeletePersonListView(home.TeamMembers, () => { });
            var list = (global::Time.ViewModels.Popups.DeletePersonListViewModel)view.BindingContext;
            view.Animation = null;
            PopupNavigation.Instance.PushAsync(view, false).Wait();
            // Bram is the only team member, so marking him chooses him for deletion.
            home.TeamMembers.Single().IsSelected = true;

            list.DeleteMembersCommand.Execute(null);
            Eventually(() => Popup<RemoveMemberConfirmationPopup>() != null, "removal asks to confirm");
            ((global::Time.ViewModels.Popups.PopupBaseViewModel)Popup<RemoveMemberConfirmationPopup>().BindingContext).ConfirmCommand.Execute(null);

            // Removal is complete when Bram's local row is gone and the session's team list is
            // empty.
            Eventually(() => new TeamMemberDao().SelectSpecificMember(Bram).Result == null && Session.TeamMembers.Count == 0, "Bram is removed");
        }

        [Fact]
        public void SearchFiltersPersonsAndLeavesOneselfOut()
        {
            var search = new SearchPersonViewModel();
            search.OnAppearing();
            // The signed-in Anna never appears among the searched persons; the text Bra then
            // leaves only Bram.
            Eventually(() => search.SearchedMembers.Count >= 12, "all persons are listed");
            Assert.DoesNotContain(search.SearchedMembers, m => m.PersonId == Anna);

            search.SearchText = "Bra";
            search.SearchPersonCommand.Execute(null);

            Eventually(() => search.SearchedMembers.Count == 1 && search.SearchedMembers[0].PersonId == Bram, "the search finds Bram only");
        }

        [Fact]
        public void StatusesOfferedDependOnThePersons()
        {
            // Only Eva is selected, not the user. She is offered six statuses and, unlike Anna, no
            // Training.
            Session.User.IsSelected = false;
            Session.SelectedPersons.Add(new PersonModel { PersonId = 1005, Name = "Eva Claes" });
            var statuses = new SetStatusViewModel();

            statuses.OnAppearing();

            Eventually(() => statuses.Statuses.Count == 6, "Eva gets the common statuses");
            Assert.DoesNotContain(statuses.Statuses, s => s.StatusDescription == "Training");
        }

        [Fact]
        public void RequiredCodeMissingShowsItsPopup()
        {
            Session.User.IsSelected = true;
            var details = Details("Site work (check-in)");
            // Site work with check-in needs a code project, so confirming without one opens
            // NoCodeWhenRequiredView.
            details.SelectedCodeProject = null;

            details.ConfirmStatusCommand.Execute(null);

            Eventually(() => Popup<NoCodeWhenRequiredView>() != null, "the missing code is reported");
        }

        [Fact]
        public void SiteWorkChecksInAndListsTheCheckin()
        {
            Session.User.IsSelected = true;
            var details = Details("Site work (check-in)");
            // Choosing site 2 and its project checks Anna in there. The check-in list then shows
            // it, and both choices become the most recent site and code in their local tables.
            details.SelectedSite = new TemplateSite { Id = 2, Description = "Site Mechelen Station", LastSelected = DateTime.Now };
            details.SelectedCodeProject = new TemplateCodeProject { Id = 2, Description = "P-1002 Station roof", LastSelected = DateTime.Now };
            details.ConfirmStatusCommand.Execute(null);
            Eventually(() => Session.CurrentCheckinState.LastCheckinSite == "Site Mechelen Station", "the check-in is kept");

            var list = new CheckinListViewModel();
            list.OnAppearing();

            Eventually(() => list.Checkins.Any(c => c.CheckinSite.SiteDescription == "Site Mechelen Station"), "today's check-ins list it");
            Assert.Equal(2, new RecentSitesDao().SelectMostRecent(1).Result.Single().SiteId);
            Assert.Equal("P-1002 Station roof", new RecentProjectCodesDao().SelectMostRecent(1).Result.Single().Code);
        }

        [Fact]
        public void PersonsRefusedByTheServerAreListedWithARetry()
        {
            // Eva is selected next to Anna, with Training set straight in the session rather than
            // picked from the statuses offered to her, which leave Training out.
            Session.User.IsSelected = true;
            Session.SelectedPersons.Add(new PersonModel { PersonId = 1005, Name = "Eva Claes" });
            Session.SelectedStatus = new TemplateStatusActivity { Id = 7, StatusId = 7, StatusDescription = "Training" };
            var details = new SetStatusDetailsViewModel();
            details.OnAppearing();
            Eventually(() => !details.IsBusy, "the status details load");

            details.ConfirmStatusCommand.Execute(null);
            Eventually(() => Popup<global::Time.Views.Popups.IdentificationErrorView>() != null, "the refused person is reported");
            var error = (global::Time.ViewModels.Popups.IdentificationErrorViewModel)Popup<global::Time.Views.Popups.IdentificationErrorView>().BindingContext;
            // The error popup names only Eva, while Anna's Training is still stored locally.
            Assert.Equal(new[] { "Eva Claes" }, error.IdentificaionPersons);
            Assert.Equal("Training", new TimeIdentificationDao().SelectCurrentIdentification(Anna).Result.StatusDescription);

            error.RetryCommand.Execute(null);
            // Retry posts again. A new error popup with a different view model shows that the post
            // went out and was refused again.
            Eventually(() => Popup<global::Time.Views.Popups.IdentificationErrorView>() is { } again && again.BindingContext != error, "the retry posts again");
        }

        [Fact]
        public void EditingStatusRefusesTheFutureAndPutsAPastTime()
        {
            SetOwnStatus("Break");
            var stored = new TimeIdentificationDao().SelectCurrentIdentification(Anna).Result;
            Session.User.IsSelected = true;
            // An edited status is marked by Editing, the stored identification id and its start
            // time. The details load that time into SelectedTime, hence the wait for a non-zero
            // value.
            Session.SelectedStatus = new TemplateStatusActivity { Id = 4, StatusId = 4, StatusDescription = "Break", IdentificationId = stored.IdentificationId, StartTime = stored.IdentificationTimestamp, Editing = true };
            var details = new SetStatusDetailsViewModel();
            details.OnAppearing();
            Eventually(() => !details.IsBusy && details.SelectedTime != TimeSpan.Zero, "the edited status loads");

            // 23:59:59 today is taken as later than now, so the change is refused with
            // ErrorTimeInFutureView.
            details.SelectedTime = new TimeSpan(23, 59, 59);
            details.ConfirmStatusCommand.Execute(null);
            Eventually(() => Popup<ErrorTimeInFutureView>() != null, "a start in the future is refused");

            // 00:01 today lies before now and is accepted. The new time must reach both the local
            // row and the server's history for today.
            details.SelectedTime = new TimeSpan(0, 1, 0);
            details.ConfirmStatusCommand.Execute(null);
            Eventually(() => new TimeIdentificationDao().SelectIdentification(stored.IdentificationId).Result.IdentificationTimestamp.TimeOfDay == new TimeSpan(0, 1, 0), "the new start is kept");
            var history = Gateway.GetTimeStatusHistory(Anna, new StatusHistoryRequest { Start = DateTime.Today, Stop = DateTime.Today.AddDays(1) }).Result.Item2;
            Assert.Contains(history, i => i.Id == stored.IdentificationId && i.IdentificationTimestamp.TimeOfDay == new TimeSpan(0, 1, 0));
        }

        [Fact]
        public void DeleteStatusRemovesItHereAndOnTheServer()
        {
            SetOwnStatus("Break");
            var stored = new TimeIdentificationDao().SelectCurrentIdentification(Anna).Result;
            Session.User.IsSelected = true;
            Session.SelectedStatus = new TemplateStatusActivity { Id = 4, StatusId = 4, StatusDescription = "Break", IdentificationId = stored.IdentificationId, StartTime = stored.IdentificationTimestamp, Editing = true };
            var details = new SetStatusDetailsViewModel();

            details.DeleteStatusCommand.Execute(null);
            Eventually(() => Popup<DeleteStatus>() != null, "deleting asks to confirm");
            ((global::Time.ViewModels.Popups.PopupBaseViewModel)Popup<DeleteStatus>().BindingContext).ConfirmCommand.Execute(null);

            Eventually(() => new TimeIdentificationDao().SelectIdentification(stored.IdentificationId).Result == null, "the status is deleted here");
            // The server's LastIdentifications may be null, so an empty list is checked in that
            // case.
            Assert.DoesNotContain(Gateway.GetTimeCurrentState(Anna).Result.Item2.LastIdentifications ?? new System.Collections.Generic.List<TimeIdentificationMo>(), i => i.Id == stored.IdentificationId);
        }

        [Fact]
        public void OverviewShowsTheDayTotalsAndOtherDays()
        {
            SetOwnStatus("Work");
            SetOwnStatus("Break");
            // Only Anna is selected, and her status is cleared so the test can see the overview
            // set it again.
            Session.SelectedPersons.Clear();
            Session.User.IsSelected = true;
            Session.User.Status = null;
            var overview = new PersonTimeoverviewViewModel();

            overview.OnAppearing();
            Eventually(() => overview.SelectedDateList.Count >= 2, "today's statuses are listed");
            // Today's totals must include the earlier Work.
            overview.TotalTodaySelectedCommand.Execute(null);
            Assert.Contains(overview.TodayList, t => t.StatusDescription == "Work");

            // Loading the overview sets the session user's status to the latest one, Break.
            Eventually(() => Session.User.Status != null, "the current status is taken from the overview");
            Assert.Equal("Break", Session.User.Status.StatusDescription);
            Assert.Equal("Break", new TimeIdentificationDao().SelectCurrentIdentification(Anna).Result.StatusDescription);

            // Going one day back enables going forward again, and going forward returns to today
            // under its title.
            overview.SubtractDateCommand.Execute(null);
            Eventually(() => overview.SelectedDate == DateTime.Today.AddDays(-1) && !overview.IsBusy && !overview.DisableAddDate, "the day before is shown");
            overview.AddDateCommand.Execute(null);
            Eventually(() => overview.SelectedDate == DateTime.Today && overview.DateTitle == global::Time.Resources.Strings.today, "today is shown again under its title");
        }

        [Fact]
        public void SitesAreOfferedNearbyFirst()
        {
            // With the position set near Antwerp, five sites are listed, nearest first, starting
            // with Site Antwerp Harbour.
            Geolocation.SetPosition(51.2639, 4.40);
            var sites = new global::Time.ViewModels.Popups.SelectSiteViewModel(site => { });

            sites.OnAppearing();

            Eventually(() => sites.Sites.Count == 5 && !sites.IsBusy, "the nearby sites are listed");
            Assert.Equal("Site Antwerp Harbour", sites.Sites[0].Description);
            Assert.True(sites.Sites[0].Distance < sites.Sites[1].Distance);
        }

        [Fact]
        public void NearbySitesPageOnAfterTheAllTabWasOpened()
        {
            Geolocation.SetPosition(51.2639, 4.40);
            // The pager is shared through App's provider, so its page size is cut to 4 here and
            // put back to 20 in finally for the other tests.
            var pager = global::Time.App.ServiceProvider.GetRequiredService<global::Time.Services.IPagedRequestService<SiteSearchRequest>>();
            pager.PageSize = 4;
            try
            {
                var sites = new global::Time.ViewModels.Popups.SelectSiteViewModel(site => { });
                sites.OnAppearing();
                // The first nearby page holds 4 of the 5 nearby sites, with the Recent tab hidden.
                Eventually(() => sites.Sites.Count == 4 && !sites.IsBusy && sites.NonVisibleTab == global::Time.ViewModels.Popups.List.Recent, "the first nearby page is listed");
                var nearby = sites.Sites;
                // Opening the All tab replaces the list with its own first page of 4.
                sites.AllSelectedCommand.Execute(null);
                Eventually(() => sites.Sites != nearby && sites.Sites.Count == 4, "the first page of all sites is listed");

                sites.NearbySelectedCommand.Execute(null);
                // Back on Nearby, the fourth and last item appearing asks for the next page, which
                // adds the fifth site. The list must stay ordered by distance.
                sites.ItemAppearingCommand.Execute(sites.Sites[3]);

                Eventually(() => sites.Sites.Count == 5, "the next nearby page is added");
                Assert.Equal(sites.Sites.OrderBy(s => s.Distance).Select(s => s.Description), sites.Sites.Select(s => s.Description));
            }
            finally
            {
                pager.PageSize = 20;
            }
        }

        [Fact]
        public void CodesAreSearchedOrWrittenFreely()
        {
            global::Time.Models.TemplateCodeProject chosen = null;
            var codes = new global::Time.ViewModels.Popups.SelectCodeViewModel(code => chosen = code);

            codes.Query = "P-20";
            // Searching P-20 matches a single project, P-2001 North tower.
            codes.SearchCommand.Execute(null);
            Eventually(() => codes.Projects.Count == 1 && codes.Projects[0].Description == "P-2001 North tower", "the search finds the code");
        }

        [Fact]
        public void SuggestedMomentsComeFromTheVehiclesTrips()
        {
            // Suggestions are asked for unit 201 from the start of today, and the test expects at
            // least one.
            Session.SelectedStatus = new TemplateStatusActivity { UnitId = 201, StartTime = DateTime.Today };
            var moments = new global::Time.ViewModels.Popups.SuggestedMomentsViewModel((moment, to) => { });

            moments.OnAppearing();

            Eventually(() => moments.Moments.Count > 0, "the trips of the day are suggested");
        }
    }
}
