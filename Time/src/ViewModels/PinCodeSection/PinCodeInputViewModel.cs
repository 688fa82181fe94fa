/*
 * Drives a PIN keypad page in three modes chosen through Shell query parameters: create a PIN,
 * confirm it, or authorize an existing person. Create hashes the typed PIN with SHA-256 and opens
 * a new confirm page that carries the hash. Confirm hashes again and compares; in a creation flow
 * it posts a new person, optionally with an RFID badge value from the session. Authorize compares
 * the typed text directly with the stored PinCode of the session's PincodePerson and locks input
 * for 15 seconds after three misses, keeping the lock start in Preferences. Successful paths end
 * in goToView, which registers the person and navigates according to the login's app view.
 */
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.Resources;
using Time.Services.Database;
using Time.Services.Session;
using Time.Utils;
using Time.Views.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;
using static System.String;

namespace Time.ViewModels.PinCodeSection
{
    /// <summary>
    /// Shell assigns each listed property from the query-string key of the same name when
    /// navigating to this page.
    /// </summary>
    [QueryProperty(nameof(QPPageMode), nameof(QPPageMode))]
    [QueryProperty(nameof(QPFlowMode), nameof(QPFlowMode))]
    [QueryProperty(nameof(QPPinWrong), nameof(QPPinWrong))]
    [QueryProperty(nameof(QPPinToCheck), nameof(QPPinToCheck))]
    [QueryProperty(nameof(QPNfc), nameof(QPNfc))]
    public class PinCodeInputViewModel : BaseViewModel
    {
        private readonly IBralaVoService gateway;
        private readonly ISessionService session;
        private readonly IDataService dataService;
        private bool skipPin;
        private bool nfc;
        public bool SkipPin { get => skipPin; set => SetProperty(ref skipPin, value); }
        /// <summary>
        /// Setting this starts RefreshMode without awaiting it, as the QPPageMode setter also does,
        /// so one navigation can refresh the mode twice.
        /// </summary>
        public bool QPNfc
        {
            get => Nfc;
            set { Nfc = value; _ = RefreshMode(); }
        }
        public bool Nfc { get => nfc; set => SetProperty(ref nfc, value); }
        private PinPageMode pageMode;
        private PinPageMode flowMode;

        private string pinToCheck;
        private string pin;
        private string wrongPintext;
        private string pinMode;
        private string pinStatusText;
        private bool autherizing;
        private string pin1;
        private string pin2;
        private string pin3;
        private string pin4;
        private bool wrongPin;
        private bool blocked;
        private double blockedSeconds;
        private string person;
        /// <summary>
        /// Counts failed authorize attempts for this page instance only; it is reset when the lock
        /// expires.
        /// </summary>
        private int attempt;
        /// <summary>
        /// Taken from session.PincodePerson at construction; creation fills in PersonId and Name on
        /// this same object, and it is put back into the session before navigating to another
        /// instance.
        /// </summary>
        private PersonModel data;

        private readonly TeamMemberDao teamMemberDao;

