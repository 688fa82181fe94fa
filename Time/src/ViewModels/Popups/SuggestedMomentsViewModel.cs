/*
 * Loads the suggested moments for the session's selected status into a bound list and lets the
 * user pick one. FromCommand and ToCommand both close the popup first and then call the callback
 * with the moment, passing false for From and true for To. ClosePopupCommand closes the popup
 * without calling back.
 */
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;
using Rg.Plugins.Popup.Services;
using DorvoRix.Interfaces;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using Time.Services.Session;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Collections.Generic;

namespace Time.ViewModels.Popups
{
    public class SuggestedMomentsViewModel : PopupBaseViewModel, IPageAppearing
    {
        private Action<UnitMomentMo, bool> onConfirm;
        private readonly IBralaVoService gateway;
        private readonly ISessionService session;
        public ObservableRangeCollection<UnitMomentMo> Moments { get; set; }

        #region Commands

        public ICommand FromCommand =>
            new Command<UnitMomentMo>(async (item) => await OnFromCommand(item));

        public ICommand ToCommand =>
            new Command<UnitMomentMo>(async (item) => await OnToCommand(item));

        public ICommand ClosePopupCommand =>
            new Command(async () => await OnCloseCommand());

        #endregion

        public SuggestedMomentsViewModel(Action<UnitMomentMo, bool> onConfirm)
        {
            gateway = App.ServiceProvider.GetRequiredService<IBralaVoService>();
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            Moments = new ObservableRangeCollection<UnitMomentMo>();
            this.onConfirm = onConfirm;
        }

        public async void OnAppearing()
        {
            await LoadSuggestedItems();
        }

        public void OnDisappearing()
        {

        }

        private async Task LoadSuggestedItems()
        {
            IsBusy = true;

            // The request is keyed by unit when the selected status has one. PersonId is sent only
            // when UnitId is null, and the status start time sets the moments date.
            var momentsRequest = new UnitMomentsRequest
            {
                UnitId = session.SelectedStatus.UnitId,
                PersonId = session.SelectedStatus.UnitId == null ? session.SelectedStatus.PersonId : null,
                MomentsDate = session.SelectedStatus.StartTime,
            };
            var (serverResponse, data) = await gateway.PostUnitMoments(momentsRequest);

            // Moments are appended only on success with non-null data. The append runs on the main
            // thread so change notifications are raised there.
            if (serverResponse.Success && data != null)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Moments.AddRange(data,
                        System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                });
            }
            IsBusy = false;
        }

        private async Task OnFromCommand(UnitMomentMo obj)
        {
            await PopupNavigation.Instance.PopAsync(true);
            onConfirm(obj, false);
        }

        private async Task OnToCommand(UnitMomentMo obj)
        {
            await PopupNavigation.Instance.PopAsync(true);
            onConfirm(obj, true);
        }

        private async Task OnCloseCommand()
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
