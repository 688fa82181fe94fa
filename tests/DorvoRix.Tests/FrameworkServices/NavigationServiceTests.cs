using System;
using System.Linq;
using System.Threading.Tasks;
using DorvoRix.Converters;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Resource;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.ViewModels;
using DorvoRix.ViewModels.PopUps;
using DorvoRix.Views;
using DorvoRix.Views.PopUps;
using Microsoft.Extensions.DependencyInjection;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace DorvoRix.Tests.FrameworkServices
{
    [Collection("FrameworkServices")]
    public class NavigationServiceTests
    {
        /// <summary>
        /// What an app's ViewModelLocator gives the framework's pages (their XAML binds to it).
        /// </summary>
        public class Locator
        {
            private readonly IServiceProvider provider;

            public Locator(IServiceProvider provider)
            {
                this.provider = provider;
            }

            public DialogViewModel Dialog => provider.GetService<DialogViewModel>();

            public ACRScannerViewModel ACRScanner => provider.GetService<ACRScannerViewModel>();
        }

        private class NoReader : ICardInterfaceManager
        {
            public event EventHandler CardPutInField;
            public event EventHandler CardRemovedFromField;
            public event EventHandler<byte[]> CardApduResponse;
            public event EventHandler<string> CardAtrResponse;
            public event EventHandler<int> BatteryLevelChanged;
            public event EventHandler<int> BatteryStatusChanged;
            public event EventHandler<int> CardStatusChanged;
            public event EventHandler<ReaderDriverState> ReaderStatusChanged;
            public event EventHandler<(int deviceInfoId, string deviceInfo)> DeviceInfoAvailable;

            public Task<System.Collections.Generic.List<string>> GetCardReaders() => Task.FromResult(new System.Collections.Generic.List<string>());

            public Task StartCardReaderAsync(string deviceId) => Task.CompletedTask;

            public void StopCardReaderAsync()
            {
            }

            public Task<byte[]> TransmitAsync(byte[] inputData) => Task.FromResult(new byte[0]);

            public void PowerOnCard()
            {
            }

            public void PowerOffCard()
            {
            }

            public void StopPolling()
            {
            }

            public void StartPolling()
            {
            }

            public void ReadAntennaFieldStatus()
            {
            }

            public bool GetDeviceInfo(int infoId) => false;

            public void DisconnectReader()
            {
            }
        }

        private static INavigationService StartApp()
        {
            TestPlatform.Init();

            var services = new ServiceCollection();
            services.AddSingleton<INavigationService, NavigationService>();
            services.AddSingleton<IResourceService, ResourceService>();
            services.AddSingleton<ILogService, LogService>();
            services.AddSingleton<ICardInterfaceManager, NoReader>();
            services.AddSingleton<IExternalReaderService, ExternalReaderService>();
            services.AddTransient<DialogViewModel>();
            services.AddTransient<ACRScannerViewModel>();
            IServiceProvider provider = services.BuildServiceProvider();
            IoCContainer.Container.InitializeWith(provider);

            var app = new Application();
            Application.Current = app;
            app.Resources.Add("Locator", new Locator(provider));
            app.Resources.Add("StringNotNullOrEmptyBoolConverter", new StringNotNullOrEmptyBoolConverter());
            app.Resources.Add("SvgImageConverter", new SvgImageConverter());
            app.Resources.Add("InverseBoolConverter", new InverseBoolConverter());
            app.Resources.Add("IntIsNotZeroConverter", new IntIsNotZeroConverter());
            app.Resources.Add("SelectedItemConverter", new SelectedItemEventArgsToSelectedItemConverter());

            var navigation = provider.GetRequiredService<INavigationService>();
            navigation.Initialize();
            return navigation;
        }

        [Fact]
        public async Task ShowsTheViewOfAViewModelAndHandsItTheData()
        {
            INavigationService navigation = StartApp();
            var config = new WarningDialogConfigModel("The tag is not linked.", null, "Warning");

            await navigation.ShowPopupAsync<DialogViewModel>(config);

            var dialog = Assert.IsType<DialogView>(PopupNavigation.Instance.PopupStack.Last());
            var viewModel = Assert.IsType<DialogViewModel>(dialog.BindingContext);
            Assert.Same(config, viewModel.Config);
            Assert.True(navigation.DoesPopUpNavStackContainViewModel(typeof(DialogViewModel)));

            await navigation.ClosePopupsAsync();

            Assert.DoesNotContain(dialog, PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public async Task KeepsOrDropsThePreviousPageAndGoesBack()
        {
            INavigationService navigation = StartApp();
            var root = (NavigationPage)Application.Current.MainPage;

            await navigation.NavigateToAsync<ACRScannerViewModel>(false);
            Page first = root.CurrentPage;
            Assert.IsType<ACRScannerView>(first);
            Assert.IsType<ACRScannerViewModel>(first.BindingContext);
            Assert.Single(root.Navigation.NavigationStack);

            await navigation.NavigateToAsync<ACRScannerViewModel>(true);
            Assert.Equal(2, root.Navigation.NavigationStack.Count);
            Assert.Same(first.BindingContext, navigation.PreviousPageViewModel);
            Assert.True(navigation.DoesNavStackContainViewModel(typeof(ACRScannerViewModel)));

            await navigation.NavigateToAsync<ACRScannerViewModel>(false);
            Assert.Equal(2, root.Navigation.NavigationStack.Count);
            Assert.Same(first, root.Navigation.NavigationStack[0]);

            await navigation.GoBack();
            Assert.Same(first, root.CurrentPage);

            // Leaving the root page for good makes the new page the root.
            await navigation.NavigateToAsync<ACRScannerViewModel>(false);
            Assert.NotSame(first, root.CurrentPage);
            Assert.Single(root.Navigation.NavigationStack);

            Assert.Throws<InvalidOperationException>(() => navigation.CreatePage(typeof(Locator), null));
        }
    }
}
