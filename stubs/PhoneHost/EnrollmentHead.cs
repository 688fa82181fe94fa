// Stands in for Enrollment's platform head: the DependencyService services an Android head would register
// (files, the NFC tag service used to write tag configurations, the ACR card reader manager).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using DorvoRix.Interfaces;
using DorvoRix.Services.Scanning;
using DorvoRix.Services.Scanning.ACR;
using Enrollment.Models.NFC;
using Enrollment.Services.NFC;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PhoneHost
{
    public static class EnrollmentHead
    {
        /// <summary>
        /// Registers what Enrollment's Android head would before the app starts.
        /// </summary>
        public static void Register()
        {
            DependencyService.Register<IFileHelper, FileHelper>();
            DependencyService.Register<INfcService, NfcTagService>();
            DependencyService.Register<ICardInterfaceManager, PairedCardReader>();
        }

        /// <summary>
        /// A card held to the paired external reader (host command `acr UID`).
        /// </summary>
        public static void HoldToReader(string uid) => ((PairedCardReader)DependencyService.Get<ICardInterfaceManager>()).Hold(uid);
    }

    /// <summary>
    /// Files live in the app's data folder; the app ships no asset folder.
    /// </summary>
    internal sealed class FileHelper : DorvoRix.Utils.Helpers.XamarinFileHelper
    {
        public override string GetLocalFilePath(string filename) => Path.Combine(FileSystem.AppDataDirectory, filename);

        public override string[] GetFilesNamesFromAssetFolder(string folderName) => Array.Empty<string>();

        public override Stream GetFileStream(string filename) => File.OpenRead(filename);

        public override void CopyAssetFile(string filename, string destinationPath)
        {
        }

        public override void CopyAssetFolder(string sourceFolder, string destinationPath)
        {
        }

        public override DateTime GetCreationTime(string filepath) => File.GetCreationTime(filepath);
    }

    /// <summary>
    /// The phone's NFC reader as the Android head hands tags on: a tag held to the phone (`nfc UID` at the
    /// host) is detected while the service listens.
    /// </summary>
    internal sealed class NfcTagService : INfcService
    {
        private bool _stopAfterDetection;

        public event EventHandler<NfcScanResult> OnDeviceDetected;

        public bool IsAvailable() => true;

        public void StartListening(bool stopAfterDetection = true)
        {
            _stopAfterDetection = stopAfterDetection;
            Plugin.NFC.CrossNFC.Current.OnMessageReceived -= Detected;
            Plugin.NFC.CrossNFC.Current.OnMessageReceived += Detected;
            Plugin.NFC.CrossNFC.Current.StartListening();
        }

        public void StopListening()
        {
            Plugin.NFC.CrossNFC.Current.OnMessageReceived -= Detected;
        }

        private void Detected(Plugin.NFC.ITagInfo tagInfo)
        {
            if (_stopAfterDetection)
            {
                StopListening();
            }
            OnDeviceDetected?.Invoke(this, new NfcScanResult { Tag = new HeldTag(tagInfo.SerialNumber) });
        }
    }

    /// <summary>
    /// A tag held to the phone (ISO-DEP); a transceive talks to its memory (ConfigTag).
    /// </summary>
    internal sealed class HeldTag : INfcTag
    {
        private bool _connected;

        public HeldTag(string uuid)
        {
            Uuid = uuid;
        }

        public object NativeTag { get; set; }

        public string Uuid { get; set; }

        public bool CanWriteConfig() => true;

        public bool IsIsoDep() => true;

        public bool IsConnected() => _connected;

        public Task<bool> ConnectAsync()
        {
            _connected = true;
            return Task.FromResult(true);
        }

        public bool Disconnect()
        {
            _connected = false;
            return true;
        }

        public Task<byte[]> TransceiveAsync(byte[] payload) => Task.FromResult(ConfigTag.Of(Uuid).Transceive(payload));
    }

    /// <summary>
    /// The external ACR1255U-J1 reader paired with the phone, as the Android head's card manager hands it
    /// on: one reader is found; connecting reports connected, detected and authenticated; a card held to it
    /// (`acr UID` at the host) is reported in the field, powered on gives its ATR (an ISO 14443-4 card),
    /// and Get Data gives its UID. The reader's transparent session opens, and an exchanged APDU goes to
    /// the card's memory (ConfigTag).
    /// </summary>
    internal sealed class PairedCardReader : ICardInterfaceManager
    {
        public const string ReaderName = "ACR1255U-J1-015243";
        private const string CardAtr = "3B8180018080";
        private const string Ok = "9000";
        private const string SessionOk = "C0030090009000";

        private bool _connected;
        private string _card;

        public event EventHandler CardPutInField;
        public event EventHandler CardRemovedFromField;
        public event EventHandler<byte[]> CardApduResponse;
        public event EventHandler<string> CardAtrResponse;
        public event EventHandler<int> BatteryLevelChanged;
        public event EventHandler<int> BatteryStatusChanged;
        public event EventHandler<int> CardStatusChanged;
        public event EventHandler<ReaderDriverState> ReaderStatusChanged;
        public event EventHandler<(int deviceInfoId, string deviceInfo)> DeviceInfoAvailable;

        /// <summary>
        /// Host hook: a card with this UID is held to the reader (the card held before is taken away).
        /// </summary>
        public void Hold(string uid)
        {
            if (!_connected)
            {
                throw new InvalidOperationException("the external reader is not connected");
            }
            if (_card != null)
            {
                _card = null;
                CardRemovedFromField?.Invoke(this, EventArgs.Empty);
            }
            _card = uid.Replace(":", "").ToUpperInvariant();
            CardPutInField?.Invoke(this, EventArgs.Empty);
        }

        public Task<List<string>> GetCardReaders() => Task.FromResult(new List<string> { ReaderName });

        public Task StartCardReaderAsync(string deviceId)
        {
            if (deviceId != ReaderName)
            {
                throw new InvalidOperationException($"no reader {deviceId}");
            }
            _connected = true;
            ReaderStatusChanged?.Invoke(this, ReaderDriverState.ReaderConnected);
            ReaderStatusChanged?.Invoke(this, ReaderDriverState.ReaderDetected);
            BatteryLevelChanged?.Invoke(this, 80);
            ReaderStatusChanged?.Invoke(this, ReaderDriverState.ReaderAuthenticated);
            return Task.CompletedTask;
        }

        public void StopCardReaderAsync()
        {
        }

        public Task<byte[]> TransmitAsync(byte[] inputData)
        {
            if (!_connected)
            {
                throw new InvalidOperationException("no reader connected");
            }
            var command = DorvoRix.Utils.Formatting.ByteArrayToHexString(inputData);
            string response;
            if (_card == null)
            {
                response = "6A81";
            }
            else if (command == "FFCA000000")
            {
                response = _card + Ok;
            }
            else if (command.StartsWith("FFC20001") && command.Substring(10).StartsWith("5F460440420F0095"))
            {
                // A transparent exchange: the APDU goes to the card's memory, its answer comes back
                // in a 97 data object.
                var answer = ConfigTag.Of(_card).Transceive(DorvoRix.Utils.Formatting.HexStringToByteArray(command.Substring(28)));
                response = "C00300" + Ok + "97" + (answer.Length + 3).ToString("X2") + "00" + DorvoRix.Utils.Formatting.ByteArrayToHexString(answer) + Ok + Ok;
            }
            else if (command.StartsWith("FFC200"))
            {
                response = SessionOk;
            }
            else
            {
                response = "6A81";
            }
            return Task.FromResult(DorvoRix.Utils.Formatting.HexStringToByteArray(response));
        }

        public void PowerOnCard()
        {
            if (_card != null)
            {
                CardAtrResponse?.Invoke(this, CardAtr);
            }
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
            CardStatusChanged?.Invoke(this, _card != null ? CardStatus.CardStatusPresent : CardStatus.CardStatusAbsent);
        }

        public bool GetDeviceInfo(int infoId)
        {
            var info = infoId switch
            {
                10788 => "ACR1255U-J1",
                10789 => "015243",
                10790 => "1.03",
                _ => null
            };
            if (info != null)
            {
                DeviceInfoAvailable?.Invoke(this, (infoId, info));
            }
            return info != null;
        }

        public void DisconnectReader()
        {
            _connected = false;
            _card = null;
            ReaderStatusChanged?.Invoke(this, ReaderDriverState.ReaderDisconnected);
        }
    }
}
