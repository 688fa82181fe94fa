/*
 * Shared in-memory session state that view models read and write. It holds the login and user, the
 * driver and team member lists, avatars, the selected status and persons, check-in state, NFC
 * values, the last sync time, and flags such as ReloadVehicle. Invalidate, ClearPersonRelatedInfo
 * and Logout reset this state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Time.Database.Tables;
using Time.Models;

namespace Time.Services.Session
{
    public interface ISessionService
    {
        ObservableCollection<PersonModel> DriverList { get; set; }

        ObservableCollection<PersonModel> TeamMembers { get; set; }

        ObservableCollection<AvatarModel> Avatars { get; set; }

        /// <summary>
        /// To tell viewmodels that this is a new vehicle selected
        /// </summary>
        bool ReloadVehicle { get; set; }

        bool InPopup { get; set; }

        LoginModel Login { get; set; }

        PersonModel User { get; set; }

        CurrentCheckinState CurrentCheckinState { get; set; }

        TemplateStatusActivity SelectedStatus { get; set; }

        /// <summary>
        /// Selected member(-s) to create status for
        /// </summary>
        /// <value>List of selected persons.</value>
        List<PersonModel> SelectedPersons { get; set; }

        PersonModel PincodePerson { get; set; }

        bool SuccesSetStatus { get; set; }

        string NfcValue { get; set; }

        bool CheckinPermission { get; set; }

        string OpenWithNfcValue { get; set; }

        /// <summary>
        /// Nullable, so "never synced" can be told apart from an actual time.
        /// </summary>
        DateTime? LastSync { get; set; }

        bool MemberAdded { get; set; }

        bool AllowCustomCode { get; set; }

        void Invalidate();

        void ClearPersonRelatedInfo();

        /// <summary>
        /// Async, so await it before acting on session state again. deleteData decides whether
        /// stored data is removed as well.
        /// </summary>
        Task Logout(bool deleteData);

        TimeIdentificationsModel LatestIdentification { get; set; }
    }
}