        /// <summary>
        /// An unparsable value falls back to AUTHORIZE, e.g. "CONFIRM" gives CONFIRM but "xyz"
        /// gives AUTHORIZE; the default Enum.TryParse is case-sensitive.
        /// </summary>
        public string QPPageMode { get => pageMode.ToString(); set { value = Uri.UnescapeDataString(value); if (!Enum.TryParse(value, out pageMode)) pageMode = PinPageMode.AUTHORIZE; _ = RefreshMode(); } }
        /// <summary>
        /// Unlike the page mode, this does not refresh the page; it records the overall flow so the
        /// confirm step knows whether to create the person.
        /// </summary>
        public string QPFlowMode { get => flowMode.ToString(); set { value = Uri.UnescapeDataString(value); if (!Enum.TryParse(value, out flowMode)) flowMode = PinPageMode.AUTHORIZE; } }
        public bool QPPinWrong { get => WrongPin; set { WrongPin = value; } }
        public string QPPinToCheck { get => pinToCheck; set => SetProperty(ref pinToCheck, value); }
        public string Pin { get => pin; set => SetProperty(ref pin, value); }
        public string WrongPinText { get => wrongPintext; set => SetProperty(ref wrongPintext, value); }
        public string PinMode { get => pinMode; set => SetProperty(ref pinMode, value); }
        public string PinStatusText { get => pinStatusText; set => SetProperty(ref pinStatusText, value); }
        public bool Autherizing { get => autherizing; set => SetProperty(ref autherizing, value); }
        public string Pin1 { get => pin1; set => SetProperty(ref pin1, value); }
        public string Pin2 { get => pin2; set => SetProperty(ref pin2, value); }
        public string Pin3 { get => pin3; set => SetProperty(ref pin3, value); }
        public string Pin4 { get => pin4; set => SetProperty(ref pin4, value); }
        public bool WrongPin { get => wrongPin; set => SetProperty(ref wrongPin, value); }
        public bool Blocked { get => blocked; set => SetProperty(ref blocked, value); }
        public double BlockedSeconds { get => blockedSeconds; set => SetProperty(ref blockedSeconds, value); }
        public string Person { get => person; set => SetProperty(ref person, value); }

        public ICommand ForgotPinCommand => new Command(async () => await OnForgot());
        public ICommand AddNumberCommand => new Command<string>((string value) => OnAddNumber(value));
        public ICommand ClearNumberCommand => new Command(() => OnClearNumber());
        public ICommand AcceptPinCommand => new Command(async () => await AcceptPin());
        public ICommand SkipPinCommand => new Command(async () => await CreatePersonWithoutPin());

        public PinCodeInputViewModel()
        {
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            dataService = App.ServiceProvider.GetRequiredService<IDataService>();
            teamMemberDao = new TeamMemberDao();

            pageMode = PinPageMode.AUTHORIZE;
            data = session.PincodePerson;
            SkipPin = true;
        }

        /// <summary>
        /// A person with no stored PIN in authorize mode skips the keypad and goes straight on
        /// through goToView; the labels below are still set afterwards, and the typed PIN is always
        /// cleared at the end.
        /// </summary>
        private async Task RefreshMode()
        {
            if (data != null)
            {
                Person = data.Name;

                if (IsNullOrEmpty(data.PinCode))
                {
                    if (PinPageMode.AUTHORIZE.Equals(pageMode))
                    {
                        await goToView();
                    }
                }
            }

            PinStatusText = Strings.pinEnter;
            switch (pageMode)
            {
                // Each case is a guard on pageMode, so exactly one branch matches one of the three
                // enum values.
                case var _ when PinPageMode.CREATE.Equals(pageMode):
                    PinMode = Strings.pinChoose;
                    WrongPinText = Strings.wrongPinCreate;
                    Autherizing = false;
                    SkipPin = true;
                    break;
                case var _ when PinPageMode.CONFIRM.Equals(pageMode):
                    PinMode = Strings.pinConfirm;
                    Autherizing = false;
                    SkipPin = false;
                    break;
                case var _ when PinPageMode.AUTHORIZE.Equals(pageMode):
                    SkipPin = false;
                    PinStatusText = Strings.pinEnter;
                    Autherizing = true;
                    WrongPinText = Strings.wrongPin;
                    // A lock recorded in Preferences by an earlier page resumes its countdown, so
                    // reopening the page does not end it early.
                    if (Preferences.ContainsKey("BlockedTimer"))
                        CheckBlockedTimer();
                    break;
            }
            ClearPINValues();
        }

        private void OnClearNumber()
        {
            if (Pin.Length > 0)
            {
                SkipPin = false;
                Pin = Pin.Remove(Pin.Length - 1);
            }

            // The skip button reappears only in create mode, and only once the field is empty
            // again.
            if (Pin.Length == 0)
                if (PinPageMode.CREATE.Equals(pageMode))
                    SkipPin = true;
        }

