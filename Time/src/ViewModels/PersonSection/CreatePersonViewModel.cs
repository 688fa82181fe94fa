/*
 * Collects a first and last name for a new person or, when the QPNfc route parameter is true, for
 * a new badge. Shell sets QPNfc during navigation, which stores the flag and switches the title,
 * badge indicator and button text. NameChangeCommand keeps EnableButton in step with both names
 * being filled. RegisterCommand then stores a PersonModel in the shared session service and
 * navigates to the PIN code view in create mode, passing the NFC flag on. The person itself
 * travels through the session rather than through the query string.
 */
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.Services.Session;
using Time.Utils;
using Time.Views;
using Time.Views.Popups;
using Xamarin.Forms;

namespace Time.ViewModels.PersonSection
{
    /// <summary>
    /// Shell fills QPNfc from the "QPNfc" query parameter when it navigates to this page.
    /// </summary>
    [QueryProperty(nameof(QPNfc), "QPNfc")]
    public class CreatePersonViewModel : BaseViewModel
    {
        readonly ISessionService session;

        #region properties
        bool nfc;
        public bool QPNfc
        {
            get
            {
                return Nfc;
            }
            set
            {
                Nfc = value;
                // Only the QPNfc setter calls RefreshMode, so setting Nfc directly changes the
                // flag but leaves the title and button texts as they were.
                RefreshMode();
            }
        }
        public bool Nfc
        {
            get { return nfc; }
            set { SetProperty(ref nfc, value); }
        }

        string addPersonTitle;
        public string AddPersonTitle
        {
            get { return addPersonTitle; }
            set { SetProperty(ref addPersonTitle, value); }
        }

        bool nfcBadging;
        public bool NfcBadging
        {
            get { return nfcBadging; }
            set { SetProperty(ref nfcBadging, value); }
        }

        string continueButtonText;
        public string ContinueButtonText
        {
            get { return continueButtonText; }
            set { SetProperty(ref continueButtonText, value); }
        }

        string firstName;
        public string FirstName
        {
            get { return firstName; }
            set { SetProperty(ref firstName, value); }
        }

        string lastName;
        public string LastName
        {
            get { return lastName; }
            set { SetProperty(ref lastName, value); }
        }

        bool enableButton;
        public bool EnableButton
        {
            get { return enableButton; }
            set { SetProperty(ref enableButton, value); }
        }
        #endregion

        #region commands
        /// <summary>
        /// These properties are expression-bodied, so each read creates a new Command instance.
        /// </summary>
        public ICommand RegisterCommand => new Command(async () => await OnRegister());
        public ICommand CancelCommand => new Command(async () => await OnCancel());
        public ICommand NameChangeCommand => new Command(() => OnNameChange());
        #endregion

        public CreatePersonViewModel()
        {
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
        }

        void RefreshMode()
        {
            if (!Nfc)
            {
                AddPersonTitle = Resources.Strings.createNewPerson;
                NfcBadging = false;
                ContinueButtonText = Resources.Strings.registerPerson;
            }
            else
            {
                AddPersonTitle = Resources.Strings.newBadge;
                NfcBadging = true;
                ContinueButtonText = Resources.Strings.registerBadge;
            }
        }

        /// <summary>
        /// The button is enabled only when both names are non-null and non-empty; a name of only
        /// spaces, such as " ", still counts as filled.
        /// </summary>
        void OnNameChange()
        {
            if (!string.IsNullOrEmpty(FirstName) && !string.IsNullOrEmpty(LastName))
            {
                EnableButton = true;
            }
            else
            {
                EnableButton = false;
            }
        }

        async Task OnRegister()
        {
            // EnableButton also acts as a guard: it is cleared before the awaited navigation so a
            // second tap meanwhile does nothing, and it is set again afterwards.
            if (EnableButton)
            {
                EnableButton = false;
                // Name puts the last name first: FirstName "Ann" and LastName "Lee" give "Lee
                // Ann".
                session.PincodePerson = new PersonModel
                {
                    Name = this.LastName + " " + this.FirstName,
                    FirstName = this.FirstName,
                    LastName = this.LastName
                };

                // Page mode and flow mode both get PinPageMode.CREATE, and Nfc is written through
                // bool's ToString as "True" or "False".
                await Shell.Current.GoToAsync("PinCodeInputView?" +
                                              $"&{nameof(RouteParameter.QPPageMode)}={PinPageMode.CREATE}" +
                                              $"&{nameof(RouteParameter.QPFlowMode)}={PinPageMode.CREATE}" +
                                              $"&{nameof(RouteParameter.QPNfc)}={Nfc}");
                EnableButton = true;
            }
        }

        async Task OnCancel()
        {
            await Shell.Current.Navigation.PopAsync();
        }
    }
}
