/*
 * Exercises a vehicle crew in Time by driving its view models and reading back state in three
 * places: the in-memory `Session`, the phone's local driver table through `DriverDao`, and the
 * server through `Gateway`. `Badge`, `Overview`, `VanWithAnnaAndBram` and `StoredDriver` are also
 * shared with other Time test classes. A test first signs in with a vehicle, fleet or person
 * commissioning code, boards persons with simulated NFC badges, then runs commands and waits with
 * `Eventually` for the app's own threads to settle. Because the Time collection runs its tests one
 * after another on one app, each test starts from `FreshPhone` and ends with popups cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DorvoRix.BralaVo.Contracts;
using Rg.Plugins.Popup.Services;
using Time.Database.Daos;
using Time.Models;
using Time.ViewModels;
using Time.ViewModels.StatusSelection;
using Time.ViewModels.VehicleSection;
using Time.Views.Popups;
using Time.Views.VehicleSection;
using Xamarin.Forms;
using Xunit;
using static DorvoRix.Tests.Time.CommissioningTests;
using static DorvoRix.Tests.Time.PersonJobsTests;
using static DorvoRix.Tests.Waits;

namespace DorvoRix.Tests.Time
{
    /// <summary>
    /// A vehicle's crew in Time, signed in with a vehicle's or a fleet's commissioning code: badges
    /// board the crew, the driver changes, the crew leaves, and the vehicle is chosen or switched.
    /// </summary>
    [Collection("Time")]
    public class VehicleJobsTests : IDisposable
    {
        /// <summary>
        /// Badge UIDs held to the NFC reader; `AnnaBadge` boards Anna and `BramBadge` boards Bram.
        /// </summary>
        internal const string AnnaBadge = "04A1B2C3D4E501";
        internal const string BramBadge = "04A1B2C3D4E502";

        public VehicleJobsTests(TimeAppFixture time)
        {
            FreshPhone();
        }

        public void Dispose()
        {
            // Clears any popup the test left open, such as one answered or asserted on, before the
            // next test in the collection starts.
            PopupNavigation.Instance.PopAllAsync(false).Wait();
        }

        /// <summary>
        /// The phone's NFC reader reads the badge; reads closer than a second apart are dropped by
        /// the app, so each waits that long.
        /// </summary>
        internal static void Badge(string uid)
        {
            // 1100 ms rather than exactly a second leaves a margin, so back-to-back badges in one
            // test are never dropped.
            Thread.Sleep(1100);
            Plugin.NFC.CrossNFC.HoldTag(uid);
        }

        /// <summary>
        /// Loads the crew, then boards the badges one at a time. Each badge waits until the list
        /// has grown past its earlier count and loading has stopped. With no badges it only reloads
        /// the stored crew.
        /// </summary>
        internal static VehicleOverviewViewModel Overview(params string[] badges)
        {
            var overview = new VehicleOverviewViewModel();
            overview.OnAppearing();
            Eventually(() => !overview.IsBusy, "the crew loads");
            foreach (var badge in badges)
            {
                // The count before the badge is read first, because a growing list is the only
                // sign that this badge boarded.
                int before = overview.Drivers.Count;
                Badge(badge);
                Eventually(() => overview.Drivers.Count > before && !overview.IsBusy, $"badge {badge} boards");
            }
            return overview;
        }

        /// <summary>
        /// Signs in with the van's code and boards Anna and Bram, who both work on the server.
        /// </summary>
        internal static VehicleOverviewViewModel VanWithAnnaAndBram()
        {
            SignInVan();
            // Posts status 1 for both persons on unit 201 before they board, so the server already
            // holds a current status for them when the app asks.
            Gateway.PostTimeIdentification(new TimeIdentificationMo
            {
                Status = 1,
                Unit = 201,
                IdentificationTimestamp = DateTime.Now,
                PersonIdentificationMos = new List<PersonIdentificationMo> { new PersonIdentificationMo { Person = Anna }, new PersonIdentificationMo { Person = Bram } }
            }).Wait();
            return Overview(AnnaBadge, BramBadge);
        }

        /// <summary>
        /// Boards Anna and Bram and makes Anna, selected alone, the driver.
        /// </summary>
        private static VehicleOverviewViewModel VanDrivenByAnna()
        {
            var overview = VanWithAnnaAndBram();
            // Clears the selection so that Anna alone is selected when the driver is changed.
            overview.DeSelectAllCommand.Execute(null);
            overview.Drivers.First(d => d.PersonId == Anna).IsSelected = true;
            // Setting `IsSelected` alone does not run the view model's handling;
            // `DriverSelectedCommand` is then run with a driver entry, as after a tap on the list.
            overview.DriverSelectedCommand.Execute(overview.Drivers.First());
            overview.ChangeDriverCommand.Execute(null);
            Eventually(() => StoredDriver(Anna), "Anna drives");
            return overview;
        }

        internal static bool StoredDriver(long person)
        {
            // Reads unit 201's crew from the local table. `Single` throws if the person is missing
            // or appears twice; inside `Eventually` that means "not yet", elsewhere it fails the
            // test.
            return new DriverDao().SelectDrivers(201, true).Result.Single(d => d.PersonId == person).IsDriver;
        }

        [Fact]
        public void BadgesBoardTheCrewAndTheyAreKept()
        {
            var overview = VanWithAnnaAndBram();

            // The order follows the badges, Anna first, and boarding leaves everyone selected.
            Assert.Equal(new long?[] { Anna, Bram }, overview.Drivers.Select(d => d.PersonId));
            Assert.True(overview.SelectedAll);
            Assert.Equal(2, new DriverDao().SelectDrivers(201, true).Result.Count);

            // Clearing the in-memory crew and building a new overview shows that the two persons
            // are reloaded from the local table.
            Session.DriverList.Clear();
            Assert.Equal(2, Overview().Drivers.Count);
        }

        [Fact]
        public void SelectAllAndNoneDecideWhomTheStatusIsFor()
        {
            var overview = VanWithAnnaAndBram();

            // With no one selected, `SomeSelected` is false. Selecting all and then unselecting
            // Anna leaves Bram, who must be the only person the status opens for.
            overview.DeSelectAllCommand.Execute(null);
            Assert.False(overview.SomeSelected);
            overview.SelectAllCommand.Execute(null);
            overview.Drivers.First(d => d.PersonId == Anna).IsSelected = false;
            overview.DriverSelectedCommand.Execute(overview.Drivers.First());
            overview.SetStatusCommand.Execute(null);

            Eventually(() => Location.Contains("SetStatusView"), "the statuses open");
            Assert.Equal(new long?[] { Bram }, Session.SelectedPersons.Select(p => p.PersonId));
        }

        [Fact]
        public void SelectingAPersonOpensTheirTimeline()
        {
            var overview = VanWithAnnaAndBram();

            // The tapped driver becomes the only selected person, and their timeline opens.
            overview.SelectPersonCommand.Execute(overview.Drivers.First(d => d.PersonId == Bram));

            Eventually(() => Location.Contains("PersonTimeoverviewView"), "the person's timeline opens");
            Assert.Equal(Bram, Session.SelectedPersons.Single().PersonId);
        }

        [Fact]
        public void ChangingDriverToTheOneSelectedPostsItAndMarksThem()
        {
            var overview = VanWithAnnaAndBram();
            overview.DeSelectAllCommand.Execute(null);
            // With exactly one person selected, changing the driver posts them directly, without
            // `SelectDriverView`, and clears the earlier driver in storage.
            overview.Drivers.First(d => d.PersonId == Bram).IsSelected = true;
            overview.DriverSelectedCommand.Execute(overview.Drivers.First());

            overview.ChangeDriverCommand.Execute(null);

            Eventually(() => overview.Drivers.Any(d => d.PersonId == Bram && d.IsDriver), "Bram drives");
            Assert.True(StoredDriver(Bram));
            Assert.False(StoredDriver(Anna));
        }

        [Fact]
        public void DrivingStatusOfTheOtherOneMakesThemTheOnlyDriver()
        {
            VanDrivenByAnna();
            // The selection is set in the session directly, as when the details page is reached
            // for Bram alone.
            Session.SelectedPersons.Clear();
            Session.SelectedPersons.Add(Session.DriverList.First(d => d.PersonId == Bram));

            var drive = Details("Drive");
            // `IsDriverSelected` is a string, so the driver choice is given as "True".
            drive.IsDriverSelected = "True";
            drive.ConfirmStatusCommand.Execute(null);

            Eventually(() => StoredDriver(Bram), "Bram drives");
            Assert.False(StoredDriver(Anna));
            // After Drive is confirmed for Bram, Anna's driver mark is cleared both in storage and
            // in the session, leaving one driver.
            Assert.Equal(new long?[] { Bram }, Session.DriverList.Where(d => d.IsDriver).Select(d => d.PersonId));
        }

        [Fact]
        public void StatusChangedAwayFromEndOfDayKeepsThePersonAboard()
        {
            VanWithAnnaAndBram();
            Session.SelectedPersons.Clear();
            Session.SelectedPersons.Add(Session.DriverList.First(d => d.PersonId == Bram));
            // The details open on End of day, and the test then changes the status away from it
            // before confirming.
            var details = Details("End of day");

            details.ChangeStatusCommand.Execute(null);
            // The statuses page is found through the shell's current page, and its binding context
            // is used because it is the instance the navigation created.
            Eventually(() => Shell.Current.CurrentPage?.BindingContext is SetStatusViewModel, "the statuses open");
            var statuses = (SetStatusViewModel)Shell.Current.CurrentPage.BindingContext;
            statuses.OnAppearing();
            Eventually(() => statuses.Statuses.Any(s => s.StatusDescription == "Break") && !statuses.IsBusy, "the statuses load");
            statuses.ItemSelectedCommand.Execute(statuses.Statuses.First(s => s.StatusDescription == "Break"));
            // The wait is over only once Break is chosen and the statuses page has been left, so
            // `details` sees the new status when it reloads.
            Eventually(() => Session.SelectedStatus?.StatusDescription == "Break" && !(Shell.Current.CurrentPage?.BindingContext is SetStatusViewModel), "Break is chosen");
            details.OnAppearing();
            Eventually(() => !details.IsBusy, "the details of Break load");
            // Status 4 is the one expected for Break. When it is posted, the selected status is
            // cleared, and both persons stay on unit 201 in boarding order.
            details.ConfirmStatusCommand.Execute(null);

            Eventually(() => Gateway.GetTimeCurrentState(Bram).Result.Item2.LastIdentifications.OrderBy(i => i.IdentificationTimestamp).Last().Status == 4, "Bram's break is posted");
            Eventually(() => Session.SelectedStatus == null, "the break is confirmed");
            Assert.Equal(new long[] { Anna, Bram }, new DriverDao().SelectDrivers(201, true).Result.Select(d => d.PersonId));
        }

        [Fact]
        public void ChangingDriverAmongSeveralIsChosenOnSelectDriverView()
        {
            var overview = VanWithAnnaAndBram();
            // Chris gets status 1 on the server, like Anna and Bram, and then boards as a third
            // crew member.
            Gateway.PostTimeIdentification(new TimeIdentificationMo
            {
                Status = 1,
                Unit = 201,
                IdentificationTimestamp = DateTime.Now,
                PersonIdentificationMos = new List<PersonIdentificationMo> { new PersonIdentificationMo { Person = Chris } }
            }).Wait();
            Badge("04A1B2C3D4E503");
            Eventually(() => overview.Drivers.Count == 3 && !overview.IsBusy, "Chris, who never drives, boards");

            // All three are still selected from boarding. With several selected, the driver is
            // chosen on `SelectDriverView`.
            overview.ChangeDriverCommand.Execute(null);
            Eventually(() => Location.Contains("SelectDriverView"), "the driver is chosen among the crew");
            var choose = new SelectDriverViewModel();
            // The list offers only two of the three crew members; Chris is not offered.
            Assert.Equal(2, choose.DriverList.Count);
            choose.SelectDriverCommand.Execute(choose.DriverList.First(d => d.PersonId == Anna));

            Eventually(() => !choose.IsBusy && StoredDriver(Anna), "Anna is kept as the driver");
            Assert.False(StoredDriver(Bram));
            // Choosing a driver leaves the session's crew in boarding order.
            Assert.Equal(new long?[] { Anna, Bram, Chris }, Session.DriverList.Select(d => d.PersonId));
        }

        [Fact]
        public void AllPassengersLeavesTheCrewWithoutDriver()
        {
            var overview = VanWithAnnaAndBram();
            overview.ChangeDriverCommand.Execute(null);
            Eventually(() => Location.Contains("SelectDriverView"), "the driver is chosen among the crew");
            var choose = new SelectDriverViewModel();
            choose.SelectDriverCommand.Execute(choose.DriverList.First(d => d.PersonId == Anna));
            Eventually(() => StoredDriver(Anna), "Anna drives");

            // Declaring everyone a passenger clears Anna's driver mark in storage and in the
            // session, and no save-failure popup may appear.
            choose.AllPassengersCommand.Execute(null);

            Eventually(() => !choose.IsBusy && !StoredDriver(Anna), "no one drives");
            Assert.DoesNotContain(Session.DriverList, d => d.IsDriver);
            Assert.Null(Popup<FailedToSaveData>());
        }

        [Fact]
        public void DriverChosenForAStatusIsHandedBack()
        {
            VanWithAnnaAndBram();
            Session.SelectedPersons.Clear();
            Session.SelectedPersons.AddRange(Session.DriverList);
            Shell.Current.GoToAsync("LeaveVehicleView").Wait();
            // The `QPGoBack` query value reaches the view model as the string "True". With it set,
            // the chosen driver is handed back to `LeaveVehicleView` instead of being stored, so
            // Bram is not marked.
            Shell.Current.GoToAsync("SelectDriverView?QPGoBack=True").Wait();
            var choose = (SelectDriverViewModel)Shell.Current.CurrentPage.BindingContext;
            Assert.Equal("True", choose.QPGoBack);

            choose.SelectDriverCommand.Execute(choose.DriverList.First(d => d.PersonId == Bram));

            Eventually(() => Shell.Current.CurrentPage is LeaveVehicleView, "the choice is handed back");
            Assert.False(StoredDriver(Bram));
        }

        [Fact]
        public void DriverWithoutStatusCannotDrive()
        {
            Continue(FleetCode, true);
            // A fleet sign-in sets `SwitchUnit`, and `QPFilterAppToken` = "True" lists the fleet's
            // four vehicles.
            Eventually(() => Session.Login?.SwitchUnit == true, "the fleet signs in");
            var vehicles = new SelectVehicleViewModel { QPFilterAppToken = "True" };
            vehicles.OnAppearing();
            Eventually(() => vehicles.SearchedVehicleList.Count == 4, "the fleet's four vehicles are listed");
            vehicles.ItemSelectedCommand.Execute(vehicles.SearchedVehicleList.Single(v => v.Id == 204));
            Eventually(() => Session.Login.RelatedUnit == 204 && Location.Contains("VehicleOverviewView"), "the pickup is chosen");
            // This badge's person has no status posted on the server, unlike the van helper's
            // crew.
            var overview = Overview("04A1B2C3D4E506");

            overview.ChangeDriverCommand.Execute(null);

            // The driver change is refused with the `NoStatusSetDriver` popup, which is answered,
            // and the only person on unit 204 stays a passenger.
            Answer<NoStatusSetDriver>();
            Assert.False(new DriverDao().SelectDrivers(204, true).Result.Single().IsDriver);
        }

        [Fact]
        public void DriverLeavingKeepsTheStatusAndTheRestChooseANewDriver()
        {
            var overview = VanDrivenByAnna();

            // Anna is selected as the one leaving, while the driver she was made.
            overview.Drivers.First(d => d.PersonId == Anna).IsSelected = true;
            overview.LeaveVehicleCommand.Execute(null);
            Eventually(() => Shell.Current.CurrentPage is LeaveVehicleView, "the leave page opens");
            var leave = (LeaveVehicleViewModel)Shell.Current.CurrentPage.BindingContext;
            leave.OnAppearing();
            Eventually(() => leave.Statuses.Count > 0 && !leave.IsBusy, "the statuses after leaving load");
            // Leaving with the preselected status removes Anna from unit 201. Bram, who is left,
            // becomes the selected person, and `SelectDriverView` opens for the new driver.
            leave.LeaveVehicleCommand.Execute(null);

            Eventually(() => Location.Contains("SelectDriverView"), "the rest choose a new driver");
            Assert.Equal(new long[] { Bram }, new DriverDao().SelectDrivers(201, true).Result.Select(d => d.PersonId));
            Assert.Equal(Bram, Session.SelectedPersons.Single().PersonId);
        }

        [Fact]
        public void LeavingWithAnotherStatusGoesToItsDetails()
        {
            VanWithAnnaAndBram();
            Session.SelectedPersons.Clear();
            Session.SelectedPersons.Add(Session.DriverList.First(d => d.PersonId == Bram));
            var leave = new LeaveVehicleViewModel();
            leave.OnAppearing();
            Eventually(() => leave.Statuses.Count > 0 && !leave.IsBusy, "the statuses after leaving load");

            // The flag is set and `CheckedChangedCommand` is run with the same status, so Break
            // replaces the default choice.
            leave.Statuses.First(s => s.StatusDescription == "Break").IsSelected = true;
            leave.CheckedChangedCommand.Execute(leave.Statuses.First(s => s.StatusDescription == "Break"));
            leave.LeaveVehicleCommand.Execute(null);

            Eventually(() => Location.Contains("SetStatusDetailsView"), "the new status's details open");
            Assert.Equal("Break", Session.SelectedStatus.StatusDescription);
            // Both persons remain stored until the new status is confirmed; only then does Bram
            // leave unit 201, as the waits below show.
            Assert.Equal(2, new DriverDao().SelectDrivers(201, true).Result.Count);

            OpenedDetails().ConfirmStatusCommand.Execute(null);
            Eventually(() => Gateway.GetTimeCurrentState(Bram).Result.Item2.LastIdentifications.OrderBy(i => i.IdentificationTimestamp).Last().Status == 4, "Bram's status after leaving is posted");
            Eventually(() => new DriverDao().SelectDrivers(201, true).Result.Select(d => d.PersonId).SequenceEqual(new long[] { Anna }), "Bram has left the van");
        }

        [Fact]
        public void FleetVehicleIsSearchedScannedAndSwitched()
        {
            Continue(FleetCode, true);
            Eventually(() => Session.Login?.SwitchUnit == true, "the fleet signs in");
            var vehicles = new SelectVehicleViewModel { QPFilterAppToken = "True" };
            vehicles.OnAppearing();
            Eventually(() => vehicles.SearchedVehicleList.Count == 4 && !vehicles.IsBusy, "the fleet's four vehicles are listed");
            // A fleet sign-in does not offer "no vehicle".
            Assert.False(vehicles.CanSetNoVehicle);

            // Searching "Van" narrows the four vehicles to two, and picking the first one stores
            // unit 201 in the current login.
            vehicles.SearchText = "Van";
            vehicles.SearchCommand.Execute(null);
            Eventually(() => vehicles.SearchedVehicleList.Count == 2 && !vehicles.IsBusy, "the search finds the two vans");
            vehicles.ItemSelectedCommand.Execute(vehicles.SearchedVehicleList.First());
            Eventually(() => new LoginDao().SelectCurrentLoggedIn().Result.RelatedUnit == 201, "the first van is kept");

            // The scanner is given a vehicle code; the scan selects unit 203 and opens its
            // overview.
            ZXing.Mobile.MobileBarcodeScanner.GiveCode("VAN-203");
            vehicles.ScanCodeCommand.Execute(null);
            Eventually(() => new LoginDao().SelectCurrentLoggedIn().Result.RelatedUnit == 203 && Location.Contains("VehicleOverviewView"), "the scanned van is kept");

            // Switching vehicle again (the flyout's menu): the van's NFC tag is read.
            vehicles.OnAppearing();
            Eventually(() => !vehicles.IsBusy, "the vehicles load again");
            // A vehicle tag read while the list is shown chooses unit 201 and sets
            // `ReloadVehicle`.
            Badge("04CC00000201");
            Eventually(() => Session.Login.RelatedUnit == 201 && Session.ReloadVehicle, "the van's tag chooses it");
        }

        [Fact]
        public void PersonCanChooseNoVehicle()
        {
            Continue(PersonCode, false);
            Eventually(() => Session.Login?.RelatedPerson == Anna, "Anna signs in");
            var vehicles = new SelectVehicleViewModel();
            vehicles.OnAppearing();
            // A person sign-in offers "no vehicle", unlike a fleet sign-in.
            Eventually(() => vehicles.CanSetNoVehicle && !vehicles.IsBusy, "no vehicle is offered to a person");
            vehicles.ItemSelectedCommand.Execute(vehicles.SearchedVehicleList.First(v => v.Id == 202));
            Eventually(() => Session.Login.RelatedUnit == 202, "the truck is chosen");

            vehicles.NoVehicleCommand.Execute(null);

            // Choosing no vehicle clears the stored unit but still sets its timestamp, so the
            // choice itself is recorded.
            Eventually(() => new LoginDao().SelectCurrentLoggedIn().Result.RelatedUnitTimeStamp != null && Session.Login.RelatedUnit == null, "no vehicle is kept");
            Assert.Null(new LoginDao().SelectCurrentLoggedIn().Result.RelatedUnit);
        }

        [Fact]
        public void FlyoutDarkThemeSwitchIsKept()
        {
            SignInVan();
            var shell = new AppShellViewModel();
            shell.ReloadSession();

            shell.DarkTheme = true;
            shell.ToggledDarkThemeCommand.Execute(null);

            Eventually(() => new LoginDao().SelectCurrentLoggedIn().Result.DarkTheme == true, "the dark theme is kept");
            Assert.Equal(OSAppTheme.Dark, Application.Current.UserAppTheme);
            // `Application.Current` is shared by the collection's tests, so the theme is reset to
            // keep it from reaching the next test.
            Application.Current.UserAppTheme = OSAppTheme.Unspecified;
        }
    }
}
