/*
 * Loads today's check-ins for the signed-in person each time the page appears, shows them as a
 * bindable list, and opens a detail popup when an item is tapped. LoadCheckins asks the gateway
 * for the check-ins of the session user's PersonId. It maps each returned site and state into
 * display templates and writes each state back to the local identification table. When the server
 * data disagrees with the session's cached check-in state, it clears the session's LastSync. The
 * visible list is swapped on the main thread only after the whole response is processed, and a
 * failed call shows an error popup that can retry the load.
 */
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using DorvoRix.Interfaces;
using DorvoRix.Utils;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Time.Database.Daos;
using Time.Models;
using Time.Services.Session;
using Time.Utils;
using Time.Views.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Time.ViewModels.PersonSection
{
    public class CheckinListViewModel : BaseViewModel, IPageAppearing
    {
        private readonly IBralaVoService gateway;
        private readonly Mapper mapper;
        private readonly ISessionService session;
        private readonly TimeIdentificationDao timeIdentificationDao;
        /// <summary>
        /// Bound to the view; its contents are cleared and refilled on the main thread rather than
        /// the collection being replaced.
        /// </summary>
        public ObservableCollection<TemplateCheckin> Checkins { get; set; }
        /// <summary>
        /// Each read of this property builds a new Command instance; the tapped TemplateCheckin
        /// arrives as the command parameter.
        /// </summary>
        public ICommand ShowCheckinDetailsCommand => new Command<TemplateCheckin>(async (TemplateCheckin item) =>
            await RunIsBusyTaskAsync.Execute(async () => await OnShowCheckinDetails(item)));
        public CheckinListViewModel()
        {
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            Checkins = new ObservableCollection<TemplateCheckin>();
            mapper = App.ServiceProvider.GetRequiredService<Mapper>();
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            timeIdentificationDao = new TimeIdentificationDao();
        }

        private async Task OnShowCheckinDetails(TemplateCheckin item)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new CheckinDetailsView(item));
        }

        /// <summary>
        /// Runs a full reload on every appearance of the page; being async void, the caller cannot
        /// await it.
        /// </summary>
        public async void OnAppearing() => await LoadCheckins();

        public void OnDisappearing()
        {
        }

        private async Task LoadCheckins()
        {
            IsBusy = true;
            var result = await gateway.GetTimeCheckinsToday((long)session.User.PersonId);

            if (result.Model.Success)
            {
                // An empty result also replaces the previous list on screen.
                if (result.json != null)
                {
                    var tempItems = new List<TemplateCheckin>();
                    foreach (var item in result.json)
                    {
                        tempItems.Add(new TemplateCheckin()
                        {
                            CheckinSite = mapper.MapThis<CheckinSite>(item.CheckinSite).To<TemplateCheckinSite>(),
                            CheckinState = mapper.MapThis<CheckinStateMo>(item.CheckinState).To<TemplateCheckinStateMo>(),
                        });

                        // The local record is updated for every returned item before any list
                        // change, so local state follows the server even if the UI update comes
                        // later.
                        await timeIdentificationDao.UpdateCheckinState(item.CheckinState.CheckinItemId, item.CheckinState.CheckinState);
                        // LastSync is cleared only when this item is the session's last check-in
                        // and its state now differs, e.g. LastCheckinId 7 with cached state "in"
                        // against a server item 7 in state "out".
                        if (session.CurrentCheckinState != null)
                        {
                            if (session.CurrentCheckinState.LastCheckinId != null)
                            {
                                if (session.CurrentCheckinState.LastCheckinId.Equals(item.CheckinState.CheckinItemId))
                                {
                                    if (!session.CurrentCheckinState.LastCheckinState.Equals(item.CheckinState.CheckinState))
                                    {
                                        session.LastSync = null;
                                    }
                                }
                            }
                        }
                    }

                    // Lifted comparison: with no cached state the right side is null and the test
                    // is true, so LastSync is cleared; with 3 items against TotalCheckins 2 it is
                    // cleared too.
                    if (result.json.Count != session.CurrentCheckinState?.TotalCheckins)
                    {
                        session.LastSync = null;
                    }

                    // Items are collected first and swapped in one main-thread block so the bound
                    // collection only changes on the UI thread.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {

                        Checkins.Clear();
                        foreach (var item in tempItems)
                        {
                            Checkins.Add(item);
                        }
                    });
                }
            }
            else
            {
                // The retry callback re-enters LoadCheckins, which sets IsBusy and repeats the
                // whole fetch.
                await DataErrorView.Show(async () => await LoadCheckins());
            }
            IsBusy = false;
        }
    }
}
