/*
 * A view model for a person-picking screen. It lists persons from the remote gateway page by page,
 * searches them by text, and looks them up by camera QR scan or NFC badge. The chosen person is
 * then routed according to the login's app view. Each time the screen appears it registers the NFC
 * handler and reloads the first page. Later pages load as list items appear, through the shared
 * paged request service. After each load, avatars are fetched in one batch for members not yet in
 * the session's avatar cache. Selection can divert to PIN authorization, post a time
 * identification directly, or offer person creation or an ad-hoc check-in for unknown badges.
 */
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using DorvoRix.Base;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Scanning;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using Time.Converters;
using Time.Models;
using static Time.Models.RouteParameter;
using Time.Database.Daos;
using Time.Resources;
using Time.Services;
using Time.Services.Configuration;
using Time.Services.Database;
using Time.Services.Firebase;
using Time.Services.Location;
using Time.Services.Session;
using Time.Utils;
using Time.ViewModels.Base;
using Time.Views.Popups;
using Time.Views.PersonSection;
using Time.Views.PinCodeSection;
using Time.Views.StatusSelection;
using Time.Views.VehicleSection;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Permissions = Xamarin.Essentials.Permissions;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;

namespace Time.ViewModels.PersonSection
{
    public class SearchPersonViewModel : ScanBaseViewModel
    {
        private readonly IBralaVoService gateway;
        private readonly ISessionService session;
        private readonly ILogService logService;
        private readonly IDataService dataService;
        /// <summary>
        /// Holds the state of the current paged search. SetInitialRequest starts a new search, and
        /// ItemAppearing later returns the next page's request or null.
        /// </summary>
        private readonly IPagedRequestService<EntitySearchRequest> pagedRequestService;
        private readonly ILocationService locationService;
        private readonly Mapper mapper;

        /// <summary>
        /// Assigned through an `as` cast in the constructor, so it is null when the registered
        /// ITimeConfigService is not a TimeConfigService. AllowCreatePerson and EasyId are read
        /// from it throughout.
        /// </summary>
        private TimeConfigService timeConfig;
        public TimeConfigService TimeConfig { get => timeConfig; set => SetProperty(ref timeConfig, value); }

        private string listTitle;
        public string ListTitle { get => listTitle; set => SetProperty(ref listTitle, value); }

        private string searchText;
        public string SearchText { get => searchText; set => SetProperty(ref searchText, value); }

        private bool allowCreate;
        /// <summary>
        /// Mirrors TimeConfig.AllowCreatePerson and is refreshed on every OnAppearing.
        /// </summary>
        public bool AllowCreate { get => allowCreate; set => SetProperty(ref allowCreate, value); }

        private readonly TeamMemberDao teamMemberDao;

        /// <summary>
        /// Rows are appended by LoadPersons and emptied before each new search or full reload.
        /// GetAvatar fills in AvatarByte and Avatar on these rows in place.
        /// </summary>
        public ObservableCollection<PersonModel> SearchedMembers { get; set; }

        /// <summary>
        /// Each command property builds a new Command instance on every read, because these are
        /// expression-bodied getters and not stored fields.
        /// </summary>
        public ICommand AddPersonCommand => new Command(async () => await OnAddPerson());
        public ICommand ScanPersonCommand => new Command(async () => await OnScanPerson());
        public ICommand SearchPersonCommand => new Command(async () => await OnSearchPerson());
        public ICommand PersonSelectCommand => new Command<PersonModel>(async (item) => await OnPersonSelect(item));
        public ICommand ItemAppearingCommand => new Command<PersonModel>(async (item) => await ItemAppearing(item));

        /// <summary>
        /// Resolves every dependency from App.ServiceProvider. GetRequiredService throws if any of
        /// them is not registered, so construction fails rather than leaving a field null.
        /// </summary>
        public SearchPersonViewModel()
        {
            this.gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            this.logService = App.ServiceProvider.GetRequiredService<ILogService>();
            this.dataService = App.ServiceProvider.GetRequiredService<IDataService>();
            this.pagedRequestService = App.ServiceProvider.GetRequiredService<IPagedRequestService<EntitySearchRequest>>();
            this.TimeConfig = App.ServiceProvider.GetRequiredService<ITimeConfigService>() as TimeConfigService;
            this.session = App.ServiceProvider.GetRequiredService<ISessionService>();
            this.locationService = App.ServiceProvider.GetRequiredService<ILocationService>();
            this.mapper = App.ServiceProvider.GetRequiredService<Mapper>();
            this.teamMemberDao = new TeamMemberDao();
            this.SearchedMembers = new ObservableCollection<PersonModel>();
        }

