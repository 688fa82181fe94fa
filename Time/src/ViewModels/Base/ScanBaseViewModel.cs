using Microsoft.Extensions.DependencyInjection;
using Time.Services.Scanning;
using Xamarin.Forms;

namespace Time.ViewModels.Base
{
    /// <summary>
    /// Shared base for pages that listen for NFC badges; the listener lives only while the page is
    /// shown.
    /// </summary>
    public class ScanBaseViewModel : MvvmHelpers.BaseViewModel, DorvoRix.Interfaces.IPageAppearing
    {
        private readonly INfcService nfcService;

        public ScanBaseViewModel()
        {
            nfcService = App.ServiceProvider.GetRequiredService<INfcService>();
        }

        /// <summary>
        /// On iOS a read session can't start here, so only other platforms begin listening when the
        /// page appears.
        /// </summary>
        public virtual void OnAppearing()
        {
            if (Device.RuntimePlatform != Device.iOS)
            {
                nfcService.InitNFCListener();
            }
        }
        /// <summary>
        /// iOS needs an explicit call to start a read session; on other platforms this does nothing
        /// because OnAppearing already started listening.
        /// </summary>
        public void StartiOSNfc()
        {
            if(Device.RuntimePlatform == Device.iOS)
            {
                nfcService.InitNFCListener();
            }
        }

        /// <summary>
        /// Stops the listener on every platform, including iOS sessions started through
        /// StartiOSNfc.
        /// </summary>
        public virtual void OnDisappearing()
        {
            nfcService.StopNFCListener();
        }

        /// <summary>
        /// The page's step control, handed over by the page when its binding context is set.
        /// </summary>
        public View StepControl { get; set; }

        /// <summary>
        /// Called by the page right after it handed over its controls; a view model that needs
        /// them overrides this.
        /// </summary>
        public virtual void OnBindingContextChanged()
        {
        }

        /// <summary>
        /// Replaces any earlier handler, so only the last page to call this receives scans.
        /// </summary>
        public void SetNfcEventHander(System.Action<string> nfcAction)
        {
            nfcService.NFCScanAction = nfcAction;
        }
    }
}
