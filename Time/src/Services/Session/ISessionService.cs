/*
 * Declares the shared session state: the login, user, team and driver lists, check-in and status
 * selection, NFC values and a set of flags. Its three methods reset this state at different
 * scopes. ClearPersonRelatedInfo clears only the status and person selection, Invalidate resets
 * the session, and Logout also removes stored data.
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
        LoginModel Login { get; set; }
        DateTime? LastSync { get; set; }
        PersonModel User { get; set; }
        ObservableCollection<PersonModel> DriverList { get; set; }
        ObservableCollection<PersonModel> TeamMembers { get; set; }
        CurrentCheckinState CurrentCheckinState { get; set; }
        TemplateStatusActivity SelectedStatus { get; set; }
        List<PersonModel> SelectedPersons { get; set; }
        PersonModel PincodePerson { get; set; }
        bool SuccesSetStatus { get; set; }
        string NfcValue { get; set; }
        string OpenWithNfcValue { get; set; }
        bool ReloadVehicle { get; set; }
        bool CheckinPermission { get; set; }
        TimeIdentificationsModel LatestIdentification { get; set; }
        ObservableCollection<AvatarModel> Avatars { get; set; }
        bool InPopup { get; set; }
        bool MemberAdded { get; set; }
        bool AllowCustomCode { get; set; }

        void Invalidate();
        Task Logout(bool deleteData);
        void ClearPersonRelatedInfo();
    }
}
