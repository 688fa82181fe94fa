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
            DependencyService.Register<ICardInterfaceManager, NoCardReader>();
        }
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
    /// A tag held to the phone. It has no memory the app can talk to: a transceive fails as with a tag
    /// taken away.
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

        public bool CanWriteConfig() => false;

        public bool IsIsoDep() => false;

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

        public Task<byte[]> TransceiveAsync(byte[] payload) => throw new IOException("Tag was lost.");
    }

    /// <summary>
    /// No external ACR reader is paired with the phone.
    /// </summary>
    internal sealed class NoCardReader : ICardInterfaceManager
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

        public Task<List<string>> GetCardReaders() => Task.FromResult(new List<string>());

        public Task StartCardReaderAsync(string deviceId) => throw new InvalidOperationException($"no reader {deviceId}");

        public void StopCardReaderAsync()
        {
        }

        public Task<byte[]> TransmitAsync(byte[] inputData) => throw new InvalidOperationException("no reader connected");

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
}