        /// <summary>
        /// Clears any badge value left in the session, then opens the create page with QPNfc=false.
        /// Nothing happens when person creation is disabled, apart from toggling IsBusy.
        /// </summary>
        private async Task OnAddPerson()
        {
            this.IsBusy = true;
            this.session.NfcValue = null;
            if (this.timeConfig.AllowCreatePerson)
            {
                await Shell.Current.GoToAsync($"{nameof(CreatePersonView)}?{nameof(QPNfc)}={false}");
            }

            this.IsBusy = false;
        }

        /// <summary>
        /// Camera-based lookup. Without camera permission it only shows a popup. A null scan result
        /// ends the method quietly. A QR hit is turned into a PersonModel and sent through
        /// OnPersonSelect, so the PIN rules apply. Unlike the NFC path, it does not go straight to
        /// NavigateToView.
        /// </summary>
        private async Task OnScanPerson()
        {
            this.IsBusy = true;

            var devicePermissionService = App.ServiceProvider.GetRequiredService<IDevicePermissionService>();
            var barcodeScanService = App.ServiceProvider.GetRequiredService<IBarcodeScanService>();

            if (!await devicePermissionService.CheckPermissionGranted<Permissions.Camera>())
            {
                await PopupNavigation.Instance.PushAsync(new NoCameraPersmissionView());
            }
            else
            {
                var result = await barcodeScanService.Scan(true, null, Strings.scanPerson);
                if (result != null)
                {
                    var request = new EntityScanRequest()
                    {
                        ScanType = AssetInfoScanType.QR,
                        Identifier = result.Text
                    };

                    var response = await this.gateway.PostPersonsScan(request);

                    if (response.Item1.Success)
                    {
                        // Fetches the avatar separately, because the scan response is mapped by
                        // hand here and its bytes are attached to the new model.
                        var by = await GetAvatarOnScan(response.Item2.Id);

                        var p = new PersonModel()
                        {
                            PersonId = response.Item2.Id,
                            Name = response.Item2.Description,
                            PinCode = response.Item2.Pincode,
                            Start = response.Item2.Start,
                            Stop = response.Item2.Stop,
                            NeverDriver = response.Item2.NeverDriver ?? false,
                            PassengerBadge = response.Item2.Passenger ?? false,
                            AvatarByte = by
                        };

                        await OnPersonSelect(p);
                    }
                    else
                    {
                        switch (response.Item1.StatusCode)
                        {
                            case HttpStatusCode.NotFound:
                                // An unknown QR code can be registered as a new person's badge
                                // when creation is allowed. Otherwise a not-found popup is shown.
                                if (this.timeConfig.AllowCreatePerson)
                                {
                                    Action action = async () =>
                                    {
                                        // Stores the raw scanned text, then opens the create page
                                        // with QPNfc=true.
                                        this.session.NfcValue = result.Text;
                                        await Shell.Current.GoToAsync($"{nameof(CreatePersonView)}?{nameof(QPNfc)}={true}");
                                    };

                                    Action registerGuest = null;
                                    // The guest option is passed only in TIMECLOCK view. In every
                                    // other view RegisterBadgeView receives null for it.
                                    if (TimeAppView.TIMECLOCK.Equals(this.session.Login.AppView))
                                    {
                                        registerGuest = async () => await this.PostAdHoc(result.Text);
                                    }

                                    await PopupNavigation.Instance.PushAsync(new RegisterBadgeView(action, registerGuest));
                                }
                                else
                                {
                                    await PopupNavigation.Instance.PushAsync(new NFCScanPersonNotFound());
                                }
                                break;
                            default:
                                // Any other failure offers a retry that restarts the whole scan,
                                // including the permission check and the camera.
                                await DataErrorView.Show(async () =>
                                {
                                    await this.OnScanPerson();
                                });
                                break;
                        }
                    }
                }
            }

            this.IsBusy = false;
        }

