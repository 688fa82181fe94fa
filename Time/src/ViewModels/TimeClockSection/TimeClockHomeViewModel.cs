/*
 * Runs the time clock home screen: it keeps a live clock, listens for NFC scans and turns each
 * scan into either an immediate identification or a move to the status pages. A scanned value goes
 * through HandleNfcScan, which looks the person up through the gateway and attaches a fetched
 * avatar. When EasyId is set, it posts an identification at once. Otherwise it fills the session's
 * selected persons and navigates on, possibly reusing the last status recorded that day. The
 * session service carries state between this view model and other pages: the latest
 * identification, an NFC value pending from app launch, and a success flag that OnAppearing turns
 * into a brief success indication. Failures open popups whose actions retry the same operation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Services;
using Time.Models;
using static Time.Models.RouteParameter;
using Time.Services.Configuration;
using Time.Services.Firebase;
using Time.Services.Location;
using Time.Services.Session;
using Time.Utils;
using Time.ViewModels.Base;
using Time.Views.Popups;
using Time.Views.PersonSection;
using Time.Views.StatusSelection;
using DorvoRix.Enums;
using DorvoRix.Services.Internet;
using DorvoRix.Services.Logging;
using DorvoRix.Utils;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Time.ViewModels.TimeClockSection
{
    public class TimeClockHomeViewModel : ScanBaseViewModel
    {
        private readonly ISimpleAudioPlayer errorAudioPlayer;
        private readonly ISessionService session;
        private readonly IBralaVoService gateway;
        private readonly ILogService logService;
        private readonly ILocationService locationService;
        private readonly ITimeConfigService timeConfigService;
        private readonly Mapper mapper;
        /// <summary>
        /// Copied once from the time config in the constructor, so later changes to that setting
        /// are not seen by this instance.
        /// </summary>
        private bool suggestStatus;
        private DateTime currentTime;
        private TimeConfigService timeConfig;
        /// <summary>
        /// Holds the scan indicator state shown by the view (standard, success or failed);
        /// NfcFailed is set alongside it and is true only in the failed case.
        /// </summary>
        private NfcEnum nfcScanSucces;
        private bool nfcFailed;
        public DateTime CurrentTime
        {
            get => currentTime;
            set => SetProperty(ref currentTime, value);
        }

        public TimeConfigService TimeConfig
        {
            get => timeConfig;
            set => SetProperty(ref timeConfig, value);
        }

        public NfcEnum NfcScanSucces
        {
            get => nfcScanSucces;
            set => SetProperty(ref nfcScanSucces, value);
        }

        public bool NfcFailed
        {
            get => nfcFailed;
            set => SetProperty(ref nfcFailed, value);
        } 

        public TimeClockHomeViewModel()
        {
            // The registered ITimeConfigService must be a TimeConfigService, because the as-cast
            // yields null otherwise and suggestStatus is read from this property below.
            TimeConfig = App.ServiceProvider.GetRequiredService<ITimeConfigService>() as TimeConfigService;

            //Services
            this.gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            this.session = App.ServiceProvider.GetRequiredService<ISessionService>();
            this.logService = App.ServiceProvider.GetRequiredService<ILogService>();
            this.locationService = App.ServiceProvider.GetRequiredService<ILocationService>();
            this.timeConfigService = App.ServiceProvider.GetRequiredService<ITimeConfigService>();
            this.mapper = App.ServiceProvider.GetRequiredService<Mapper>();
            this.suggestStatus = timeConfig.SuggestStatus;

            errorAudioPlayer = SoundHelper.GetAudioPlayer(SoundType.Error);

            //Set properties
            Title = session.Login.RelatedUnitName;
            
            StartTimer();

            NfcScanSucces = NfcEnum.standard;

            (Shell.Current as AppShell)?.Reload();
        }

        /// <summary>
        /// Declared async void so it can back a Command; IsBusy stays true for the whole
        /// navigation.
        /// </summary>
        private async void RegisterManually()
        {
            IsBusy = true;
            await Shell.Current.GoToAsync(nameof(SearchPersonView));
            IsBusy = false;
        }

        private void StartTimer()
        {
            CurrentTime = DateTime.Now;
            // The callback returns true, so it repeats every second for the lifetime of the app;
            // the update is marshalled to the main thread so the bound clock changes on the UI
            // thread.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
             {
                 Device.BeginInvokeOnMainThread(() =>
                 {
                     CurrentTime = DateTime.Now;
                 });

                 return true;
             });
        }

        /// <summary>
        /// Ends in one of three ways: a found person (identify or choose a status), a 404 (offer
        /// badge registration or a not-found popup), or any other failure (error state when online,
        /// retry popup when offline).
        /// </summary>
        private async Task HandleNfcScan(string arg)
        {
            var scannedValue = arg;
            arg = NfcHelper.Reverse(arg);
            
            var req = new EntityScanRequest
            {
                Identifier = arg,
                ScanType = AssetInfoScanType.NFC
            };
            // Item1 carries the call outcome and HTTP status; Item2 carries the person summary
            // when the call succeeds.
            var res = await gateway.PostPersonsScan(req);

            if (res.Item1.Success)
            {
                NfcScanSucces = NfcEnum.standard;
                NfcFailed = false;

                var person = mapper.MapThis<PersonSummaryMo>(res.Item2).To<PersonModel>();
                var avatarBytes = await GetAvatar(res.Item2.Id);
                person.AvatarByte = avatarBytes;
                // GetAvatar returns null when the avatar call fails or returns no entries; the
                // person then keeps no Avatar image.
                if (person.AvatarByte != null)
                    person.Avatar = ImageSource.FromStream(() => new MemoryStream(avatarBytes));

                if(timeConfigService.EasyId)
                    await PostIdentifications(person);
                else
                {
                    // Clearing first makes the status pages act on exactly this one scanned
                    // person.
                    session.SelectedPersons.Clear();
                    session.SelectedPersons.Add(person);

                    var now = DateTime.Now;
                    // Check to give a suggestion for same status and post it if yes
                    if (this.suggestStatus && session.LatestIdentification != null && res.Item2.Id != session.LatestIdentification.PersonId && now.Date == session.LatestIdentification.IdentificationTimestamp.Date)
                    {
                        // The location may be null, in which case the request carries no
                        // coordinate.
                        var location = await locationService.GetGpsLocationAsync();

                        var details = new TimeStatusDetailsRequest()
                        {
                            Coordinate = location == null ? null : new Coordinate()
                            {
                                Latitude = location.Latitude,
                                Longitude = location.Longitude
                            },
                            Unit = session.Login.RelatedUnit,
                            Persons = session.SelectedPersons
                                .Where(x => x.PersonId != null)
                                .Select(x => x.PersonId.Value).ToList()
                        };

                        // On success the suggested status becomes the session's selected status
                        // and the details page opens in suggesting mode; on failure control falls
                        // through to the normal status selection.
                        if ((await gateway.PostTimeStatusesDetails(session.LatestIdentification.StatusId.Value, details)).Item1.Success)
                        {
                            session.SelectedStatus = new TemplateStatusActivity
                            {
                                StatusId = session.LatestIdentification.StatusId.Value,
                                StatusDescription = session.LatestIdentification.StatusDescription,
                                StatusColor = session.LatestIdentification.Color
                            };

                            await Shell.Current.GoToAsync($"{nameof(SetStatusDetailsView)}?{nameof(QPSuggesting)}={true}");

                            return;
                        }
                    }
                    await Shell.Current.GoToAsync(nameof(SetStatusView));
                }
            }
            else if (res.Item1.StatusCode == HttpStatusCode.NotFound)
            {
                if (timeConfig.AllowCreatePerson)
                {
                    // Runs only if the user accepts in the registration popup; it stores the
                    // reversed identifier in the session for the create-person page to pick up.
                    Action action = async () => 
                    {
                        NfcScanSucces = NfcEnum.standard;
                        NfcFailed = false;
                        session.NfcValue = arg;
                        await Shell.Current.GoToAsync($"{nameof(CreatePersonView)}?{nameof(QPNfc)}={true}");
                    };
                    await PopupNavigation.Instance.PushAsync(new RegisterBadgeView(action, null), true);
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(new NFCScanPersonNotFound(), true);
                }
            }
            else
            {
                // Another error while online counts as a failed scan, shown through the failed
                // state and an error sound; while offline, the user is offered a retry instead.
                if (await App.ServiceProvider.GetRequiredService<DorvoRix.Services.Internet.INoInternetService>().HasInternet(false))
                {
                    NfcScanSucces = NfcEnum.failed;
                    NfcFailed = true;
                    errorAudioPlayer.Play();
                }
                else
                {
                    // Retrying after the connection returns re-runs the whole scan with the
                    // scanned value, which HandleNfcScan reverses once on entry.
                    Action act = async () => { await HandleNfcScan(scannedValue); };
                    await PopupNavigation.Instance.PushAsync(new NoInternetView(act), true);
                }
            }
        }

        /// <summary>
        /// The NFC handler is set again on every appearance, including the explicit call made after
        /// a successful identification.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();

            SetNfcEventHander(async value =>
            {
                await HandleNfcScan(value);
            });

            // The pending launch value is cleared before it is handled, so a nested OnAppearing
            // call during the scan cannot process it a second time.
            if(session.OpenWithNfcValue != null)
            {
                var openNfcValue = session.OpenWithNfcValue;
                session.OpenWithNfcValue = null;

                await HandleNfcScan(openNfcValue);
            }

            if (session.SuccesSetStatus)
            {
                NfcScanSucces = NfcEnum.success;

                // The callback returns false, so it runs once, resetting the indicator to standard
                // after two seconds.
                Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                {
                    NfcScanSucces = NfcEnum.standard;
                    NfcFailed = false;
                    return false;
                });
                // Reset so the success indication is not shown again on the next appearance.
                session.SuccesSetStatus = false;
            }
        }

        /// <summary>
        /// Posts a single-person identification stamped with the current time, the login's unit,
        /// the GPS location if available and the device notification token. Each failure popup's
        /// action retries this whole method for the same person.
        /// </summary>
        private async Task PostIdentifications(PersonModel person)
        {
            IsBusy = true;
            var location = await locationService.GetGpsLocationAsync();
            var request = new TimeIdentificationMo
            {
                IdentificationTimestamp = DateTime.Now,
                PersonIdentificationMos = new List<PersonIdentificationMo>
                    {
                        new PersonIdentificationMo(){
                            Person = person.PersonId
                        }
                    },
                UnitName = session.Login.RelatedUnitName,
                Unit = session.Login.RelatedUnit,
                Coordinate = location == null ? null : new Coordinate()
                {
                    Latitude = location.Latitude,
                    Longitude = location.Longitude
                },
            };
            var token = App.ServiceProvider.GetRequiredService<ITokenService>();
            request.NotificationToken = await token.GetToken();

            var res = await gateway.PostTimeIdentification(request);
            if (res.Item1.Success)
            {
                // True when at least one returned entry received an identification id; OnAppearing
                // reads this flag to show the success state.
                session.SuccesSetStatus = res.Item2.Any(x => x.IdentificationId != null);

                // Any entry without an identification id opens the error popup. The person's name
                // is listed only when the first entry lacks an id, and the Any check guarantees
                // the list is not empty here.
                if (res.Item2.Any(x => x.IdentificationId == null))
                {
                    var persons = new List<string>();
                    var test = res.Item2.FirstOrDefault();
                    if (test is null || test.IdentificationId is null)
                    {
                        persons.Add(person.Name);
                    }
                    Action action = async () =>
                    {
                        await PostIdentifications(person);
                    };
                    await PopupNavigation.Instance.PushAsync(new IdentificationErrorView(action, persons), true);
                }
                else
                {
                    // Calling OnAppearing directly shows the success indication set just above
                    // without waiting for the page to reappear.
                    OnAppearing();
                }
            }
            else
            {
                // The failure reason is found by a substring match on the error content against
                // the enum name's text.
                if (res.Item1?.Content != null)
                {
                    // A time clock without a site gets its own popup and returns early, so the
                    // generic save-failed view is not shown as well.
                    if (res.Item1.Content.Contains(ReasonPhrase.ERROR_TIMECLOCK_WITHOUT_SITE.ToString()))
                    {
                        Action action = async () =>
                        {
                            await PostIdentifications(person);
                        };
                        await PopupNavigation.Instance.PushAsync(new TimeClockWithoutSite(action), true);
                        IsBusy = false;
                        return;
                    }
                }
                // Any other failure shows the generic save-failed view, with a retry that posts
                // the same person again.
                await SaveFailedErrorView.Show(async () =>
                {
                    await PostIdentifications(person);
                });
            }
            IsBusy = false;
        }

        /// <summary>
        /// Requests a medium-format avatar for one person through the batch endpoint. It returns
        /// the first entry's data, or null when the call fails or returns no entries.
        /// </summary>
        private async Task<byte[]> GetAvatar(long id)
        {
            var req = new DorvoRix.BralaVo.Contracts.EntityAvatarBatchRequest { EntityIds = new List<long>(), EntityType = GroupType.PERSON, Format = AvatarFormatMo.MEDIUM };
            req.EntityIds.Add(id);
            var res = await gateway.PostEntityAvatarsBatch(req);
            if (res.Item1.Success)
            {
                if (res.Item2?.EntityAvatars != null && res.Item2.EntityAvatars.Count > 0)
                {
                    return res.Item2.EntityAvatars[0].Data;
                }
            }
            return null; // avatar not found
        }

        /// <summary>
        /// Each read of the property builds a new Command.
        /// </summary>
        public ICommand RegisterManuallyCommand => new Command(RegisterManually);
        public ICommand NFCRequestCommand => new Command(() =>
        {
            StartiOSNfc();
        });
    }
}
