/*
 * Holds the in-memory session as one shared object whose properties raise change notifications
 * through MvvmHelpers' ObservableObject. Most properties go through SetProperty. The three
 * collections, ReloadVehicle and InPopup are plain auto-properties, so replacing them raises no
 * notification. The constructor calls Invalidate, which resets the session's fields. Logout
 * removes stored login data, then invalidates the session and clears device storage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.BralaVo;
using Microsoft.Extensions.DependencyInjection;

namespace Time.Services.Session
{
    public class SessionService : MvvmHelpers.ObservableObject, ISessionService
    {
        #region Declarations
        private LoginModel login;
        private PersonModel user;
        private CurrentCheckinState currentCheckinState;
        private TemplateStatusActivity selectedStatus;
        private List<PersonModel> selectedPersons;
        private PersonModel pincodePerson;
        private bool succesSetStatus;
        private string nfcValue;
        private bool checkinPermission;
        private string openWithNfcValue;
        private TimeIdentificationsModel latestIdentification;
        private DateTime? lastSync;
        private bool memberAdded;
        private bool allowCustomCode;
        #endregion

        #region Properties
        public ObservableCollection<PersonModel> DriverList { get; set; }
        public ObservableCollection<PersonModel> TeamMembers { get; set; }
        public ObservableCollection<AvatarModel> Avatars { get; set; }
        public bool ReloadVehicle { get; set; } = false;
        public bool InPopup { get; set; } = false;

        public LoginModel Login
        {
            get { return login; }
            set
            {
                // SetProperty stores the value and notifies only when it differs. The theme is
                // then taken from the login's DarkTheme; a login without a DarkTheme value leaves
                // the current theme unchanged.
                SetProperty(ref login, value);

                if (login?.DarkTheme != null)
                    Application.Current.UserAppTheme = login.DarkTheme.Value ? OSAppTheme.Dark : OSAppTheme.Light;
            }
        }
        public PersonModel User
        {
            get { return user; }
            set { SetProperty(ref user, value); }
        }
        public CurrentCheckinState CurrentCheckinState
        {
            get { return currentCheckinState; }
            set { SetProperty(ref currentCheckinState, value); }
        }
        public TemplateStatusActivity SelectedStatus
        {
            get { return selectedStatus; }
            set { SetProperty(ref selectedStatus, value); }
        }
        public List<PersonModel> SelectedPersons
        {
            get { return selectedPersons; }
            set { SetProperty(ref selectedPersons, value); }
        }
        public PersonModel PincodePerson
        {
            get { return pincodePerson; }
            set { SetProperty(ref pincodePerson, value); }
        }
        public bool SuccesSetStatus
        {
            get { return succesSetStatus; }
            set { SetProperty(ref succesSetStatus, value); }
        }
        public string NfcValue
        {
            get { return nfcValue; }
            set { SetProperty(ref nfcValue, value); }
        }
        public bool CheckinPermission
        {
            get { return checkinPermission; }
            set { SetProperty(ref checkinPermission, value); }
        }
        public string OpenWithNfcValue
        {
            get { return openWithNfcValue; }
            set { SetProperty(ref openWithNfcValue, value); }
        }
        public TimeIdentificationsModel LatestIdentification
        {
            get { return latestIdentification; }
            set { SetProperty(ref latestIdentification, value); }
        }
        public DateTime? LastSync
        {
            get { return lastSync; }
            set { SetProperty(ref lastSync, value); }
        }
        public bool MemberAdded
        {
            get { return memberAdded; }
            set { SetProperty(ref memberAdded, value); }
        }
        public bool AllowCustomCode
        {
            get { return allowCustomCode; }
            set { SetProperty(ref allowCustomCode, value); }
        }
        #endregion

        public SessionService()
        {
            Invalidate();
        }
        public void Invalidate()
        {
            // login is cleared through the field, not the Login setter, so no notification is
            // raised and the app theme is left alone; Logout resets the theme itself.
            login = null;
            // New collection instances replace the old ones. Code holding a reference to the
            // previous DriverList or TeamMembers keeps the old items, and bindings get no
            // notification.
            DriverList = new ObservableCollection<PersonModel>();
            TeamMembers = new ObservableCollection<PersonModel>();
            Avatars = new ObservableCollection<AvatarModel>();
            User = null;
            SelectedStatus = null;
            SelectedPersons = new List<PersonModel>();
            PincodePerson = null;
            ReloadVehicle = false;
            SuccesSetStatus = false;
            // CheckinPermission starts as true, unlike the other flags.
            CheckinPermission = true;
            // OpenWithNfcValue is not reset here and keeps its value across Invalidate.
            NfcValue = null;
            CurrentCheckinState = new CurrentCheckinState();
            LatestIdentification = null;
            InPopup = false;
            LastSync = null;
            MemberAdded = false;
            AllowCustomCode = false;
        }

        /// <summary>
        /// Drops only the chosen status and persons, leaving the login, lists and the rest of the
        /// session in place.
        /// </summary>
        public void ClearPersonRelatedInfo()
        {
            SelectedStatus = null;
            SelectedPersons = new List<PersonModel>();
        }

        public async Task Logout(bool deleteData)
        {
            IBralaVoLogin gatewayLogin = App.ServiceProvider.GetRequiredService<IBralaVoLogin>();

            // With deleteData the login record is logged out with its flag set, and the team
            // member, recent site, driver, identification and recent project code DAOs each run
            // Logout; otherwise only the login record is logged out.
            if (deleteData)
            {
                // These calls read Login, so they must run before Invalidate clears it.
                await new LoginDao().LogOut(Login, true);
                await new TeamMemberDao().Logout();
                await new RecentSitesDao().Logout();
                await new DriverDao().Logout();
                await new TimeIdentificationDao().Logout();
                await new RecentProjectCodesDao().Logout();
            }
            else
                await new LoginDao().LogOut(Login, false);

            // The theme returns to following the system before the session is reset.
            Application.Current.UserAppTheme = OSAppTheme.Unspecified;
            Invalidate();
            // SecureStorage and Preferences are wiped after Invalidate, removing every key the app
            // stored there, and the gateway token is cleared last.
            SecureStorage.RemoveAll();
            Preferences.Clear();
            gatewayLogin.CurrentToken = "";
        }
    }
}