        /// <summary>
        /// An empty query resets to the full list. One or two characters do nothing, and three or
        /// more start a new alphabetical search. For example, "Al" is ignored while "Ali" clears
        /// the list and loads matches. This request sets no PageSize, unlike SetupPagedRequest.
        /// </summary>
        private async Task OnSearchPerson()
        {
            if (string.IsNullOrEmpty(this.SearchText))
            {
                await SetupPagedRequest();
                await GetAvatar();
            }
            else if (this.SearchText.Length >= 3)
            {
                this.IsBusy = true;

                this.ListTitle = Strings.searchResult;

                var request = this.pagedRequestService.SetInitialRequest(new EntitySearchRequest()
                {
                    SortOrder = SortOrder.ALPHABETICAL,
                    Query = this.SearchText
                });
                this.SearchedMembers.Clear();
                await this.LoadPersons(request);
                await this.GetAvatar();

                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Selecting the session's own user toggles that user's IsSelected flag and goes back. A
        /// person with a PIN code who is in neither the team members nor the driver list must
        /// authorize first on the PIN page. Everyone else is routed directly.
        /// </summary>
        private async Task OnPersonSelect(PersonModel item)
        {
            if (this.session.User != null && this.session.User?.PersonId == item.PersonId)
            {
                this.session.User.IsSelected = !this.session.User.IsSelected;
                await Shell.Current.Navigation.PopAsync();
            }
            else if (item.PinCode != null
                 && !this.session.TeamMembers.Any(x => x.PersonId.HasValue && x.PersonId == item.PersonId)
                 && !this.session.DriverList.Any(x => x.PersonId.HasValue && x.PersonId == item.PersonId))
            {
                // The person is stored in the session, which is how the PIN page receives it. It
                // is not passed as a route parameter.
                this.session.PincodePerson = item;
                await Shell.Current.GoToAsync($"{nameof(PinCodeInputView)}?QPPageMode={PinPageMode.AUTHORIZE}");
            }
            else
            {
                await this.NavigateToView(item);
            }
        }

        /// <summary>
        /// Routes a chosen person by app view. PERSONAL adds a team member and jumps to the
        /// absolute PersonHomeView route. VEHICLE adds a driver and pops back. TIMECLOCK either
        /// posts an identification at once when EasyId is on, or makes this person the only
        /// selected one and opens SetStatusView. Any other app view does nothing.
        /// </summary>
        private async Task NavigateToView(PersonModel item)
        {
            switch (this.session.Login.AppView)
            {
                case TimeAppView.PERSONAL:
                    await dataService.AddTeamMember(item);
                    await Shell.Current.GoToAsync($"//{nameof(PersonHomeView)}");
                    break;
                case TimeAppView.VEHICLE:
                    await dataService.AddDriver(item);
                    await Shell.Current.Navigation.PopAsync();
                    break;
                case TimeAppView.TIMECLOCK:
                    if (this.timeConfig.EasyId)
                    {
                        await this.PostIdentifications(item);
                    }
                    else
                    {
                        session.SelectedPersons.Clear();
                        session.SelectedPersons.Add(item);
                        await Shell.Current.GoToAsync($"{nameof(SetStatusView)}");
                    }
                    break;
            }
        }

        /// <summary>
        /// Posts an ad-hoc check-in for an unregistered badge value, with the device's local time
        /// and the GPS position when one is available. The check-in counts as done only when the
        /// response carries a CheckinItemId. A successful response without one falls through to the
        /// error handling below.
        /// </summary>
        private async Task PostAdHoc(string value)
        {
            this.IsBusy = true;

            var gpsLocation = await locationService.GetGpsLocationAsync();

            var request = new AdHocCheckinRequest()
            {
                IdentifierValue = value,
                IdentificationTimestamp = DateTime.Now,
                Coordinate = gpsLocation == null ? null : new Coordinate()
                {
                    Latitude = gpsLocation.Latitude,
                    Longitude = gpsLocation.Longitude,
                },
                UnitName = this.session.Login.RelatedUnitName,
                Unit = this.session.Login.RelatedUnit,
            };

            var response = await this.gateway.PostAdHocCheckin(request);
            if (response.Item1.Success)
            {
                if (response.Item2.CheckinItemId != null)
                {
                    // Clears the session's person-related data before returning to the root page.
                    this.session.ClearPersonRelatedInfo();
                    await Shell.Current.Navigation.PopToRootAsync();
                    this.IsBusy = false;
                    return;
                }
            }

            if (response.Item1?.Content != null)
            {
                // A site-missing error gets its own popup. Every other failure shows the generic
                // save error. Both retries call PostAdHoc again with the same value, so the
                // timestamp and GPS position are taken afresh.
                if (response.Item1.Content.Contains(ReasonPhrase.ERROR_TIMECLOCK_WITHOUT_SITE.ToString()))
                {
                    Action action = async () =>
                    {
                        await this.PostAdHoc(value);
                    };

                    await PopupNavigation.Instance.PushAsync(new TimeClockWithoutSite(action));
                    this.IsBusy = false;
                    return;
                }
            }

            await SaveFailedErrorView.Show(async () =>
            {
                await this.PostAdHoc(value);
            });

            this.IsBusy = false;
        }

        /// <summary>
        /// Posts a time identification for one person. It includes the unit from the login, the GPS
        /// position when available and the device's notification token. The retry popups below
        /// re-run the whole method for the same person.
        /// </summary>
        private async Task PostIdentifications(PersonModel person)
        {
            this.IsBusy = true;

            var gpsLocation = await locationService.GetGpsLocationAsync();

            var request = new TimeIdentificationMo()
            {
                IdentificationTimestamp = DateTime.Now,
                PersonIdentificationMos = new List<PersonIdentificationMo>() { new PersonIdentificationMo() { Person = person.PersonId } },
                UnitName = this.session.Login.RelatedUnitName,
                Unit = this.session.Login.RelatedUnit,
                Coordinate = gpsLocation == null ? null : new Coordinate()
                {
                    Latitude = gpsLocation.Latitude,
                    Longitude = gpsLocation.Longitude,
                },
                NotificationToken = await App.ServiceProvider.GetRequiredService<ITokenService>().GetToken()
            };

            var response = await this.gateway.PostTimeIdentification(request);
            if (response.Item1.Success)
            {
                // Set from the whole response list. An empty list gives false here, yet it still
                // takes the clear-and-pop branch below, because no element has a null
                // IdentificationId.
                this.session.SuccesSetStatus = response.Item2.Any(x => x.IdentificationId != null);
                // Example: a response of one element with a null IdentificationId sets
                // SuccesSetStatus to false. It puts this person's name in the failed list and
                // shows the identification error popup with a retry.
                if (response.Item2.Any(x => x.IdentificationId == null))
                {
                    var failedPersonNamesTmp = new List<string>();
                    var firstItem = response.Item2.FirstOrDefault();
                    // Only one person is sent, so only the first element is checked to decide
                    // whether this person's name goes into the failed list.
                    if (firstItem == null || firstItem.IdentificationId == null)
                    {
                        failedPersonNamesTmp.Add(person.Name);
                    }

                    Action action = async () =>
                    {
                        await this.PostIdentifications(person);
                    };

                    await PopupNavigation.Instance.PushAsync(new IdentificationErrorView(action, failedPersonNamesTmp));
                }
                else
                {
                    this.session.ClearPersonRelatedInfo();
                    await Shell.Current.Navigation.PopToRootAsync();
                }

                this.IsBusy = false;
                return;
            }
            else
            {
                if (response.Item1?.Content != null)
                {
                    // Same site-missing handling as in PostAdHoc, but the retry re-posts the
                    // identification.
                    if (response.Item1.Content.Contains(ReasonPhrase.ERROR_TIMECLOCK_WITHOUT_SITE.ToString()))
                    {
                        Action action = async () =>
                        {
                            await this.PostIdentifications(person);
                        };

                        await PopupNavigation.Instance.PushAsync(new TimeClockWithoutSite(action));

                        this.IsBusy = false;
                        return;
                    }
                }

                if (TimeAppView.VEHICLE.Equals(this.session.Login.AppView))
                {
                    if (response.Item1?.Content != null)
                    {
                        // A wrong unit association in VEHICLE view is logged with the related unit
                        // id. The user is then returned to root and sent to vehicle selection with
                        // QPFilterAppToken=true. The popup is pushed after these navigations.
                        if (response.Item1.Content.Contains(ReasonPhrase.WRONG_ASSOCIATION.ToString()))
                        {
                            this.logService.LogError(
                                new Exception("Wrong unit association"), 
                                new Dictionary<string, string> { { "VALUE", this.session.Login.RelatedUnit.ToString()} }
                                );
                            await Shell.Current.Navigation.PopToRootAsync();
                            await Shell.Current.GoToAsync($"{nameof(SelectVehicleView)}?{nameof(QPFilterAppToken)}={true}");
                            await PopupNavigation.Instance.PushAsync(new WrongUnitAssociation());
                            this.IsBusy = false;
                            return;
                        }
                    }
                }
            }

            await SaveFailedErrorView.Show(async () =>
            {
                await this.PostIdentifications(person);
            });

            this.IsBusy = false;
        }

        /// <summary>
        /// Runs on every appearance, so coming back to this page reloads the full list and replaces
        /// any search results, while SearchText keeps its value. As an async void method, its
        /// exceptions are not returned to the caller.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();
            this.AllowCreate = this.TimeConfig.AllowCreatePerson;
            // Registers the NFC callback through the base class each time the page appears.
            SetNfcEventHander(async (value) => await HandleNfcScan(value));
            await SetupPagedRequest();
            await this.GetAvatar();
        }

        /// <summary>
        /// Infinite scrolling. The index of the appearing row goes to the paged request service,
        /// which returns null when no further page is needed. IndexOf yields -1 for a row not in
        /// the list.
        /// </summary>
        private async Task ItemAppearing(PersonModel person)
        {
            if (this.SearchedMembers != null && this.SearchedMembers.Count > 0)
            {
                var request = this.pagedRequestService.ItemAppearing(this.SearchedMembers.IndexOf(person));
                if (request == null)
                {
                    return;
                }

                this.IsBusy = true;
                await LoadPersons(request);

                // IsBusy is cleared before the avatar fetch, so the list is usable while avatars
                // arrive.
                this.IsBusy = false;
                await this.GetAvatar();
            }
        }

        /// <summary>
        /// Resets to the full list: the title changes, rows are cleared, and a new paged request
        /// starts, sorted reverse-alphabetically with 20 persons per page.
        /// </summary>
        private async Task SetupPagedRequest()
        {
            this.IsBusy = true;
            this.ListTitle = Strings.allPersons;
            this.SearchedMembers.Clear();
            var request = this.pagedRequestService.SetInitialRequest(new EntitySearchRequest()
            {
                SortOrder = SortOrder.ALPHABETICAL_REVERSE,
                PageSize = 20
            });
            await LoadPersons(request);

            this.IsBusy = false;
        }

        /// <summary>
        /// Appends one page of results to SearchedMembers and never clears it. The caller clears it
        /// first when starting over. A failed call offers a retry of the same page request, and an
        /// empty page adds nothing.
        /// </summary>
        private async Task LoadPersons(EntitySearchRequest pagedRequest)
        {
            var response = await this.gateway.PostPersonsSearch(pagedRequest);

            if (response.Item1.Success)
            {
                if (response.Item2.Elements != null && response.Item2.Elements.Count > 0)
                {
                    // The additions are queued onto the main thread without being awaited, so this
                    // method can return before the rows are in the collection.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        foreach (var element in response.Item2.Elements)
                        {
                            // The person related to the current login is left out of the list.
                            if (element.Id != this.session.Login.RelatedPerson)
                            {
                                SearchedMembers.Add(this.mapper.MapThis(element).To<PersonModel>());
                            }
                        }
                    });
                }
            }
            else
            {
                await DataErrorView.Show(async () =>
                {
                    await this.LoadPersons(pagedRequest);
                });
            }
        }

