/*
 * Backs a popup with a single filter option, whether to filter on the name only.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using DorvoRix.Services.Navigation;
using Xamarin.Forms;

namespace Enrollment.ViewModels.Popups
{
    public class FilterOptionsViewModel : BaseViewModel
    {
        private INavigationService navigation;

        bool filterNameOnlyActive;
       
        public bool FilterNameOnlyActive 
        {
            get { return filterNameOnlyActive; }
            set
            {
                SetProperty(ref filterNameOnlyActive, value);
            }
        }


        public ICommand ConfirmCommand => new Command(async () => await OnConfirm());
        public ICommand CancelCommand => new Command(async () => await OnCancel());

        public FilterOptionsViewModel(INavigationService navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// Confirming publishes the flag to MessagingCenter subscribers of "activeFilters", with
        /// this view model as the sender, and then closes the popups. Cancelling closes them
        /// without sending, so subscribers receive no new filter state.
        /// </summary>
        private async Task OnConfirm()
        {
            MessagingCenter.Send(this, "activeFilters", FilterNameOnlyActive);

            await navigation.ClosePopupsAsync();
        }

        private async Task OnCancel()
        {
            await this.navigation.ClosePopupsAsync();
        }
    }
}
