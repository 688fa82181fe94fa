/*
 * Turns the platform card manager's events into a connection state and card data that the app
 * reads. The constructor subscribes to the manager's events. Reader-state changes all go through
 * SetReaderState, which raises ReaderStatusChanged and clears card data on disconnect. Card-status
 * events set cardPresent and power the card. Once the ATR handler has read a UID, CardInField is
 * filled. StartTagSession needs a card present and must succeed before SendData means anything.
 * Battery values and device info are only cached from events and read back through getters and
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DorvoRix.Services.Logging;
using DorvoRix.Utils;

namespace DorvoRix.Services.Scanning.ACR
{
    /// <summary>
    /// The external ACR1255U-J1 NFC reader, driven through the platform's ICardInterfaceManager.
    /// Connecting runs connected → detected → authenticated (reported by the manager); the service
    /// then asks for the reader's model, serial number and firmware, starts polling and reports
    /// ReaderPolling, from which on the reader counts as connected. A card put in the field is
    /// powered on; its ATR and its UID (PC/SC Get Data) make the RalnonoExternalNfcTag that
    /// ReaderDetectedNFC hands on. A tag session (StartTagSession) opens the reader's transparent
    /// session to exchange APDUs with an ISO 14443-4 card; SendData wraps each APDU in a
    /// transparent exchange.
    /// </summary>
    public class ExternalReaderService : MvvmHelpers.ObservableObject, IExternalReaderService
    {
        /// <summary>
        /// These ids are requested on authentication and matched again in OnDeviceInfoAvailable, so
        /// both places must use the same constants.
        /// </summary>
        private const int DeviceInfoModelNumberString = 10788;
        private const int DeviceInfoSerialNumberString = 10789;
        private const int DeviceInfoFirmwareRevisionString = 10790;

        /// <summary>
        /// Sent as hex through TransmitAsync in OnCardAtrResponse; the reply must end with
        /// RalnonoProtocol.status_ok for the UID to be taken.
        /// </summary>
        private const string GetUidCommand = "FFCA000000";

        private readonly ICardInterfaceManager cardInterfaceManager;
        private readonly ILogService logService;

        /// <summary>
        /// Changed only through SetReaderState, so every change also raises ReaderStatusChanged.
        /// </summary>
        private ReaderDriverState readerState = ReaderDriverState.ReaderDisconnected;
        /// <summary>
        /// Set on the first present status and cleared on absence or disconnect; it stops
        /// PowerOnCard being sent again for a card already seen, and StartTagSession requires it.
        /// </summary>
        private bool cardPresent;
        private bool standby;
        /// <summary>
        /// Written by StopScanForReaders while ScanForReaders awaits the manager, and read once
        /// that await finishes.
        /// </summary>
        private bool scanStopped;
        /// <summary>
        /// Null until the manager first reports; the level is only cached, with no event of its
        /// own, while the status is also forwarded.
        /// </summary>
        private int? batteryLevel;
        private int? batteryStatus;

        public ExternalReaderService(ICardInterfaceManager cardInterfaceManager, ILogService logService)
        {
            this.cardInterfaceManager = cardInterfaceManager;
            this.logService = logService;

            if (cardInterfaceManager != null)
            {
                cardInterfaceManager.ReaderStatusChanged += OnReaderStatusChanged;
                cardInterfaceManager.CardStatusChanged += OnCardStatusChanged;
                // Field entry and removal are routed into the same handler as the status codes, so
                // both kinds of report share one set of state updates.
                cardInterfaceManager.CardPutInField += (sender, args) => OnCardStatusChanged(sender, CardStatus.CardStatusPresent);
                cardInterfaceManager.CardRemovedFromField += (sender, args) => OnCardStatusChanged(sender, CardStatus.CardStatusAbsent);
                cardInterfaceManager.CardAtrResponse += OnCardAtrResponse;
                cardInterfaceManager.BatteryLevelChanged += (sender, level) => batteryLevel = level;
                cardInterfaceManager.BatteryStatusChanged += OnBatteryStatusChanged;
                cardInterfaceManager.DeviceInfoAvailable += OnDeviceInfoAvailable;
            }
        }

        public event EventHandler<RalnonoExternalNfcTag> ReaderDetectedNFC;
        public event EventHandler<ReaderDriverState> ReaderStatusChanged;
        public event EventHandler<int> BatteryStatusChanged;

        /// <summary>
        /// Transition counts as connected because the card-removed path passes through it on the
        /// way back to ReaderPolling.
        /// </summary>
        public bool IsConnectedToReader => readerState == ReaderDriverState.ReaderPolling || readerState == ReaderDriverState.Transition;

        public bool IsConnectedToCard { get; private set; }

        public RalnonoExternalNfcTag CardInField { get; set; }

        public string Model { get; set; }

        public string SerialNumber { get; set; }

        public string Firmware { get; set; }

        public async Task<List<string>> ScanForReaders()
        {
            // Reset on each scan, so a stop from an earlier scan does not empty this one.
            scanStopped = false;
            List<string> readers = await cardInterfaceManager.GetCardReaders();

            // A scan stopped meanwhile reports nothing.
            return scanStopped ? new List<string>() : readers ?? new List<string>();
        }

        public void StopScanForReaders()
        {
            scanStopped = true;
        }

        /// <summary>
        /// Only failures change state here, to ReaderDisconnected after logging; a successful
        /// connection is reported later through the manager's status events.
        /// </summary>
        public async Task Connect(string device)
        {
            try
            {
                await cardInterfaceManager.StartCardReaderAsync(device);
            }
            catch (Exception e)
            {
                logService?.LogError(e, logService.DefaultProperties("ACSREADER00001", "failed to connect to reader " + device));
                SetReaderState(ReaderDriverState.ReaderDisconnected);
            }
        }

        public void DisconnectReader()
        {
            cardInterfaceManager.DisconnectReader();

            // The manager reports the disconnect itself; if it did not, it is reported here.
            if (readerState != ReaderDriverState.ReaderDisconnected)
            {
                SetReaderState(ReaderDriverState.ReaderDisconnected);
            }
        }

        public void ReadAntennaFieldStatus()
        {
            cardInterfaceManager.ReadAntennaFieldStatus();
        }

        /// <summary>
        /// Gets a reader that saved power back to polling, and has it report the card in its field
        /// again.
        /// </summary>
        public Task WakeUp()
        {
            // Has no effect on a reader that is not connected; clearing standby early keeps
            // IsReaderStandby false until the reader reports power saving again.
            if (IsConnectedToReader)
            {
                standby = false;
                cardInterfaceManager.StartPolling();
                cardInterfaceManager.ReadAntennaFieldStatus();
            }

            return Task.CompletedTask;
        }

        public async Task<bool> StartTagSession()
        {
            // Without a card in the field no command is sent and IsConnectedToCard keeps its
            // value.
            if (!cardPresent)
            {
                return false;
            }

            byte[][] steps =
            {
                RalnonoProtocol.StartTransparentSession,
                RalnonoProtocol.TurnOnRfField,
                RalnonoProtocol.SwitchProtocolNfc,
                RalnonoProtocol.TransmissionAndReceiveFlags
            };

            // The steps go out in order and the first failed one stops the loop, so the later
            // steps are never sent after a failure.
            foreach (byte[] step in steps)
            {
                byte[] response = await cardInterfaceManager.TransmitAsync(step);
                // A null reply counts as a failure; otherwise the reply is turned to hex and
                // checked with RalnonoProtocol.IsOk.
                if (response == null || !RalnonoProtocol.IsOk(RalnonoProtocol.ToString(response)))
                {
                    logService?.LogEvent(EventName.ExternalScanner, new Dictionary<string, string>
                    {
                        { "Step", RalnonoProtocol.ToString(step) },
                        { "Response", response == null ? "none" : RalnonoProtocol.ToString(response) }
                    });
                    IsConnectedToCard = false;
                    return false;
                }
            }

            IsConnectedToCard = true;
            return true;
        }

        public async Task EndTagSession()
        {
            if (IsConnectedToCard)
            {
                // Cleared before the end command is awaited, so the service no longer counts as in
                // session even if that transmit throws.
                IsConnectedToCard = false;
                await cardInterfaceManager.TransmitAsync(RalnonoProtocol.EndTransparentSession);
            }
        }

        /// <summary>
        /// Sends a reader command as it is, without wrapping.
        /// </summary>
        public Task<byte[]> HardTransmit(string inputData)
        {
            return cardInterfaceManager.TransmitAsync(Formatting.HexStringToByteArray(inputData));
        }

        public Task<byte[]> SendData(byte[] inputData)
        {
            // The bytes are turned into hex and then wrapped by the string overload, so both
            // overloads send the same frame.
            return SendData(Formatting.ByteArrayToHexString(inputData));
        }

        /// <summary>
        /// Sends an APDU to the card through the transparent session.
        /// </summary>
        public Task<byte[]> SendData(string inputData)
        {
            return cardInterfaceManager.TransmitAsync(RalnonoProtocol.WrapUpdu(inputData));
        }

        public Task DisconnectTag()
        {
            return EndTagSession();
        }

        public int? BatteryLevel()
        {
            return batteryLevel;
        }

        public int? BatteryStatus()
        {
            return batteryStatus;
        }

        public bool IsReaderStandby()
        {
            return standby;
        }

        private void OnReaderStatusChanged(object sender, ReaderDriverState state)
        {
            // The reported state is published first. On authentication the service then raises a
            // second change to ReaderPolling, so listeners see Authenticated and then Polling.
            SetReaderState(state);

            if (state == ReaderDriverState.ReaderAuthenticated)
            {
                cardInterfaceManager.GetDeviceInfo(DeviceInfoModelNumberString);
                cardInterfaceManager.GetDeviceInfo(DeviceInfoSerialNumberString);
                cardInterfaceManager.GetDeviceInfo(DeviceInfoFirmwareRevisionString);

                // The three device-info requests are only sent here; their answers arrive later
                // through DeviceInfoAvailable, not in order with polling.
                cardInterfaceManager.StartPolling();
                SetReaderState(ReaderDriverState.ReaderPolling);
            }
        }

        private void SetReaderState(ReaderDriverState state)
        {
            readerState = state;

            // On disconnect the card fields are cleared before the event is raised, so handlers
            // never see a card on a disconnected reader.
            if (state == ReaderDriverState.ReaderDisconnected)
            {
                cardPresent = false;
                IsConnectedToCard = false;
                CardInField = null;
                standby = false;
            }

            ReaderStatusChanged?.Invoke(this, state);
        }

        private void OnCardStatusChanged(object sender, int status)
        {
            switch (status)
            {
                case CardStatus.CardStatusPresent:
                    standby = false;
                    // A repeated present status, from both the status code and CardPutInField,
                    // powers the card only once.
                    if (!cardPresent)
                    {
                        cardPresent = true;
                        cardInterfaceManager.PowerOnCard();
                    }
                    break;
                case CardStatus.CardStatusAbsent:
                    standby = false;
                    cardPresent = false;
                    IsConnectedToCard = false;
                    CardInField = null;
                    // While polling, removal raises Transition then ReaderPolling, so listeners
                    // see a change although the state ends where it began.
                    if (readerState == ReaderDriverState.ReaderPolling)
                    {
                        SetReaderState(ReaderDriverState.Transition);
                        SetReaderState(ReaderDriverState.ReaderPolling);
                    }
                    break;
                case CardStatus.CardStatusPowerSavingMode:
                    standby = true;
                    break;
            }
        }

        /// <summary>
        /// The ATR tells the kind of card; its UID comes from the card with Get Data.
        /// </summary>
        private async void OnCardAtrResponse(object sender, string atr)
        {
            // The handler is async void, so any exception from parsing or the transmit is caught
            // and logged here, since no caller awaits it.
            try
            {
                var parsedAtr = new ParsedAtr(atr);

                byte[] uidResponse = await cardInterfaceManager.TransmitAsync(Formatting.HexStringToByteArray(GetUidCommand));
                string uid = uidResponse == null ? null : Formatting.ByteArrayToHexString(uidResponse);
                // For example, if the reply's hex is 04112233 followed by the text of status_ok,
                // the UID becomes 04112233 at the Substring below. A reply that is missing, too
                // short or does not end with that status is logged with the ATR, and no tag is
                // reported.
                if (uid == null || uid.Length < RalnonoProtocol.status_ok.Length || !uid.EndsWith(RalnonoProtocol.status_ok))
                {
                    logService?.LogEvent(EventName.ExternalScanner, new Dictionary<string, string> { { "UID", uid ?? "none" }, { "ATR", atr } });
                    return;
                }

                parsedAtr.CardId = uid.Substring(0, uid.Length - RalnonoProtocol.status_ok.Length);

                var tag = new RalnonoExternalNfcTag(parsedAtr);
                // CardInField is set before the event is raised, so handlers can read it.
                CardInField = tag;
                ReaderDetectedNFC?.Invoke(this, tag);
            }
            catch (Exception e)
            {
                logService?.LogError(e, logService.DefaultProperties("ACSREADER00002", "failed to read card " + atr));
            }
        }

        private void OnBatteryStatusChanged(object sender, int status)
        {
            // Cached before the event, so BatteryStatus() already returns the new value inside
            // handlers.
            batteryStatus = status;
            BatteryStatusChanged?.Invoke(this, status);
        }

        private void OnDeviceInfoAvailable(object sender, (int deviceInfoId, string deviceInfo) info)
        {
            // Ids other than the three constants are ignored. The properties are auto-properties,
            // so change notification is raised by hand.
            switch (info.deviceInfoId)
            {
                case DeviceInfoModelNumberString:
                    Model = info.deviceInfo;
                    OnPropertyChanged(nameof(Model));
                    break;
                case DeviceInfoSerialNumberString:
                    SerialNumber = info.deviceInfo;
                    OnPropertyChanged(nameof(SerialNumber));
                    break;
                case DeviceInfoFirmwareRevisionString:
                    Firmware = info.deviceInfo;
                    OnPropertyChanged(nameof(Firmware));
                    break;
            }
        }
    }
}