        private void OnAddNumber(string value)
        {
            SkipPin = false;
            Pin += value;

            // Any keypress that leaves characters in the field hides the wrong-PIN message.
            if (Pin.Length > 0)
                WrongPin = false;
            else
                WrongPin = true;
        }

        private async Task AcceptPin()
        {
            IsBusy = true;
            if (PinPageMode.CREATE.Equals(pageMode))
            {
                // Pin now holds the hex hash, which is what the confirm page receives as
                // QPPinToCheck.
                Pin = EncryptPIN(Pin);
                session.PincodePerson = data;
                // The confirm step is a new page instance whose constructor reads PincodePerson,
                // so the person is handed over through the session first.
                await Shell.Current.GoToAsync($"PinCodeInputView" +
                    $"?{nameof(QPPageMode)}={PinPageMode.CONFIRM}" +
                    $"&{nameof(QPFlowMode)}={QPFlowMode}" +
                    $"&{nameof(QPPinToCheck)}={Pin}" +
                    $"&{nameof(QPNfc)}={Nfc}");
            }
            else if (PinPageMode.CONFIRM.Equals(pageMode))
            {
                // Both steps hash the same way: typing "1234" twice yields equal hashes, while
                // "1235" on confirm does not match.
                if (EncryptPIN(Pin).Equals(pinToCheck))
                {
                    WrongPin = false;

                    // Only a creation flow posts the person here; the request carries the typed
                    // PIN from this page, while the hash only travels between the two pages.
                    if (PinPageMode.CREATE.Equals(flowMode))
                    {
                        IsBusy = true;
                        var request = new CreatePersonRequest
                        {
                            FirstName = data.FirstName,
                            LastName = data.LastName,
                            Pincode = Pin
                        };
                        // With a badge, the NFC value stored in the session is sent as an RFID
                        // identifier.
                        if (Nfc)
                        {
                            request.IdentifierType = PersonIdentifierType.RFID;
                            request.IdentifierValue = session.NfcValue;
                        }
                        var result = await gateway.PostTimeCreatePerson(request);

                        if (result.Model.Success)
                        {
                            data.PersonId = result.json.PersonId;
                            data.Name = result.json.Name;

                            await goToView();
                        }
                        else
                        {
                            // The retry re-runs AcceptPin, which hashes and compares the typed PIN
                            // again before posting.
                            await SaveFailedErrorView.Show(async () => await AcceptPin());
                        }
                        IsBusy = false;
                    }
                }
                else
                {
                    // Wenn falsch, erneut versuchen

                    session.PincodePerson = data;

                    // A mismatch pops this page and opens a fresh create step flagged as wrong,
                    // keeping the flow mode and the badge.
                    await Shell.Current.GoToAsync($"../");
                    await Shell.Current.GoToAsync($"PinCodeInputView" +
                        $"?{nameof(QPPageMode)}={PinPageMode.CREATE}" +
                        $"&{nameof(QPPinWrong)}={true}" +
                        $"&QPFlowMode={QPFlowMode}" +
                        $"&{nameof(QPNfc)}={Nfc}");
                }
            }
            else if (PinPageMode.AUTHORIZE.Equals(pageMode))
            {
                // Compared as entered, without hashing.
                if (Pin == data.PinCode)
                {
                    await goToView();
                }
                else
                {
                    WrongPin = true;
                    attempt += 1;
                    ClearPINValues();

                    // The third consecutive miss starts the lock; WrongPin is hidden so only the
                    // lock is shown.
                    if (attempt >= 3)
                    {
                        Blocked = true;
                        WrongPin = false;
                        // The start time is stored as current-culture text and read back with
                        // DateTime.TryParse in CheckBlockedTimer.
                        Preferences.Set("BlockedTimer", DateTime.Now.ToString());
                        Preferences.Get("BlockedTimer", "0");
                        CheckBlockedTimer();
                    }
                }

                IsBusy = false;
            }
        }

