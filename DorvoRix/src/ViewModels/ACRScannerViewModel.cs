/*
 * Drives a screen that searches for external NFC readers, lists the names found, connects to the
 * one the user picks and shows progress text while the reader service works. ScanCommand fills
 * ScanItems from the service. ItemSelectedCommand starts a connection. After that, the service's
 * ReaderStatusChanged events are the only thing that moves BusyText, IsConnected and IsBusy
 * forward. The handler is attached in OnAppearing and detached in OnDisappearing or OnPopped, so
 * status changes are seen only while the page is showing. The isConnecting flag is shared between
 * the commands and the handler, and it separates a failed connection attempt from an ordinary
 * disconnect.
 */
using Microsoft.AppCenter.Analytics;
using MvvmHelpers;
using Plugin.SimpleAudioPlayer;
using DorvoRix.Enums;
using DorvoRix.Interfaces;
using DorvoRix.IoCContainer;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Resource;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorvoRix.ViewModels
{
    public class ACRScannerViewModel : BaseViewModel, IPagePopped, IPageAppearing
    {
        /// <summary>
        /// Gives the concrete service cast in the constructor, not the interface that was injected.
        /// </summary>
        public ExternalReaderService ExternalReader => externalReaderService;

        ObservableCollection<string> scanItems;
        public ObservableCollection<string> ScanItems
        {
            get => scanItems;
            set => SetProperty(ref scanItems, value);
        }


        bool isConnected;
        public bool IsConnected
        {
            get => isConnected;
            set => SetProperty(ref isConnected, value);
        }

        string busyText;
        public string BusyText
        {
            get => busyText;
            set => SetProperty(ref busyText, value);
        }

        /// <summary>
        /// Static initializers run once for the class, so these texts keep the translation that was
        /// active when the class was first used.
        /// </summary>
        static string TXT_SCANNING = Container.GetRequiredService<IResourceService>().GetTranslation("SC_Scanning");
        static string TXT_CONNECTING = Container.GetRequiredService<IResourceService>().GetTranslation("SC_Connecting");
        static string TXT_DETECTING = Container.GetRequiredService<IResourceService>().GetTranslation("SC_Detecting");
        static string TXT_DISCONNECTING = Container.GetRequiredService<IResourceService>().GetTranslation("SC_Disconnecting");
        static string TXT_AUTHENTICATING = Container.GetRequiredService<IResourceService>().GetTranslation("SC_Authenticating");
        static string TXT_STARTING_POLLING = Container.GetRequiredService<IResourceService>().GetTranslation("SC_StartingPolling");
        static string TXT_CONNECTION_FAILED = Container.GetRequiredService<IResourceService>().GetTranslation("SC_ConnectionFailed");

        string scannerIcon;
        public string ScannerIcon
        {
            get => scannerIcon;
            set => SetProperty(ref scannerIcon, value);
        }


        readonly ExternalReaderService externalReaderService;
        readonly ILogService logService;
        readonly ISimpleAudioPlayer goodAudioPlayer;
        readonly ISimpleAudioPlayer badAudioPlayer;
        /// <summary>
        /// Set just before Connect is called. It is cleared by DisconnectAsync, or after the
        /// failure message has been shown.
        /// </summary>
        bool isConnecting;

        /// <summary>
        /// Each read of these properties builds a new Command instance.
        /// </summary>
        public ICommand ScanCommand => new Command(async () => await ScanBleAsync());
        public ICommand DisconnectCommand => new Command(async () => await DisconnectAsync());
        public ICommand ItemSelectedCommand => new Command<string>(async (string item) => await ItemSelected(item));



        public ACRScannerViewModel(IExternalReaderService externalReaderService, ILogService logService)
        {
            // The cast throws InvalidCastException if the injected instance is not an
            // ExternalReaderService.
            this.externalReaderService = (ExternalReaderService)externalReaderService;
            this.logService = logService;
            ScanItems = new ObservableCollection<string>();
            // Starts from the service's current state, so a reader that is already connected shows
            // as connected.
            IsConnected = externalReaderService.IsConnectedToReader;
            ScannerIcon = "external-nfc.svg";

            goodAudioPlayer = SoundHelper.GetAudioPlayer(SoundType.GoodScan);
            badAudioPlayer = SoundHelper.GetAudioPlayer(SoundType.BadScan);
        }

        /// <summary>
        /// Each status sets the text for the step that comes next: Connected shows "detecting",
        /// Detected shows "authenticating" and Authenticated shows "starting polling". Polling
        /// means the reader is ready, so the busy state ends there.
        /// </summary>
        private async void HandleReaderStatusChange(object sender, ReaderDriverState status)
        {
            switch (status)
            {
                case ReaderDriverState.ReaderConnected:
                    BusyText = TXT_DETECTING;
                    break;
                case ReaderDriverState.ReaderDetected:
                    BusyText = TXT_AUTHENTICATING;
                    break;
                case ReaderDriverState.ReaderAuthenticated:
                    BusyText = TXT_STARTING_POLLING;
                    break;
                case ReaderDriverState.ReaderPolling:
                    IsConnected = true;
                    IsBusy = false;
                    break;
                case ReaderDriverState.ReaderDisconnected:
                    IsConnected = false;
                    // A disconnect while a connection is still being made counts as a failed
                    // attempt. The failure text stays on screen for 3 seconds before the busy
                    // state clears.
                    if (isConnecting)
                    {
                        BusyText = TXT_CONNECTION_FAILED;
                        await Task.Delay(3000);
                        isConnecting = false;
                    }
                    IsBusy = false;
                    break;
                default:
                    break;
            }

        }

        private async Task ScanBleAsync()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                BusyText = TXT_SCANNING;
                IsBusy = true;
                ScanItems.Clear();

                List<string> devices = await externalReaderService.ScanForReaders();
                // A null or empty result plays the bad-scan sound and leaves the list empty.
                if (devices != null && devices.Count > 0)
                {
                    if (goodAudioPlayer != null)
                    {
                        goodAudioPlayer.Play();
                    }

                    foreach (var newItem in devices)
                    {
                        ScanItems.Add(newItem);
                    }

                }
                else
                {
                    if (badAudioPlayer != null)
                    {
                        badAudioPlayer.Play();
                    }
                }

                IsBusy = false;
            });
        }

        private async Task DisconnectAsync()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                // Cleared first so that the disconnect event that follows is not reported as a
                // failed connection.
                isConnecting = false;
                BusyText = TXT_DISCONNECTING;
                IsBusy = true;
                //Disconnect after 1 second so UI will not be blocked
                await Task.Delay(1000);
                // IsBusy is not reset here. It stays true until the ReaderDisconnected event
                // arrives.
                externalReaderService.DisconnectReader();

            });
        }

        private async Task ItemSelected(string item)
        {
            // Taps are ignored while any operation is running, which blocks a second connect
            // during the first.
            if (!IsBusy)
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    logService.LogEvent("External NFC scanner", new Dictionary<string, string> { { "Scanner", item } });

                    ScanItems.Clear();
                    BusyText = TXT_CONNECTING;
                    IsBusy = true;
                    // Set before Connect, so a disconnect raised during the attempt shows the
                    // failure text. IsBusy stays true until the polling or disconnected event
                    // arrives.
                    isConnecting = true;
                    await externalReaderService.Connect(item);

                });
            }
        }

        public void OnPopped()
        {
            // Detaching again is harmless when OnDisappearing has already removed the handler.
            externalReaderService.ReaderStatusChanged -= HandleReaderStatusChange;
        }

        public void OnAppearing()
        {
            // Matched by the removal in OnDisappearing, so repeated appear and disappear cycles
            // attach only one handler.
            externalReaderService.ReaderStatusChanged += HandleReaderStatusChange;
        }

        public void OnDisappearing()
        {
            externalReaderService.ReaderStatusChanged -= HandleReaderStatusChange;
        }
    }
}
