/*
 * Lets the user pick a status for themselves and any selected team members. On appearing, it
 * gathers the relevant person ids and posts them through the gateway, then fills Statuses from the
 * reply or shows a retrying error popup. Picking a status writes it into the shared session,
 * either updating a status being edited or replacing the selection. Shell query parameters decide
 * whether a new entry is being added, its start time, and whether to pop back or move on to the
 * details page. On leaving without a chosen status, the user's selected flag is cleared.
 */
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Services;
using DorvoRix.Interfaces;
using DorvoRix.Utils;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Time.Services.Session;
using Time.Views.Popups;
using Xamarin.Forms;

namespace Time.ViewModels.StatusSelection
{
    /// <summary>
    /// Shell copies the navigation query values of the same names into these setter-only
    /// properties.
    /// </summary>
    [QueryProperty(nameof(QPAddStatus), nameof(QPAddStatus))]
    [QueryProperty(nameof(QPAddStatusDateTime), nameof(QPAddStatusDateTime))]
    [QueryProperty(nameof(QPGoBack), nameof(QPGoBack))]
    public class SetStatusViewModel : MvvmHelpers.BaseViewModel, IPageAppearing
    {
        private readonly IBralaVoService gateway;
        private readonly ISessionService session;
        private DateTime addStatusDateTime;
        private bool addEditingStatus;

        public bool QPAddStatus { get => AddEditingStatus; set { AddEditingStatus = value; } }
        /// <summary>
        /// DateTime.Parse uses the current culture and throws FormatException if the query value
        /// cannot be parsed.
        /// </summary>
        public string QPAddStatusDateTime { set { addStatusDateTime = DateTime.Parse(value); } }
        public bool QPGoBack { set { GoBack = value; } }
        public bool GoBack { get; set; }
        public DateTime AddStatusDateTime { get => addStatusDateTime; set => addStatusDateTime = value; }
        public bool AddEditingStatus { get => addEditingStatus; set => addEditingStatus = value; }
        public ObservableCollection<Models.TemplateStatusActivity> Statuses { get; set; }
        public ICommand ItemSelectedCommand => new Command<Models.TemplateStatusActivity>(async (Models.TemplateStatusActivity item) => await RunIsBusyTaskAsync.Execute(async () => await OnItemSelected(item)));

        public SetStatusViewModel()
        {
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            Statuses = new ObservableCollection<Models.TemplateStatusActivity>();
        }
        /// <summary>
        /// When the session status is being edited or added, only its id, description and colour
        /// are overwritten, so its other fields such as start time are kept. Otherwise the tapped
        /// template itself becomes the session status, taking AddEditing and StartTime from the
        /// query values.
        /// </summary>
        private async Task OnItemSelected(Models.TemplateStatusActivity item)
        {

            if (session.SelectedStatus != null && (session.SelectedStatus.Editing || session.SelectedStatus.AddEditing))
            {
                session.SelectedStatus.StatusId = item.StatusId;
                session.SelectedStatus.StatusDescription = item.StatusDescription;
                session.SelectedStatus.StatusColor = item.StatusColor;
            }
            else
            {
                session.SelectedStatus = item;
                session.SelectedStatus.AddEditing = AddEditingStatus;
                session.SelectedStatus.StartTime = AddStatusDateTime;
            }

            // GoBack returns to the page that opened this list; otherwise the flow continues to
            // the details route.
            if (GoBack)
            {
                await Shell.Current.Navigation.PopAsync();
            }
            else
            {
                await Shell.Current.GoToAsync($"SetStatusDetailsView");
            }
        }
        public async void OnAppearing()
        {
            IsBusy = true;

            Statuses.Clear();
            // A leftover status that is not being edited is dropped, so a fresh pick starts clean
            // while an in-progress edit survives.
            if (session.SelectedStatus != null && !session.SelectedStatus.Editing && !session.SelectedStatus.AddEditing)
            {
                session.SelectedStatus = null;
            }

            List<long> persons = new List<long>();
            // The user is included when no team members are selected or when the user is ticked.
            // For example, user 5 with SelectedPersons null gives [5]. SelectedPersons holding id
            // 7 plus one person without an id, with the user not ticked, gives [7].
            if (session.User?.PersonId != null && (session.SelectedPersons == null || session.User.IsSelected))
            {
                persons.Add(session.User.PersonId.Value);
            }
            if (session.SelectedPersons != null)
            {
                foreach (Models.PersonModel item in session.SelectedPersons)
                {
                    if (item.PersonId.HasValue)
                    {
                        persons.Add(item.PersonId.Value);
                    }
                }
            }

            TimeStatusRequest request = new TimeStatusRequest();
            request.Persons = persons;

            await GetStatusses(request);
        }

        /// <summary>
        /// The same request is captured by both retry callbacks, so a retry reposts the identical
        /// person list.
        /// </summary>
        private async Task GetStatusses(TimeStatusRequest request)
        {
            IsBusy = true;
            (BralaVoResponse response, List<TimeStatusMo> statusses) = await gateway.PostTimeStatuses(request);
            if (response.Success)
            {
                foreach (TimeStatusMo item in statusses)
                {
                    // Id and StatusId both take the server id, so either can be used to identify
                    // the choice later.
                    Statuses.Add(new Models.TemplateStatusActivity
                    {
                        StatusDescription = item.Description,
                        StatusColor = item.Color,
                        StatusId = item.Id,
                        Id = item.Id,
                    });
                }
            }
            else
            {
                // A time clock without a site gets its own popup; any other failure shows the
                // generic data error view. Both retry with the same request.
                if (response?.Content != null && response.Content.Contains(ReasonPhrase.ERROR_TIMECLOCK_WITHOUT_SITE.ToString()))
                {
                    async void tryagain() => await GetStatusses(request);
                    await PopupNavigation.Instance.PushAsync(new TimeClockWithoutSite(tryagain));
                }
                else
                {
                    async void tryagain() => await GetStatusses(request);
                    await DataErrorView.Show(tryagain);
                }
            }
            // Also runs after an error popup has been shown.
            IsBusy = false;
        }

        /// <summary>
        /// Leaving without choosing a status resets the user's tick so the next visit starts
        /// unselected.
        /// </summary>
        public void OnDisappearing()
        {
            if (session.SelectedStatus == null && session.User != null)
                session.User.IsSelected = false;
        }
    }
}
