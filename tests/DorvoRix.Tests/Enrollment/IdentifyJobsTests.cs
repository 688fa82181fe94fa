/*
 * Drives the Enrollment app's view models, taken from its service provider, through sign-in, tag
 * and barcode scans, searches, location choice and details pages. Each test asserts on the shown
 * page, the open popups, the preferences and the server's data as read through the gateway
 * service. The constructor runs before every test: it clears preferences, signs in, sets the
 * username preference, puts the device at Depot Boom's coordinates, initializes navigation and
 * makes location 802 current. Dispose closes MainView's listening, pops every popup and lets any
 * loading location search settle. Several tests change server data (SKUs, an asset's location, tag
 * links) and undo it, most of them in finally blocks, because the collection shares one app and
 * one server and runs its tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Enums;
using DorvoRix.Models;
using DorvoRix.Services.Navigation;
using DorvoRix.ViewModels.PopUps;
using Enrollment.Models;
using Enrollment.Services.Limit;
using Enrollment.Services.Location;
using Enrollment.ViewModels;
using Enrollment.ViewModels.DetailsAsset;
using Enrollment.ViewModels.DetailsConsumable;
using Enrollment.ViewModels.DetailsSku;
using Enrollment.ViewModels.DetailsTag;
using Enrollment.ViewModels.LocationSearch;
using Enrollment.ViewModels.Popups;
using Enrollment.ViewModels.SearchEntity;
using Enrollment.ViewModels.Shared;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static DorvoRix.Tests.Enrollment.Steps;
using static DorvoRix.Tests.Waits;

namespace DorvoRix.Tests.Enrollment
{
    /// <summary>
    /// Enrollment's sign-in, identify, search, location and details jobs through its own view models, as
    /// App joins them, against the back-end stand-in.
    /// </summary>
    [Collection("Enrollment")]
    public class IdentifyJobsTests : IDisposable
    {
        /// <summary>
        /// The same coordinates go to the device's geolocation and to the current location record,
        /// so the device starts right at its current location. The distance sort and
        /// closer-location tests move the device away from here.
        /// </summary>
        private const double BoomLatitude = 51.087;
        private const double BoomLongitude = 4.366;

        private readonly EnrollmentAppFixture enrollment;
        /// <summary>
        /// Set by Main() and otherwise null. Dispose calls OnDisappearing on it so that a MainView
        /// opened by one test stops listening for tags before the next test starts.
        /// </summary>
        private MainViewModel main;

        public IdentifyJobsTests(EnrollmentAppFixture enrollment)
        {
            this.enrollment = enrollment;
            // Clearing first keeps preferences from earlier tests out of this one, such as the
            // acceptance flag that the environment switch test sets or a username that a sign-in
            // test writes.
            Preferences.Clear();
            enrollment.SignIn();
            // The fixture's sign-in does not write this preference, so it is set here for
            // MainView's username and for the sign-in tests, which check that a different name
            // replaces it.
            Preferences.Set("username", "anna");
            Geolocation.SetPosition(BoomLatitude, BoomLongitude);
            Service<INavigationService>().Initialize();
            // Location 802 is placed at the device's own position, so MainView has a current
            // location and, with the device not moved, is near it.
            Service<ILocationService>().SetLocation(new LocationModel { Id = 802, Description = "Depot Boom", Lat = BoomLatitude, Lon = BoomLongitude });
        }

        public void Dispose()
        {
            // Called before the popups are popped, so MainView stops reacting to tags while the
            // stack is being emptied.
            main?.OnDisappearing();
            // False is passed, and Wait blocks, so every popup is gone before the next test's
            // constructor runs.
            PopupNavigation.Instance.PopAllAsync(false).Wait();
            // A location search loads on its own thread; the next test waits until it has done so.
            foreach (var search in ((NavigationPage)Application.Current.MainPage).Navigation.NavigationStack.Select(p => p.BindingContext).OfType<LocationSearchViewModel>())
            {
                // The location list starts with a "none" entry (see
                // ChosenLocationBecomesTheCurrentOne), so a count above one means the real
                // locations have arrived.
                Eventually(() => !search.IsBusy && search.Locations.Count > 1, "the location search settles");
            }
            Thread.Sleep(200);
        }

        /// <summary>
        /// MainView as the user sees it: its view model appeared, listening for tags.
        /// </summary>
        private MainViewModel Main()
        {
            // Navigation is blocked on so that Shown already reports MainViewModel on the next
            // line.
            Service<INavigationService>().NavigateToAsync<MainViewModel>(false).Wait();
            main = (MainViewModel)Shown;
            // The test calls OnAppearing itself, as the page would, because that is what starts
            // the view model listening for tags.
            main.OnAppearing();
            return main;
        }

        private static LoginViewModel LoginForm(string username, string password)
        {
            // An empty token shows the login page to a signed-out gateway. The command under test
            // then does the only sign-in.
            Service<IBralaVoLogin>().CurrentToken = string.Empty;
            Service<INavigationService>().NavigateToAsync<LoginViewModel>(false).Wait();
            var login = (LoginViewModel)Shown;
            // The form's fields are set through their Value properties, as the bound entries would
            // set them.
            login.LvOptions.Username.Value = username;
            login.LvOptions.Password.Value = password;
            return login;
        }

        [Fact]
        public void PasswordSignInStoresTheUserAndOpensTheLocationSearch()
        {
            // A stored location for the user would let sign-in skip the location choice, so it is
            // deleted and the current location is cleared before the form opens.
            var locations = Service<ILocationService>();
            var stored = locations.GetUserLocation("anna");
            if (stored != null)
            {
                locations.DeleteUserLocation(stored);
            }
            locations.CurrentLocation = null;
            var login = LoginForm("anna", "anna-2026");

            login.LoginCommand.Execute(LoginType.NONE);

            // Only a user with no location is sent to LocationSearch. The username preference
            // equal to the signed-in name shows that the sign-in finished.
            Eventually(() => Shown is LocationSearchViewModel, "a user without a location chooses one first");
            Assert.Equal("anna", Preferences.Get("username", ""));
        }

        [Fact]
        public void TwoFactorAccountSignsInWithTheOneTimePassword()
        {
            var login = LoginForm("bram", "bram-2026");

            // The first execution only asks for the second factor. The same command is run again
            // once the one-time password is filled in.
            login.LoginCommand.Execute(LoginType.NONE);
            Eventually(() => login.LvOptions.HasTwoFactor, "the one-time password is asked");
            login.LvOptions.OneTimePassword.Value = "111111";
            login.LoginCommand.Execute(LoginType.NONE);
            // Waiting for IsBusy to drop as well keeps the next attempt from starting while the
            // refused one is still running.
            Eventually(() => !string.IsNullOrEmpty(login.LvOptions.Error) && !login.IsBusy, "a wrong one-time password is refused and the spinner stops");
            login.LvOptions.OneTimePassword.Value = "424242";
            login.LoginCommand.Execute(LoginType.NONE);

            // The constructor stored "anna", so seeing "bram" in the preference shows that the
            // accepted one-time password completed the sign-in.
            Eventually(() => Preferences.Get("username", "") == "bram", "the two-factor sign-in completes");
        }

        [Fact]
        public void LinkedUserIsChosenAfterSignIn()
        {
            var login = LoginForm("fleet", "fleet-2026");

            login.LoginCommand.Execute(LoginType.NONE);
            // This account has two linked users. ContinueCommand signs in as whichever one is
            // marked IsSelected, here the user with Id 4.
            Eventually(() => login.LvOptions.IsMultiUser && login.LvOptions.Users.Count == 2, "the linked users are listed");
            login.LvOptions.Users.Single(u => u.Id == 4).IsSelected = true;
            login.ContinueCommand.Execute(null);

            Eventually(() => Service<IBralaVoLogin>().UserId == 4 && Preferences.ContainsKey("username"), "the chosen user is signed in");
        }

        [Fact]
        public void ResetPasswordOpensTheServersPage()
        {
            // Reset does not read the credentials, so empty ones are enough.
            var login = LoginForm("", "");
            var output = new StringWriter();
            var console = Console.Out;
            // The opened reset page shows up only as text written to Console.Out, so that output
            // is captured. The finally block puts the old writer back even when Eventually fails.
            Console.SetOut(output);
            try
            {
                login.ResetPasswordCommand.Execute(null);
                Eventually(() => output.ToString().Contains("/reset-password-form?application="), "the reset page is opened");
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void EnvironmentSwitchIsKeptThroughLogout()
        {
            // Sets the acceptance environment preference (KEY_ACCEPTANCE). The assertions after
            // logout check that it survives while the token and username are removed.
            new EnvironmentViewModel().SetAcceptanceCommand.Execute(null);
            Main().LogoutCommand.Execute(null);
            Eventually(() => Popup<LogoutConfirmViewModel>() != null, "logout asks to confirm");

            // Nothing signs out until the confirm popup's command runs.
            Popup<LogoutConfirmViewModel>().ConfirmCommand.Execute(null);

            Eventually(() => Shown is LoginViewModel, "the login page follows the logout");
            Assert.True(string.IsNullOrEmpty(Service<IBralaVoLogin>().CurrentToken));
            Assert.True(Preferences.Get(EnvironmentViewModel.KEY_ACCEPTANCE, false));
            Assert.False(Preferences.ContainsKey("username"));
        }

        [Fact]
        public void MainShowsTheLocationAndLicenceTotals()
        {
            // The expected summary is built from the same licence list, as "sum of Used / sum of
            // Max". For example, licences with Used 3 and 5 and Max 10 and 20 give "8 / 30".
            var (_, licences) = Service<IBralaVoService>().GetLicenses().Result;

            var view = Main();

            Eventually(() => view.LicenseSummary == $"{licences.Sum(l => l.Used)} / {licences.Sum(l => l.Max)}", "the licence totals are shown");
            Assert.Equal("Depot Boom", view.Location);
            Assert.Equal("anna", view.Username);
        }

        [Theory]
        [InlineData("04AA11BB22CC02", typeof(DetailsConsumableInfoViewModel))]
        [InlineData("04AA11BB22CC03", typeof(DetailsSkuViewModel))]
        [InlineData("04AA11BB22CC08", typeof(DetailsTagInfoViewModel))]
        [InlineData("QR-ASSET-402", typeof(DetailsAssetInfoViewModel))]
        public void ScannedTagOpensTheDetailsOfWhatItLinks(string code, Type details)
        {
            // The NFC scan command opens ScanNfcViewModel as a popup. The tag is held only once
            // that popup is present, and the popup must close when the details open.
            Main().NFCScanCommand.Execute(null);
            Eventually(() => Popup<ScanNfcViewModel>() != null, "the phone is ready to scan");

            Plugin.NFC.CrossNFC.HoldTag(code);

            Eventually(() => details.IsInstanceOfType(Shown), $"{code} opens {details.Name}");
            Assert.Null(Popup<ScanNfcViewModel>());
        }

        [Fact]
        public void ConsumableTagShowsStockAndSkusAndDeletesOneOnConfirm()
        {
            var gateway = Service<IBralaVoService>();
            // The Guid in "N" format adds 32 hex digits with no hyphens, so each run creates a SKU
            // code no other SKU has. skuId is nullable, so it is read with .Value later.
            var (_, skuId) = gateway.PostSkuCreate(new StockKeepingUnitCreateRequest { Consumable = 501, Description = "Test box", Amount = 7, Code = "SKU-TEST-" + Guid.NewGuid().ToString("N") }).Result;
            // No NFC scan command is run here. MainView's own tag listening, started by Main(),
            // handles the held tag.
            Main();

            Plugin.NFC.CrossNFC.HoldTag("04AA11BB22CC02");
            Eventually(() => Shown is DetailsConsumableInfoViewModel details && details.HasSkus, "the consumable's SKUs are listed");
            var consumable = (DetailsConsumableInfoViewModel)Shown;
            // The total must equal current plus other locations' stock, with a missing count taken
            // as 0.
            Assert.Equal(consumable.Model.Consumable.NrInStockCurrentLocation.GetValueOrDefault() + consumable.Model.Consumable.NrInStockOtherLocations.GetValueOrDefault(), consumable.NrInStockTotal);
            var sku = consumable.SkuCollection.Single(s => s.Id == skuId);

            consumable.DeleteSKuCommand.Execute(sku);
            Eventually(() => Popup<DialogViewModel>() != null, "the delete is confirmed first");
            // Until the dialog is confirmed, the SKU stays in the list. The check after confirming
            // is both the list change and the server no longer finding the SKU.
            Assert.Contains(sku, consumable.SkuCollection);
            Popup<DialogViewModel>().ConfirmCommand.Execute(null);

            Eventually(() => !consumable.SkuCollection.Contains(sku), "the SKU leaves the list");
            Assert.False(gateway.GetSkuById(skuId.Value).Result.Item1.Success);
        }

        [Fact]
        public void AssetAtAnotherLocationOffersATransfer()
        {
            var gateway = Service<IBralaVoService>();
            Main();

            // This tag links asset 401, which sits at another location, so a scan-behaviour popup
            // offers a transfer instead of opening the details.
            Plugin.NFC.CrossNFC.HoldTag("04AA11BB22CC01");
            Eventually(() => Popup<ScanBehaviourPopupViewModel>() != null, "the asset's other location is pointed out");
            try
            {
                // Three popups follow in order: the offer, the transfer form and the success
                // dialog. Each is looked up afresh, because Popup<T> returns the one now open.
                Popup<ScanBehaviourPopupViewModel>().TransferCommand.Execute(null);
                Eventually(() => Popup<CreateTransferViewModel>() != null, "the transfer is asked");
                Popup<CreateTransferViewModel>().TransferCommand.Execute(null);
                Eventually(() => Popup<DialogViewModel>() != null, "the transfer is done");
                Popup<DialogViewModel>().ConfirmCommand.Execute(null);

                Eventually(() => Shown is DetailsAssetInfoViewModel, "the asset's details follow the transfer");
                // 802 is the current location, so the transfer moved the asset here.
                Assert.Equal(802, gateway.GetUnitById(401).Result.Item2.LastCostStockLocation);
            }
            finally
            {
                // Moves asset 401 back from 802 to 801 even if an assertion failed, so later tests
                // find it at the other location again.
                gateway.PostTransfers(new TransferCreateRequest { SourceLocationId = 802, TargetLocationId = 801, Items = new System.Collections.Generic.List<TransferItemCreateMo> { new TransferItemCreateMo { AssetId = 401 } } }).Wait();
            }
        }

        [Fact]
        public void TagHeldToTheConnectedAcrReaderOpensItsDetails()
        {
            Main();
            // The ACR scanner page gets no parameter. The test calls its OnAppearing and
            // OnDisappearing itself, as for MainView.
            var acr = Open<global::DorvoRix.ViewModels.ACRScannerViewModel>(null);
            acr.OnAppearing();
            acr.ScanCommand.Execute(null);
            Eventually(() => acr.ScanItems.Count == 1, "the paired reader is found");
            try
            {
                acr.ItemSelectedCommand.Execute(acr.ScanItems[0]);
                Eventually(() => acr.IsConnected, "the reader connects");
                // The reader stays connected after its page is left. Going back and calling
                // main.OnAppearing again restarts MainView's listening, which handles the tag held
                // to the reader.
                acr.OnDisappearing();
                Service<INavigationService>().GoBack().Wait();
                main.OnAppearing();

                PhoneHost.EnrollmentHead.HoldToReader("04AA11BB22CC03");

                Eventually(() => Shown is DetailsSkuViewModel, "the SKU the tag links opens");
            }
            finally
            {
                // The reader is disconnected in finally so that no later test starts with a
                // connected reader.
                acr.ExternalReader.DisconnectReader();
            }
        }

        [Fact]
        public void UnknownBarcodeShowsNotFound()
        {
            var view = Main();

            // The code is handed to the scanner before the scan command starts, so the scan
            // returns it.
            ZXing.Mobile.MobileBarcodeScanner.GiveCode("NO-SUCH-CODE");
            view.BarcodeScanCommand.Execute(null);

            // Both Config and the popup are null-checked, so the condition stays false until the
            // dialog exists.
            Eventually(() => Popup<DialogViewModel>()?.Config?.Body == global::Enrollment.Resources.Strings.scanNotFound, "the code is not found");
        }

        [Fact]
        public void ManualCodeOpensTheDetails()
        {
            // ShowDetail makes a found tag open its details page instead of linking it.
            var manual = Open<SearchAssetManualViewModel>(new LinkEntityConfig { Behaviour = SearchBehaviour.ShowDetail });
            manual.TagNumber = "04AA11BB22CC02";

            manual.SearchTagCommand.Execute(null);

            Eventually(() => Shown is DetailsConsumableInfoViewModel, "the typed tag's consumable opens");
        }

        [Fact]
        public void BleSearchNamesLinkedTrackersAndShowsThemOnRequest()
        {
            // Two trackers are added. The one whose value is F01234567805 is linked to an asset
            // and stays out of ShowResults until AddLinked is set. Once shown, it carries its
            // linked asset's name.
            Plugin.BLE.CrossBluetoothLE.AddDevice(Guid.Parse("00000000-0000-0000-0000-f01234567805"), "Tracker", -60,
                new Plugin.BLE.Abstractions.AdvertisementRecord(Plugin.BLE.Abstractions.AdvertisementRecordType.ManufacturerSpecificData, Convert.FromHexString("7CC6F01234567805")));
            Plugin.BLE.CrossBluetoothLE.AddDevice(Guid.Parse("00000000-0000-0000-0000-f01234567806"), "Tracker", -70,
                new Plugin.BLE.Abstractions.AdvertisementRecord(Plugin.BLE.Abstractions.AdvertisementRecordType.ManufacturerSpecificData, Convert.FromHexString("7CC6F01234567806")));

            var ble = Open<BLESearchViewModel>(null);

            Eventually(() => ble.ShowResults.Any(r => r.Value == "F01234567806"), "the unlinked tracker is listed");
            Assert.DoesNotContain(ble.ShowResults, r => r.Value == "F01234567805");
            ble.AddLinked = true;
            Assert.Equal("Generator Honda EU22i", ble.ShowResults.Single(r => r.Value == "F01234567805").AssetName);
        }

        [Fact]
        public void ChosenLocationBecomesTheCurrentOne()
        {
            Main();
            // Main() runs first, so MainView is under the search and becomes Shown again once a
            // location is chosen.
            var search = Open<LocationSearchViewModel>(null);
            Eventually(() => search.Locations.Any(l => l.Description == "Warehouse Ghent") && !search.IsBusy, "the locations are listed");
            // The list begins with a "none" entry, and each location Id appears only once.
            Assert.True(search.Locations.First().IsNone());
            Assert.Equal(search.Locations.Count, search.Locations.Select(l => l.Id).Distinct().Count());

            search.ItemSelectedCommand.Execute(search.Locations.First(l => l.Description == "Warehouse Ghent"));

            // 806 is the Id of Warehouse Ghent, which this test chose.
            Eventually(() => Service<ILocationService>().CurrentLocation?.Id == 806, "Warehouse Ghent is the current location");
            Assert.IsType<MainViewModel>(Shown);
        }

        [Fact]
        public void LocationSearchRanksBestMatchFirstAndSortsByDistance()
        {
            var search = Open<LocationSearchViewModel>(null);
            // More than 12 entries means the whole list has loaded, not only the first few.
            Eventually(() => search.Locations.Count > 12 && !search.IsBusy, "the locations are listed");

            search.PerformSearchCommand.Execute("ware");
            // Search results leave out the "none" entry, which is how the condition tells the
            // replaced list from the full one.
            Eventually(() => !search.IsBusy && search.Locations.Count > 0 && search.Locations.All(l => !l.IsNone()), "the search results replace the list");
            Assert.All(search.Locations.Take(3), l => Assert.StartsWith("Warehouse", l.Description));

            // The device is moved before the empty search reloads the list, so the distances
            // computed for the sort come from the new position.
            Geolocation.SetPosition(51.05, 3.72);
            search.PerformSearchCommand.Execute("");
            Eventually(() => !search.IsBusy && search.Locations.Count > 12, "the whole list is back");
            search.SelectedSortOrder = search.SortOrderOptions.Single(o => o.Value == SortOrder.DISTANCE);
            Eventually(() => !search.IsBusy && search.Locations.Count > 12 && search.Locations.Skip(1).All(l => l.Distance != null), "the picker's choice sorts by distance");
            // Skip(1) leaves out the "none" entry, which has no distance. The next 12 must be in
            // ascending distance with Warehouse Ghent first.
            var sorted = search.Locations.Skip(1).Take(12).ToList();
            Assert.Equal("Warehouse Ghent", sorted[0].Description);
            Assert.Equal(sorted.Select(l => l.Distance).OrderBy(d => d), sorted.Select(l => l.Distance));
        }

        [Fact]
        public void MovingAwayFromTheLocationSuggestsCloserOnes()
        {
            // The device is moved before MainView appears, so it finds itself far from Depot Boom
            // and offers the locations nearer to this position.
            Geolocation.SetPosition(51.23, 4.41);

            Main();

            Eventually(() => Popup<CloserLocationPopupViewModel>() != null, "closer locations are suggested");
            var closer = Popup<CloserLocationPopupViewModel>();
            Assert.Equal("Warehouse Antwerp", closer.CloserLocations.First().Description);
            // The suggestions end with the "none" entry, after the nearest location.
            Assert.True(closer.CloserLocations.Last().IsNone());
        }

        [Fact]
        public void CategoryBreadcrumbsGoDownAndBackUp()
        {
            // OnAppearing is called by hand here because that loads the top categories.
            var search = Open<SearchAssetViewModel>(new AssetSearchEntity { Behaviour = SearchBehaviour.ShowDetail });
            search.OnAppearing();
            Eventually(() => search.Items.Any(i => i.TypeDescription == "Tools"), "the top categories are listed");

            search.ItemSelectedCommand.Execute(search.Items.Single(i => i.TypeDescription == "Tools"));
            Eventually(() => search.Items.Any(i => i.TypeDescription == "Power tools"), "the Tools subcategories are listed");
            search.ItemSelectedCommand.Execute(search.Items.Single(i => i.TypeDescription == "Power tools"));
            Eventually(() => search.Items.Any(i => i.Description == "Drill Hilti TE 30"), "the power tools are listed");
            // After two levels, LastCrumb is the category now shown and ParentCrumb is the one
            // above it.
            Assert.Equal("Power tools", search.LastCrumb.TypeDescription);
            Assert.Equal("Tools", search.ParentCrumb.TypeDescription);

            search.GoBackCommand.Execute(null);
            // Each GoBack reloads a level. Loading must be false before Items is read, or the old
            // level's items could still be there.
            Eventually(() => !search.Loading && search.LastCrumb?.TypeDescription == "Tools", "back returns to Tools");
            Assert.Contains(search.Items, i => i.TypeDescription == "Hand tools");
            search.GoBackCommand.Execute(null);
            // Once every crumb is removed, HasCrumbs is false and the top categories are back.
            Eventually(() => !search.Loading && !search.HasCrumbs, "back again returns to the top");
            Assert.Contains(search.Items, i => i.TypeDescription == "Equipment");
        }

        [Fact]
        public void ChosenAssetOpensItsDetailsAndTheirInfo()
        {
            var search = Open<SearchAssetViewModel>(new AssetSearchEntity { Behaviour = SearchBehaviour.ShowDetail });

            search.SearchCommand.Execute("Drill");
            Eventually(() => search.Items.Any(i => i.Id == 401), "the drill is found");
            search.ItemSelectedCommand.Execute(search.Items.Single(i => i.Id == 401));
            // Asset 401 has a tag, so choosing it opens the asset's tag details. The unlinked
            // asset 405 opens EntityDetailViewModel instead (see
            // ScannedTagIsLinkedToTheShownUnlinkedAsset).
            Eventually(() => Shown is DetailsAssetInfoViewModel, "a linked asset opens its tag details");
            var details = (DetailsAssetInfoViewModel)Shown;
            // Any popup the details page opened is closed before ShowInfoCommand runs.
            PopupNavigation.Instance.PopAllAsync(false).Wait();
            details.ShowInfoCommand.Execute(null);

            Eventually(() => Shown is EntityInfoViewModel info && info.AttributesStackLayout.Children.OfType<global::Enrollment.CustomComponents.DynamicEntry.DynamicEntry>().Any(), "more info opens");
            // Every dynamic entry on the info page must be read-only. The search term must also be
            // saved in the user's asset search history.
            Assert.All(((EntityInfoViewModel)Shown).AttributesStackLayout.Children.OfType<global::Enrollment.CustomComponents.DynamicEntry.DynamicEntry>(), e => Assert.False(e.Editable));
            Assert.Contains("Drill", Service<global::DorvoRix.Services.Searching.ISearchHistoryService>().GetSearchHistory("anna", SearchHistoryType.Asset));
        }

        [Fact]
        public void ChosenConsumableOpensItsDetails()
        {
            var search = Open<SearchConsumablesViewModel>(new AssetSearchEntity { Behaviour = SearchBehaviour.ShowDetail });

            search.SearchCommand.Execute("Safety gloves");
            Eventually(() => search.Items.Any(i => i.Id == 502), "the gloves are found");
            search.ItemSelectedCommand.Execute(search.Items.Single(i => i.Id == 502));

            Eventually(() => Shown is DetailsConsumableInfoViewModel details && details.Model?.Consumable?.Id == 502, "the consumable's details open");
            // No tag links the gloves, so they offer Link and not Unlink.
            Assert.False(((DetailsConsumableInfoViewModel)Shown).Model.Linked);
        }

        [Fact]
        public void TagDetailsLinkTheTagToTheChosenAsset()
        {
            var gateway = Service<IBralaVoService>();
            // The tag details are built from the server's answer for QR-NEW-709, which no tag
            // links yet, so the page offers to search for an asset to link.
            var tag = Open<DetailsTagInfoViewModel>(new TagScanResult { Value = "QR-NEW-709", Source = ScanSource.QR, TagInfoResponse = gateway.PostTagInfo(new TagInfoRequest { Code = "QR-NEW-709", ScanType = AssetInfoScanType.QR }).Result.Item2 });
            tag.ShowSearchAssetCommand.Execute(null);
            Eventually(() => Shown is SearchAssetViewModel, "the unlinked assets are searched");
            var search = (SearchAssetViewModel)Shown;
            search.SearchCommand.Execute("Laser");
            Eventually(() => search.Items.Any(i => i.Id == 405), "the unlinked laser level is found");

            LinksQrNew709ToTheLaserLevel(gateway, () => search.ItemSelectedCommand.Execute(search.Items.Single(i => i.Id == 405)));
            // Once the link is done, the tag's details page must be gone from the navigation
            // stack.
            Assert.DoesNotContain(((NavigationPage)Application.Current.MainPage).Navigation.NavigationStack, p => p.BindingContext is DetailsTagInfoViewModel);
        }

        /// <summary>
        /// The link step, confirmed: the linked asset's details open and the server has QR-NEW-709
        /// on the laser level (405), which is unlinked again after.
        /// </summary>
        private static void LinksQrNew709ToTheLaserLevel(IBralaVoService gateway, Action link)
        {
            try
            {
                // The caller's action does the linking (a chosen search result, or a scan). This
                // helper checks the same outcome for both callers.
                link();
                Eventually(() => Popup<DialogViewModel>() != null, "the link succeeds");
                Popup<DialogViewModel>().ConfirmCommand.Execute(null);

                Eventually(() => Shown is DetailsAssetInfoViewModel, "the linked asset's details open");
                // The server must now answer for QR-NEW-709 with unit 405.
                Assert.Equal(405, gateway.PostTagInfo(new TagInfoRequest { Code = "QR-NEW-709", ScanType = AssetInfoScanType.QR }).Result.Item2.Unit.Id);
            }
            finally
            {
                // Unlinking with reason OTHER in finally frees QR-NEW-709 again. Other tests, in
                // StockJobsTests too, expect the code to be unlinked.
                gateway.PostTagUnlink(new TagUnlinkRequest { ScanType = AssetInfoScanType.QR, ScanValue = "QR-NEW-709", TargetType = LinkTargetType.ASSET, TargetId = 405, UnlinkReason = "OTHER" }).Wait();
            }
        }

        [Fact]
        public void ScannedTagIsLinkedToTheShownUnlinkedAsset()
        {
            var gateway = Service<IBralaVoService>();
            // ShowUnlinkedOnly makes choosing asset 405 open its entity page, not the tag details.
            var search = Open<SearchAssetViewModel>(new AssetSearchEntity { Behaviour = SearchBehaviour.ShowDetail, ShowUnlinkedOnly = true });
            search.SearchCommand.Execute("Laser");
            Eventually(() => search.Items.Any(i => i.Id == 405), "the unlinked laser level is found");
            search.ItemSelectedCommand.Execute(search.Items.Single(i => i.Id == 405));
            Eventually(() => Shown is EntityDetailViewModel, "the unlinked asset's page opens");
            var entity = (EntityDetailViewModel)Shown;

            LinksQrNew709ToTheLaserLevel(gateway, () =>
            {
                // The code is handed over before the page's scan command runs, so the scan returns
                // QR-NEW-709.
                ZXing.Mobile.MobileBarcodeScanner.GiveCode("QR-NEW-709");
                entity.BarcodeScanCommand.Execute(null);
            });
        }

        [Fact]
        public void SoftLimitRetriesOnlyAfterConfirmAndHardLimitStops()
        {
            var limits = Service<ILimitService>();
            int retries = 0;

            // Hard limit: a dialog appears and the retry action is never called. Popping it
            // afterwards leaves the soft limit's dialog as the only one Popup<T> can find.
            limits.HandleResponseReason(LinkFailureReason.HARD_LIMIT_REACHED, () => retries++).Wait();
            Assert.NotNull(Popup<DialogViewModel>());
            PopupNavigation.Instance.PopAllAsync(false).Wait();
            limits.HandleResponseReason(LinkFailureReason.SOFT_LIMIT_REACHED, () => retries++).Wait();
            // A count still at 0 after both calls returned shows that neither reason retried on
            // its own. Only confirming the soft limit's dialog brings the count to 1.
            Assert.Equal(0, retries);
            Popup<DialogViewModel>().ConfirmCommand.Execute(null);

            Eventually(() => retries == 1, "confirming the soft limit retries");
        }

        [Theory]
        [InlineData(InputTypeEnum.UNIT, "Drill", "Drill Hilti TE 30")]
        [InlineData(InputTypeEnum.PERSON, "Frank", "Frank Dubois")]
        [InlineData(InputTypeEnum.Fence, "Ghent", "Site Ghent Dampoort")]
        public void EntitySearchHandsTheChosenEntityBack(InputTypeEnum type, string query, string name)
        {
            // MainView sits under the search, so closing the search leaves MainViewModel shown.
            Main();
            EntitySummaryMo chosen = null;
            // The ItemSelected callback is how the search hands back the chosen entity. The test
            // stores it in chosen.
            var search = Open<SearchEntityViewModel>(new EntitySearchModel { InputType = type, ItemSelected = e => chosen = e });
            // The search lists results before any query. The test waits for them so that the typed
            // query's results are not mixed with them.
            Eventually(() => search.SearchResults.Count > 0, "the first results are listed");

            search.Query = query;
            search.SearchCommand.Execute(null);
            Eventually(() => search.SearchResults.Any(r => r.Description == name), $"{name} is found");
            search.ItemSelectedCommand.Execute(search.SearchResults.First(r => r.Description == name));

            Eventually(() => chosen?.Description == name && Shown is MainViewModel, "the entity is handed back and the search closes");
        }
    }
}