        /// <summary>
        /// Same creation request as the confirm branch but without a Pincode; the new person is
        /// also marked as selected.
        /// </summary>
        private async Task CreatePersonWithoutPin()
        {
            IsBusy = true;
            var request = new CreatePersonRequest
            {
                FirstName = data.FirstName,
                LastName = data.LastName,
            };
            if (Nfc)
            {
                request.IdentifierType = PersonIdentifierType.RFID;
                request.IdentifierValue = session.NfcValue;
            }
            var result = await gateway.PostTimeCreatePerson(request);

            if (result.Model.Success)
            {
                data.PersonId = result.json.PersonId;
                data.Name = result.json.Name;
                data.IsSelected = true;

                await goToView();
            }
            else
            {
                await SaveFailedErrorView.Show(async () => await CreatePersonWithoutPin());
            }

            IsBusy = false;
        }

        /// <summary>
        /// Clears the session's NFC value first so a later flow does not reuse this badge.
        /// </summary>
        private async Task goToView()
        {
            session.NfcValue = null;
            // An app view matching none of the cases adds nobody and does not navigate.
            switch (session.Login.AppView)
            {
                case var _ when TimeAppView.PERSONAL.Equals(session.Login.AppView):
                    await dataService.AddTeamMember(data);
                    await Shell.Current.GoToAsync("//PersonHomeView");
                    break;
                case var _ when TimeAppView.VEHICLE.Equals(session.Login.AppView):
                    await dataService.AddDriver(data);
                    await Shell.Current.GoToAsync("//VehicleOverviewView");
                    break;

                case var _ when TimeAppView.TIMECLOCK.Equals(session.Login.AppView):
                    // The time clock works on this one person only, so earlier selections are
                    // discarded.
                    session.SelectedPersons.Clear();
                    session.SelectedPersons.Add(data);

                    // The navigation stack is popped to its root before pushing SetStatusView, so
                    // back navigation does not return to the keypad pages.
                    await Shell.Current.Navigation.PopToRootAsync(false);
                    await Shell.Current.GoToAsync("SetStatusView");
                    break;
            }
        }
        #region Helpers
        private async Task OnForgot()
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ForgotPin());
        }

        /// <summary>
        /// Returns the SHA-256 digest of the UTF-8 bytes as 64 lowercase hex characters, two per
        /// byte via "x2".
        /// </summary>
        private string EncryptPIN(string pin)
        {
            using var sha256Hash = SHA256.Create();
            byte[] data = Encoding.UTF8.GetBytes(pin);
            byte[] hash = sha256Hash.ComputeHash(data);

            var sBuilder = new StringBuilder();

            for (int i = 0; i < hash.Length; i++)
            {
                sBuilder.Append(hash[i].ToString("x2"));
            }

            return sBuilder.ToString();
        }

        private void ClearPINValues()
        {
            Pin = "";
        }

        /// <summary>
        /// Shows 15 seconds at once, then once a second recomputes the remaining time from the
        /// stored start, so the countdown follows wall-clock time rather than the number of ticks.
        /// </summary>
        private void CheckBlockedTimer()
        {
            Blocked = true;
            BlockedSeconds = 15;

            // The timer repeats while the callback returns true and stops once it returns false.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                var date = Preferences.Get("BlockedTimer", null);

                if (date != null && DateTime.TryParse(date, out DateTime blocked))
                {
                    // Example: a lock started at 10:00:00 and checked at 10:00:04.3 gives x =
                    // 10.7, so BlockedSeconds becomes 11.7.
                    var x = 15 - (DateTime.Now - blocked).TotalSeconds;
                    if (x <= 0)
                    {
                        attempt = 0;
                        Blocked = false;
                        Preferences.Remove("BlockedTimer");
                        return false;
                    }
                    else
                    {
                        BlockedSeconds = x + 1;
                    }
                }
                else
                {
                    // A missing or unparsable start time ends the lock immediately and resets the
                    // attempt count.
                    attempt = 0;
                    Blocked = false;
                    Preferences.Remove("BlockedTimer");
                    return false;
                }

                return true;
            });
        }
        #endregion
    }
}
