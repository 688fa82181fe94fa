/*
 * Backs a popup that takes free remark text and, on confirm, closes the popup and then passes the
 * text to the callback given at construction.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;

namespace Time.ViewModels.Popups
{
    public class SelectRemarkViewModel : PopupBaseViewModel
    {
        private Action<string> onConfirm;
        private string remark;
        public string RemarkText
        {
            get => remark;
            set => SetProperty(ref remark, value);
        }

        public ICommand SelectRemarkCommand => new Command(async () => await OnRemarkSelected());

        public SelectRemarkViewModel(Action<string> onConfirm)
        {
            this.onConfirm = onConfirm;
        }

        /// <summary>
        /// RemarkText is passed as it stands, null if it was never set.
        /// </summary>
        private async Task OnRemarkSelected()
        {
            await PopupNavigation.Instance.PopAsync(true);
            onConfirm(RemarkText);
        }
    }
}