        /// <summary>
        /// Fills avatars for the listed members, using the session's avatar cache as the first
        /// source. Members that are not cached get an empty cache entry at once, and their ids are
        /// gathered into a single batch request for small person avatars. Cached entries with an
        /// avatar are copied onto the row directly.
        /// </summary>
        private async Task GetAvatar()
        {
            var request = new EntityAvatarBatchRequest();
            request.EntityIds = new List<long>();
            foreach (var item in this.SearchedMembers)
            {
                var cachedItem = this.session.Avatars.FirstOrDefault(avatar => avatar.Id == item.PersonId);
                if (cachedItem == null)
                {
                    // Adding the placeholder before the request means an id is asked for only
                    // once. If the batch fails, the placeholder stays, and later calls treat the
                    // id as cached and skip it.
                    this.session.Avatars.Add(new AvatarModel() { Id = item.PersonId.Value });
                    request.EntityIds.Add(item.PersonId.Value);
                }
                else
                {
                    if (cachedItem.HasAvatar)
                    {
                        item.AvatarByte = cachedItem.AvatarByte;
                        // The stream factory builds a new MemoryStream over the cached bytes each
                        // time the image source is read.
                        item.Avatar = ImageSource.FromStream(() => new MemoryStream(cachedItem.AvatarByte));
                    }
                }
            }

            request.EntityType = GroupType.PERSON;
            request.Format = AvatarFormatMo.SMALL;
            // No request is sent when every member was already in the cache.
            if (request.EntityIds.Count > 0)
            {
                var result = await this.gateway.PostEntityAvatarsBatch(request);
                if (result.Item1.Success && result.Item2?.EntityAvatars != null)
                {
                    foreach (var item in result.Item2.EntityAvatars)
                    {
                        // Each returned avatar updates both the cache entry and the matching row.
                        // A null Data still overwrites the cache bytes but leaves the row
                        // untouched.
                        var cachedItem = this.session.Avatars.FirstOrDefault(avatar => avatar.Id == item.EntityId);
                        if (cachedItem != null)
                        {
                            cachedItem.AvatarByte = item.Data;
                        }

                        var foundMember = SearchedMembers.FirstOrDefault(x => x.PersonId == item.EntityId);
                        if (foundMember != null && item.Data != null)
                        {
                            foundMember.AvatarByte = item.Data;
                            foundMember.Avatar = ImageSource.FromStream(() => new MemoryStream(item.Data));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// NFC lookup. The raw value is kept for the retry, and the identifier is reversed with
        /// NfcHelper.Reverse before lookup. A found person is marked selected and routed directly
        /// through NavigateToView, so the PIN check in OnPersonSelect does not apply to badge
        /// scans.
        /// </summary>
        private async Task HandleNfcScan(string arg)
        {
            this.IsBusy = true;
            var scannedValue = arg;
            arg = NfcHelper.Reverse(arg);
            var request = new EntityScanRequest()
            {
                Identifier = arg,
                ScanType = AssetInfoScanType.NFC
            };

            var response = await this.gateway.PostPersonsScan(request);
            if (response.Item1.Success)
            {
                var ScannedPerson = this.mapper.MapThis(response.Item2).To<PersonModel>();
                var by = await this.GetAvatarOnScan(response.Item2.Id);
                ScannedPerson.AvatarByte = by;
                ScannedPerson.IsSelected = true;

                await this.NavigateToView(ScannedPerson);
            }
            else
            {
                switch (response.Item1.StatusCode)
                {
                    case HttpStatusCode.NotFound:
                        if (this.timeConfig.AllowCreatePerson)
                        {
                            Action action = async () =>
                            {
                                // Stores the reversed value, not the raw one, as the badge for the
                                // new person. No guest option is offered on this path.
                                this.session.NfcValue = arg;
                                await Shell.Current.GoToAsync($"{nameof(CreatePersonView)}?{nameof(QPNfc)}={true}");
                            };

                            await PopupNavigation.Instance.PushAsync(new RegisterBadgeView(action, null));
                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(new NFCScanPersonNotFound());
                        }
                        break;
                    default:
                        await DataErrorView.Show(async () =>
                        {
                            // The retry passes the raw value, because the method reverses it again
                            // on entry.
                            await this.HandleNfcScan(scannedValue);
                        });
                        break;
                }
            }

            this.IsBusy = false;
        }

        /// <summary>
        /// Fetches the small avatar for a single person through the batch endpoint. It returns the
        /// first entry's bytes, or null when the call fails or no avatar comes back.
        /// </summary>
        private async Task<byte[]> GetAvatarOnScan(long id)
        {
            var request = new EntityAvatarBatchRequest();
            request.EntityIds = new List<long>();
            request.EntityIds.Add(id);

            request.EntityType = GroupType.PERSON;
            request.Format = AvatarFormatMo.SMALL;

            var result = await this.gateway.PostEntityAvatarsBatch(request);
            if (result.Item1.Success && result.Item2?.EntityAvatars != null)
            {
                if (result.Item2.EntityAvatars.Count > 0)
                {
                    return result.Item2.EntityAvatars[0].Data;
                }
            }

            return null;
        }
    }
}
