/*
 * Backs a popup that lists team members for deletion, tracks which rows are ticked, and enables
 * the delete button while at least one is ticked. Deleting first opens a confirmation popup and
 * passes it a local callback. Only when that callback runs does each ticked member lose its stored
 * team-member row, its entry in the shared session list, and its identifications. The caller's
 * onConfirm is then invoked and the top popup is closed. On disappearing, the shared session's
 * popup flag is cleared and all ticks are reset.
 */
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Services;
using DorvoRix.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.Resources;
using Time.Services.Session;
using Time.Views.Popups;
using Xamarin.Forms;

namespace Time.ViewModels.Popups
{
    public class DeletePersonListViewModel : PopupBaseViewModel, IPageAppearing
    {
        private readonly ISessionService session;
        private bool enableButton;
        private Action onConfirm;
        private TeamMemberDao teamMemberDao;
        private TimeIdentificationDao timeIdentificationDao;
        public ObservableCollection<PersonModel> TeamMembers { get; set; }
        public bool EnableButton { get => enableButton; set => SetProperty(ref enableButton, value); }
        /// <summary>
        /// Each read of these command properties builds a new Command instance.
        /// </summary>
        public ICommand DeleteMembersCommand => new Command(async () => await OnDeleteMembers());
        public ICommand TeamMemberSelectedCommand => new Command(() => OnTeamMemberSelected());
        public ICommand ItemSelectedCommand => new Command<PersonModel>(async (PersonModel item) => await OnItemSelected(item));

        public DeletePersonListViewModel(ObservableCollection<PersonModel> members, Action onConfirm)
        {
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            TeamMembers = new ObservableCollection<PersonModel>();
            // The caller's collection replaces the empty one, so ticking rows here changes
            // IsSelected on the caller's own PersonModel objects.
            TeamMembers = members;
            teamMemberDao = new TeamMemberDao();
            timeIdentificationDao = new TimeIdentificationDao();
            this.onConfirm = onConfirm;
        }

        private async Task OnDeleteMembers()
        {

            // Runs only if the confirmation popup invokes it; until then nothing is deleted.
            async void action()
            {
                // The Where query is lazy, so it reads the ticks as they stand when the loop runs,
                // not when the button was pressed.
                IEnumerable<PersonModel> selectedMembers = TeamMembers.Where(x => x.IsSelected);

                if (selectedMembers != null)
                {
                    foreach (PersonModel item in selectedMembers)
                    {
                        TeamMemberModel t = await teamMemberDao.SelectSpecificMember(item.PersonId);

                        await teamMemberDao.Delete(t);

                        // Looks up the session list by PersonId and removes that entry only when
                        // one matches, so a member missing from the session is skipped there.
                        PersonModel existingPerson = session.TeamMembers.Where(x => x.PersonId.HasValue && x.PersonId == item.PersonId).FirstOrDefault();
                        if (existingPerson != null)
                        {
                            session.TeamMembers.Remove(existingPerson);
                        }

                        await timeIdentificationDao.DeleteIdentifications(item.PersonId);
                    }
                }
                // Called even when nothing was ticked, after the loop has finished.
                onConfirm();
                await PopupNavigation.Instance.PopAsync(true);
            }

            await PopupNavigation.Instance.PushAsync(new RemoveMemberConfirmationPopup(action));
        }

        /// <summary>
        /// Flips the tapped row's tick and then recomputes EnableButton, so the button follows the
        /// current selection.
        /// </summary>
        private async Task OnItemSelected(PersonModel item)
        {
            item.IsSelected = !item.IsSelected;
            OnTeamMemberSelected();
        }
        private void OnTeamMemberSelected()
        {
            EnableButton = TeamMembers.Any(x => x.IsSelected);
        }

        public void OnAppearing()
        {
            OnTeamMemberSelected();
        }
        public void OnDisappearing()
        {
            // Ticks are cleared because the objects belong to the caller, and stale selections
            // would otherwise show when the list is next opened.
            session.InPopup = false;
            foreach (PersonModel item in TeamMembers)
            {
                item.IsSelected = false;
            }
        }
    }
}
