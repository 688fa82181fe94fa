/*
 * Drives the Enrollment app through NFC and BLE configuration and firmware writes, and tests the
 * writers and the Intel HEX reader directly. The page tests open a scanned tag's view model
 * through Steps and choose a configuration. For NFC, Write then holds the tag to the fake NFC
 * reader until the gateway reports the new CRC, firmware or active state. The protocol tests put
 * OwnTag or OwnTracker in place of the radio; these answer each command byte and record what was
 * written. The record is compared with the expected image: an embedded header resource, then the
 * settings, then a filler resource, less its first four bytes. Every test starts signed in at
 * Depot Boom and closes popups when disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Enums;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Scanning;
using DorvoRix.ViewModels.PopUps;
using Enrollment.Models;
using Enrollment.Models.BLE;
using Enrollment.Models.NFC;
using Enrollment.Services.NFC;
using Enrollment.ViewModels.DetailsAsset;
using Enrollment.ViewModels.DetailsTag;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Xunit;

namespace DorvoRix.Tests.Enrollment
{
    /// <summary>
    /// Writing configurations to NFC tags and BLE trackers, the protocols against the test's own
    /// device, and reading firmware in Intel HEX.
    /// </summary>
    [Collection("Enrollment")]
    public class ConfigWriteTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts from a fresh sign-in,
        /// navigation and location.
        /// </summary>
        public ConfigWriteTests(EnrollmentAppFixture enrollment)
        {
            Steps.SignedInAtDepotBoom(enrollment);
        }

        /// <summary>
        /// Runs after each test so that a dialog left open does not show up in the next test's
        /// Popup checks.
        /// </summary>
        public void Dispose() => Steps.ClosePopups();

        /// <summary>
        /// Builds the model the update pages take: a QR scan of the code carrying the server's tag
        /// info, fetched by blocking on .Result, so each call asks the gateway again.
        /// </summary>
        private static ConfigUpdateModel UpdateOf(string code) => new ConfigUpdateModel
        {
            ScanResult = new TagScanResult { Value = code, Source = ScanSource.QR, TagInfoResponse = Steps.Gateway.PostTagInfo(new TagInfoRequest { Code = code, ScanType = AssetInfoScanType.QR }).Result.Item2 }
        };

        /// <summary>
        /// Asks the gateway for the tag's current state; the tests poll this to see what a write
        /// has reported to the server.
        /// </summary>
        private static TagInfoResponse Served(string code) => Steps.Gateway.PostTagInfo(new TagInfoRequest { Code = code, ScanType = AssetInfoScanType.QR }).Result.Item2;

        private static int? ServedCrc(string code) => Served(code).CurrentConfigurationCrc;

        /// <summary>
        /// A settings file of FILE_BYTE_SIZE bytes whose first byte is the one given and whose
        /// other bytes repeat 0 to 6 by index, e.g. index 8 holds 1, so files with different first
        /// bytes differ.
        /// </summary>
        private static byte[] Settings(byte first) => Enumerable.Range(0, TagConfigCreator.FILE_BYTE_SIZE).Select(i => i == 0 ? first : (byte)(i % 7)).ToArray();

        [Fact]
        public void DeactivatedTagIsActivatedWithTheChosenConfigVerifiedAndConfirmed()
        {
            // The tag's info comes from the server, so the tag with this code must be deactivated
            // there for Activate to show.
            var tag = Steps.Open<DetailsTagInfoViewModel>(UpdateOf("04AA11BB22CC08").ScanResult);
            Waits.Eventually(() => tag.Tag.ActivateButtonVisible, "the deactivated tag offers Activate");
            tag.ActivateCommand.Execute(null);
            Waits.Eventually(() => Steps.Shown is UpdateNfcConfigViewModel, "Activate opens the NFC writer");
            var update = (UpdateNfcConfigViewModel)Steps.Shown;
            Waits.Eventually(() => update.Configs.Count == 2, "the tag's configurations are listed to choose from");
            // Single throws unless exactly one listed configuration has CRC 4661, which is also
            // the CRC the server must report after the write.
            update.SelectedConfig = update.Configs.Single(c => c.Crc == 4661);

            // Passes once the server holds CRC 4661 for the tag; Active is checked only after
            // that.
            Write(update, "04AA11BB22CC08", () => ServedCrc("04AA11BB22CC08") == 4661);
            Assert.True(Served("04AA11BB22CC08").Active);
        }

        /// <summary>
        /// Start writing, the tag held to the phone, then the restarted tag held again until the
        /// server is told.
        /// </summary>
        private static void Write(UpdateNfcConfigViewModel update, string code, Func<bool> told)
        {
            // Made by hand in place of the page's own appearing call, before the start command.
            update.OnAppearing();
            update.StartCommand.Execute(null);
            // The fake NFC reader presents a tag with this code; Progress reaching 1 means the
            // writer has sent the whole image.
            Plugin.NFC.CrossNFC.HoldTag(code);
            Waits.Eventually(() => update.Progress == 1, "the tag takes the write");

            // The user holds the restarted tag to the phone until the app, listening again, reads it.
            Waits.Eventually(() =>
            {
                // The tag is held again on each try, every half second, because it is read only
                // once the app listens again, and the server is told only after that read.
                Plugin.NFC.CrossNFC.HoldTag(code);
                Thread.Sleep(500);
                return told();
            }, "the restarted tag runs it and the server is told");
            // Closes the writer as leaving the page would.
            update.OnDisappearing();
        }

        [Fact]
        public void ConfigWrittenAfterThePendingFirmwareLeavesNoUpdateWaiting()
        {
            var details = Steps.Open<DetailsAssetInfoViewModel>(UpdateOf("04CC00000201").ScanResult);
            // Opening the details of a tag with pending firmware brings up a dialog offering it;
            // confirming opens the NFC writer with the firmware already chosen.
            Waits.Eventually(() => Steps.Popup<DialogViewModel>() != null, "the tag's pending firmware is offered");
            Steps.Popup<DialogViewModel>().ConfirmCommand.Execute(null);
            Waits.Eventually(() => Steps.Shown is UpdateNfcConfigViewModel writer && writer.SelectedConfig != null, "the firmware is chosen in the NFC writer");
            // Done once the server reports firmware version 3 for the tag.
            Write((UpdateNfcConfigViewModel)Steps.Shown, "04CC00000201", () => Served("04CC00000201").CurrentFirmwareVersion == 3);
            Waits.Eventually(() => Steps.Shown == details, "the details are back");

            // The configuration write runs after the firmware write, on the same details view
            // model.
            details.UpdateConfigCommand.Execute(null);
            Waits.Eventually(() => Steps.Shown is UpdateNfcConfigViewModel writer && writer.Configs.Count == 2, "the tag's configurations are listed");
            var update = (UpdateNfcConfigViewModel)Steps.Shown;
            update.SelectedConfig = update.Configs.Single(c => c.Crc == 4661);
            Write(update, "04CC00000201", () => ServedCrc("04CC00000201") == 4661);

            Waits.Eventually(() => Steps.Shown == details, "the details are back");
            // No dialog remains, since with the firmware installed nothing offers another update.
            Assert.Null(Steps.Popup<DialogViewModel>());
            Assert.True(details.Tag.CanUpdateConfig);
        }

        [Fact]
        public void ChosenConfigIsWrittenToTheTrackerFoundByBleAfterItsProgrammingSettings()
        {
            var manufacturerData = Convert.FromHexString("0000000078567CC6F0123456780500000000");
            // The fake Bluetooth adapter gets a tracker advertising as TRACK-705 whose device id
            // ends in the scanned code, so that the BLE writer can find it.
            CrossBluetoothLE.AddDevice(Guid.Parse("00000000-0000-0000-0000-f01234567805"), "TRACK-705", -60, new AdvertisementRecord(AdvertisementRecordType.ManufacturerSpecificData, manufacturerData));
            var found = UpdateOf("F01234567805").ScanResult;
            // Marked as found by BLE so that the details open the BLE writer rather than the NFC
            // one.
            found.Source = ScanSource.BLE;
            var details = Steps.Open<DetailsAssetInfoViewModel>(found);
            Waits.Eventually(() => Steps.Popup<DialogViewModel>() != null, "the tracker's pending firmware is offered");
            // The firmware offer is declined by closing it, so only the configuration is written.
            Steps.ClosePopups();
            details.UpdateConfigCommand.Execute(null);
            Waits.Eventually(() => Steps.Shown is BleUpdateConfigViewModel, "a tracker found by BLE opens the BLE writer");
            var update = (BleUpdateConfigViewModel)Steps.Shown;
            Waits.Eventually(() => update.Configs.Count == 2, "the tracker's configurations are listed");
            update.SelectedConfig = update.Configs.Single(c => c.Crc == 22137);

            update.StartCommand.Execute(null);

            // The wait is passed 40 as its third argument because writing, restarting and
            // confirming all happen before this dialog appears.
            Waits.Eventually(() => Steps.Popup<DialogViewModel>() != null, "the tracker is written, restarted and confirmed", 40);
            // The tracker's CRC reaches the server only through that confirmation.
            Assert.Equal(22137, ServedCrc("F01234567805"));
        }

        /// <summary>
        /// The test's own NFC tag: it reports the given settings and firmware, takes a write and keeps
        /// the bytes written after the begin.
        /// </summary>
        private sealed class OwnTag : INfcTag
        {
            /// <summary>
            /// Parts of a message sent in pieces, collected until the closing piece arrives.
            /// </summary>
            private readonly List<byte> bigData = new List<byte>();
            /// <summary>
            /// Reported in the 0x31 answer, low byte first; when it equals the config's Crc the
            /// writer answers AlreadyInstalled and sends no begin.
            /// </summary>
            private readonly int settings;
            /// <summary>
            /// Data of each accepted packet without its first payload byte, in arrival order.
            /// </summary>
            public readonly List<byte> Written = new List<byte>();
            /// <summary>
            /// The three values of the last accepted begin: the ints at payload offsets 0 and 4 and
            /// the byte at 8; null until a begin is accepted.
            /// </summary>
            public int[] Begin;
            /// <summary>
            /// Set by the last message that is not a begin, packet or 0x31/0x30; true only when
            /// that message was 0x08.
            /// </summary>
            public bool Ended;
            // A write begun earlier and not ended: a begin is answered "already in progress" until
            // an end, and packets are refused while no write is open.
            public bool InProgress;
            /// <summary>
            /// True from an accepted begin until the next ending message; packets are refused while
            /// it is false.
            /// </summary>
            private bool open;

            public OwnTag(int settings)
            {
                this.settings = settings;
            }

            public object NativeTag { get; set; }
            public string Uuid { get; set; } = "04FF";
            public bool CanWriteConfig() => true;
            public bool IsIsoDep() => true;
            public bool IsConnected() => true;
            public Task<bool> ConnectAsync() => Task.FromResult(true);
            public bool Disconnect() => true;

            public Task<byte[]> TransceiveAsync(byte[] frame)
            {
                // Every frame starts with the same four header bytes; the rest is a message made
                // of a command byte, a length byte and the payload.
                Assert.Equal(new byte[] { 0, 0xD0, 0, 0 }, frame.Take(4));
                var message = frame.Skip(4).ToArray();
                // A 0x30 piece with a non-zero length carries part of a longer message; its bytes
                // after the two-byte head are kept, and the piece is answered with nothing.
                if (message[0] == 0x30 && message[1] > 0)
                {
                    bigData.AddRange(message.Skip(2));
                    return Task.FromResult(new byte[0]);
                }
                // The 0x30 piece with length zero closes the message, and the joined bytes are
                // handled as one message with their own command and length.
                if (message[0] == 0x30)
                {
                    message = bigData.ToArray();
                }
                // The length byte bounds the payload, e.g. a message 0x02, 9 and then nine bytes
                // gives a nine-byte payload.
                var payload = message.Skip(2).Take(message[1]).ToArray();
                switch (message[0])
                {
                    case 0x31:
                        // Answer 0x32 with four bytes: 3, 0, then the settings CRC low byte and
                        // high byte.
                        return Task.FromResult(new byte[] { 0x32, 4, 3, 0, (byte)settings, (byte)(settings >> 8) });
                    case 0x02:
                        if (InProgress)
                        {
                            // The "already in progress" answer; the writer must then end the old
                            // write, which clears InProgress in the default case, before its next
                            // begin is accepted.
                            return Task.FromResult(new byte[] { 0x03, 8, 6, 0, 0, 0, 0, 0, 0, 0 });
                        }
                        // The test expects these to be the image's first four bytes as an int, the
                        // image length less four, and 1.
                        Begin = new[] { BitConverter.ToInt32(payload, 0), BitConverter.ToInt32(payload, 4), payload[8] };
                        open = true;
                        return Task.FromResult(new byte[] { 0x03, 1, 0 });
                    case 0x04:
                        if (!open)
                        {
                            // Status 3 refuses the packet because no begin has been accepted.
                            return Task.FromResult(new byte[] { 0x05, 1, 3 });
                        }
                        // The first payload byte is left out; the remaining bytes are image data,
                        // which the test compares with the image after its first four bytes.
                        Written.AddRange(payload.Skip(1));
                        return Task.FromResult(new byte[] { 0x05, 1, 0 });
                    default:
                        // Any other command ends the write; Ended records whether it was the 0x08
                        // end, and both flags are cleared so that a new begin is accepted.
                        Ended = message[0] == 0x08;
                        InProgress = open = false;
                        return Task.FromResult(new byte[] { 0x09, 0 });
                }
            }
        }

        [Fact]
        public void NfcWriteSendsTheImageInPacketsUnlessTheTagRunsIt()
        {
            var writer = new NfcConfigWriterService();
            var config = new BleConfig { Crc = 0x2222, FileName = "own.tns", Data = Settings(9) };
            var running = new OwnTag(0x2222);
            var other = new OwnTag(0x1111);

            // The running tag reports 0x2222, the config's own CRC, so nothing is written and no
            // begin reaches it.
            Assert.Equal(NfcWriteResponse.AlreadyInstalled, writer.WriteConfigAsync(config, running, true).Result);
            Assert.Null(running.Begin);
            // The other tag reports 0x1111, so the whole image is written and the write is ended.
            Assert.Equal(NfcWriteResponse.FlashEnd, writer.WriteConfigAsync(config, other, true).Result);

            var image = Resource("ble_header_settings_512.bin").Concat(config.Data).Concat(Resource("ble_settings_filler.bin")).ToArray();
            // The begin carries the image's first four bytes as an int, the count of bytes that
            // follow them, and 1.
            Assert.Equal(new[] { BitConverter.ToInt32(image, 0), image.Length - 4, 1 }, other.Begin);
            Assert.Equal(image.Skip(4), other.Written);
            Assert.True(other.Ended);
            // PercentageDone stays at 100 after a completed write.
            Assert.Equal(100, writer.PercentageDone);

            // A write left unfinished is ended and begun again when a new one is required.
            var unfinished = new OwnTag(0x1111) { InProgress = true };
            // The writer gets the "in progress" answer first, ends the old write and begins again,
            // so the same bytes arrive.
            Assert.Equal(NfcWriteResponse.FlashEnd, writer.WriteConfigAsync(config, unfinished, true).Result);
            Assert.Equal(image.Skip(4), unfinished.Written);
        }

        private static byte[] Resource(string name)
        {
            // Reads an embedded resource of the Enrollment app's assembly by the manifest name
            // "Enrollment.Resources." plus the file name; a missing resource gives a null stream,
            // and CopyTo then throws.
            using (var stream = typeof(global::Enrollment.App).Assembly.GetManifestResourceStream("Enrollment.Resources." + name))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// The test's own BLE tracker, and the radio that connects to it: it answers begin, report and
        /// end with the given status and keeps the data of each packet.
        /// </summary>
        private sealed class OwnTracker : IDevice, IService, IAdapter
        {
            /// <summary>
            /// Sends the answers to the writer as notifications; it takes no writes, so its
            /// callback is null.
            /// </summary>
            private readonly Characteristic read;
            /// <summary>
            /// Each write to this characteristic goes to the constructor's switch on the first
            /// byte.
            /// </summary>
            private readonly Characteristic write;
            public readonly List<byte> Written = new List<byte>();
            /// <summary>
            /// The third byte of each packet, which is its number.
            /// </summary>
            public readonly List<int> PacketNumbers = new List<int>();

            public OwnTracker(byte reportStatus)
            {
                read = new Characteristic(null);
                // Begin 0x02 and end 0x08 get fixed replies, report 0x06 gets the status given to
                // the constructor, and 0x04 packets get no answer.
                write = new Characteristic(message =>
                {
                    switch (message[0])
                    {
                        case 0x02:
                            read.Notify(new byte[] { 0x03, 1, 0 });
                            break;
                        case 0x04:
                            // Packet layout: command, a second byte not checked here, the packet
                            // number, then data.
                            PacketNumbers.Add(message[2]);
                            Written.AddRange(message.Skip(3));
                            break;
                        case 0x06:
                            // Status 0 lets the write go on; status 2 makes the writer return
                            // CorruptData in the test below.
                            read.Notify(new byte[] { 0x07, 1, reportStatus });
                            break;
                        case 0x08:
                            read.Notify(new byte[] { 0x09, 0 });
                            break;
                    }
                });
            }

            public Guid Id { get; } = Guid.NewGuid();
            public string Name => "own";
            public int Rssi => -50;
            public DeviceState State { get; set; } = DeviceState.Connected;
            public IList<AdvertisementRecord> AdvertisementRecords { get; } = new List<AdvertisementRecord>();
            /// <summary>
            /// The tracker is its own service, so every service lookup returns it.
            /// </summary>
            public Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default) => Task.FromResult<IService>(this);
            /// <summary>
            /// Ids starting with 0000ffd1 get the notifying characteristic; every other id gets the
            /// written one.
            /// </summary>
            public Task<ICharacteristic> GetCharacteristicAsync(Guid id) => Task.FromResult<ICharacteristic>(id.ToString().StartsWith("0000ffd1") ? read : write);
            /// <summary>
            /// The events do nothing, because the tracker is handed to the manager directly rather
            /// than found by scanning.
            /// </summary>
            public event EventHandler<DeviceEventArgs> DeviceAdvertised { add { } remove { } }
            public event EventHandler<DeviceEventArgs> DeviceDiscovered { add { } remove { } }
            public bool IsScanning => false;
            public int ScanTimeout { get; set; }
            public ScanMode ScanMode { get; set; }
            public Task StartScanningForDevicesAsync() => Task.CompletedTask;
            public Task StopScanningForDevicesAsync() => Task.CompletedTask;
            /// <summary>
            /// Connecting does nothing because State already starts as Connected.
            /// </summary>
            public Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default) => Task.CompletedTask;
            public Task DisconnectDeviceAsync(IDevice device) => Task.CompletedTask;
            public void Dispose()
            {
            }

            private sealed class Characteristic : ICharacteristic
            {
                private readonly Action<byte[]> written;

                public Characteristic(Action<byte[]> written)
                {
                    this.written = written;
                }

                public event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;
                public Guid Id => Guid.Empty;
                public byte[] Value { get; private set; }
                public bool CanRead => true;
                public bool CanWrite => true;
                public CharacteristicWriteType WriteType { get; set; }
                public Task StartUpdatesAsync() => Task.CompletedTask;
                public Task StopUpdatesAsync() => Task.CompletedTask;

                public Task<bool> WriteAsync(byte[] data)
                {
                    written(data);
                    return Task.FromResult(true);
                }

                /// <summary>
                /// The answer is raised on a pool thread, so it can arrive after WriteAsync
                /// returns, as a radio's would; Value is set before the event fires.
                /// </summary>
                public void Notify(byte[] value) => Task.Run(() =>
                {
                    Value = value;
                    ValueUpdated?.Invoke(this, new CharacteristicUpdatedEventArgs(this));
                });
            }
        }

        /// <summary>
        /// A manager whose radio is the tracker's own, as the phone's radio is for the trackers it finds.
        /// </summary>
        private static BleConnectionManager Manager(OwnTracker tracker)
        {
            var manager = new BleConnectionManager(Steps.Service<IDevicePermissionService>(), Steps.Service<ILogService>());
            // Puts the tracker into the manager's private adapter field by reflection; if that
            // field is renamed, GetField returns null and SetValue throws.
            typeof(BleConnectionManager).GetField("adapter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(manager, tracker);
            return manager;
        }

        [Fact]
        public void BleWriteSendsNumberedPacketsWithReportsUntilTheEnd()
        {
            var config = new BleConfig { Crc = 0x3333, FileName = "own.tns", Data = Settings(5) };
            var tracker = new OwnTracker(0);
            var manager = Manager(tracker);
            // The tracker serves both as the device and as the adapter that connects to it.
            Assert.Equal(ConnectResult.Success, manager.Connect(tracker).Result);

            Assert.Equal(WriteResult.Success, manager.WriteConfig(config).Result);

            // This header resource is a different one from the 512 header used in the NFC test.
            var image = Resource("ble_header_settings.bin").Concat(config.Data).Concat(Resource("ble_settings_filler.bin")).ToArray();
            Assert.Equal(image.Skip(4), tracker.Written);
            // The image goes out as 128 packets numbered from 0.
            Assert.Equal(Enumerable.Range(0, 128), tracker.PacketNumbers);
        }

        [Fact]
        public void BleWriteStopsWhenTheTrackerReportsACorruptFile()
        {
            var tracker = new OwnTracker(2);
            var manager = Manager(tracker);
            manager.Connect(tracker).Wait();

            // Report status 2 stops the write with CorruptData.
            Assert.Equal(WriteResult.CorruptData, manager.WriteConfig(new BleConfig { FileName = "own.tns", Data = Settings(1) }).Result);
            // Fewer than the 128 packets of a full write were sent before it stopped.
            Assert.True(tracker.PacketNumbers.Count < 128);
        }

        [Fact]
        public void IntelHexRecordsBecomeSegmentsAndTheFirstGivesTheVersion()
        {
            // There are two data records at 0 and 4, joined into one segment because the second
            // starts where the first ends. There is one data record at 0x100, then the end record.
            const string hex = ":0400000000000C00F0\n:10000400000102030405060708090A0B0C0D0E0F74\n:02010000AABB98\n:00000001FF\n";

            var firmware = new TagFirmware(new MemoryStream(Encoding.ASCII.GetBytes(hex)));

            // Segment addresses come from the records, with contiguous data records joined.
            Assert.Equal(new[] { 0, 0x100 }, firmware.Segments.Select(s => s.address));
            Assert.Equal(new byte[] { 0, 0, 12, 0 }.Concat(Enumerable.Range(0, 16).Select(i => (byte)i)), firmware.Segments[0].data);
            Assert.Equal(new byte[] { 0xAA, 0xBB }, firmware.Segments[1].data);
            // ReadVersion gives the first record's four data bytes reversed, so 0, 0, 12, 0 is
            // read as 12, 0, 0, 0.
            Assert.Equal(new byte[] { 12, 0, 0, 0 }, new TagConfigCreator().ReadVersion(new MemoryStream(Encoding.ASCII.GetBytes(hex))));
            // The same record with its last byte changed no longer matches its checksum, so it is
            // rejected.
            Assert.Throws<FormatException>(() => new IntelHexRecord(":02010000AABB99"));
        }
    }
}
