/*
 * Tests ExternalReaderService over CardReader, a card interface manager whose events the test
 * raises itself. Connecting walks the reader through the connected, detected and authenticated
 * states, after which the service polls and reads the reader's model. Putting a card in the field
 * yields a tag carrying the UID the reader returns, and removing the card clears CardInField. A
 * second test opens a tag session on an ISO-DEP card, exchanges one wrapped APDU and ends the
 * session. Start puts the services into IoCContainer, where tags find the reader service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.Utils;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace DorvoRix.Tests.FrameworkServices
{
    [Collection("FrameworkServices")]
    public class ExternalReaderServiceTests
    {
        /// <summary>
        /// The UID the reader returns, which detected tags must carry as Uuid.
        /// </summary>
        private const string Uid = "04A1B2C3D4E5F6";

        // A reader that connects and authenticates when asked, holds a card in its field and answers
        // the reader commands the way an ACR1255U-J1 does.
        private class CardReader : ICardInterfaceManager
        {
            /// <summary>
            /// Hex of every command transmitted, in order, so the tests can check what the service
            /// sent.
            /// </summary>
            public readonly List<string> Sent = new List<string>();
            public bool Polling;
            /// <summary>
            /// The ATR reported on power-on. The default one gives a tag that is not ISO-DEP; the
            /// second test sets one that is.
            /// </summary>
            public string Atr = "3B8F8001804F0CA000000306030001000000006A";

            public event EventHandler CardPutInField;
            public event EventHandler CardRemovedFromField;
            public event EventHandler<byte[]> CardApduResponse;
            public event EventHandler<string> CardAtrResponse;
            public event EventHandler<int> BatteryLevelChanged;
            public event EventHandler<int> BatteryStatusChanged;
            public event EventHandler<int> CardStatusChanged;
            public event EventHandler<ReaderDriverState> ReaderStatusChanged;
            public event EventHandler<(int deviceInfoId, string deviceInfo)> DeviceInfoAvailable;

            public Task<List<string>> GetCardReaders() => Task.FromResult(new List<string> { "ACR1255U-J1-123" });

            /// <summary>
            /// Raises the three states synchronously and in order. After them the first test
            /// expects the service's last reported state to be ReaderPolling.
            /// </summary>
            public Task StartCardReaderAsync(string deviceId)
            {
                ReaderStatusChanged?.Invoke(this, ReaderDriverState.ReaderConnected);
                ReaderStatusChanged?.Invoke(this, ReaderDriverState.ReaderDetected);
                ReaderStatusChanged?.Invoke(this, ReaderDriverState.ReaderAuthenticated);
                return Task.CompletedTask;
            }

            public void StopCardReaderAsync()
            {
            }

            public Task<byte[]> TransmitAsync(byte[] inputData)
            {
                string command = Formatting.ByteArrayToHexString(inputData);
                Sent.Add(command);

                // Only this command is answered with Uid and a 9000 status, which is how the
                // detected tag's Uuid can equal Uid.
                if (command == "FFCA000000")
                {
                    return Task.FromResult(Formatting.HexStringToByteArray(Uid + "9000"));
                }

                // A transparent exchange answers with data object 97: a leading byte, the card's reply and
                // its two status bytes.
                if (command.StartsWith("FFC20001"))
                {
                    return Task.FromResult(Formatting.HexStringToByteArray("C003009000" + "9705" + "00ABCD9000" + "9000"));
                }

                // Any other command gets a bare OK response, for example the start and end session
                // commands.
                return Task.FromResult(Formatting.HexStringToByteArray("C0030090009000"));
            }

            /// <summary>
            /// Answers power-on by raising CardAtrResponse with Atr on the calling thread.
            /// </summary>
            public void PowerOnCard() => CardAtrResponse?.Invoke(this, Atr);

            public void PowerOffCard()
            {
            }

            public void StopPolling() => Polling = false;

            public void StartPolling() => Polling = true;

            public void ReadAntennaFieldStatus()
            {
            }

            public bool GetDeviceInfo(int infoId)
            {
                // Only id 10788 yields the model string that the test expects in Model; every
                // other id gets "info-" followed by the id.
                DeviceInfoAvailable?.Invoke(this, (infoId, infoId == 10788 ? "ACR1255U-J1" : "info-" + infoId));
                return true;
            }

            public void DisconnectReader() => ReaderStatusChanged?.Invoke(this, ReaderDriverState.ReaderDisconnected);

            /// <summary>
            /// The tests assert straight after PutCard and RemoveCard without waiting, so the card
            /// status is raised inline on the calling thread.
            /// </summary>
            public void PutCard() => CardStatusChanged?.Invoke(this, CardStatus.CardStatusPresent);

            public void RemoveCard() => CardStatusChanged?.Invoke(this, CardStatus.CardStatusAbsent);
        }

        /// <summary>
        /// Registers the card manager, a LogService and the service as singletons in one provider.
        /// The service resolved here is the same instance that tags reach through IoCContainer.
        /// </summary>
        private static ExternalReaderService Start(CardReader reader)
        {
            var services = new ServiceCollection();
            services.AddSingleton<ICardInterfaceManager>(reader);
            services.AddSingleton<ILogService, LogService>();
            services.AddSingleton<IExternalReaderService, ExternalReaderService>();
            var provider = services.BuildServiceProvider();
            IoCContainer.Container.InitializeWith(provider);

            return (ExternalReaderService)provider.GetRequiredService<IExternalReaderService>();
        }

        [Fact]
        public async Task ConnectsToTheReaderAndReportsTheCardInItsField()
        {
            var reader = new CardReader();
            ExternalReaderService service = Start(reader);
            var states = new List<ReaderDriverState>();
            var detected = new List<RalnonoExternalNfcTag>();
            service.ReaderStatusChanged += (sender, state) => states.Add(state);
            service.ReaderDetectedNFC += (sender, tag) => detected.Add(tag);

            Assert.Equal(new[] { "ACR1255U-J1-123" }, await service.ScanForReaders());
            await service.Connect("ACR1255U-J1-123");

            // ReaderPolling follows the three states the reader raised, and the reader was told to
            // start polling.
            Assert.Equal(ReaderDriverState.ReaderPolling, states.Last());
            Assert.True(service.IsConnectedToReader);
            Assert.True(reader.Polling);
            Assert.Equal("ACR1255U-J1", service.Model);

            reader.PutCard();

            RalnonoExternalNfcTag tag = Assert.Single(detected);
            Assert.Equal(Uid, tag.Uuid);
            // The tag delivered by ReaderDetectedNFC is the same object the service holds as
            // CardInField.
            Assert.Same(tag, service.CardInField);
            // The ATR's historical bytes name a storage card, which has no transmission protocol.
            Assert.False(tag.IsIsoDep());

            reader.RemoveCard();
            Assert.Null(service.CardInField);

            service.DisconnectReader();
            Assert.False(service.IsConnectedToReader);
            Assert.Equal(ReaderDriverState.ReaderDisconnected, states.Last());
        }

        [Fact]
        public async Task ExchangesApdusWithAnIsoDepCardInATagSession()
        {
            // This ATR is reported as ISO-DEP, unlike the default storage-card ATR.
            var reader = new CardReader { Atr = "3B8880010000000000718100F9" };
            ExternalReaderService service = Start(reader);
            await service.Connect("ACR1255U-J1-123");
            reader.PutCard();
            RalnonoExternalNfcTag tag = service.CardInField;

            Assert.True(tag.IsIsoDep());
            Assert.True(await tag.ConnectAsync());
            Assert.True(service.IsConnectedToCard);
            // Connecting the tag sends the start-transparent-session command to the reader.
            Assert.Contains(RalnonoProtocol.ToString(RalnonoProtocol.StartTransparentSession), reader.Sent);

            byte[] reply = await tag.TransceiveAsync(new byte[] { 0x00, 0xA4 });

            // The 97 object's leading byte and the card's two status bytes are dropped, leaving
            // "ABCD".
            Assert.Equal("ABCD", Formatting.ByteArrayToHexString(reply));
            // The last command sent is the APDU wrapped by WrapUpdu, so the service wraps whatever
            // bare bytes the tag passes it.
            Assert.Equal(RalnonoProtocol.ToString(RalnonoProtocol.WrapUpdu("00A4")), reader.Sent.Last());

            tag.Disconnect();
            Assert.False(service.IsConnectedToCard);
            // Disconnecting sends end-session as the last command and clears the card connection.
            Assert.Equal(RalnonoProtocol.ToString(RalnonoProtocol.EndTransparentSession), reader.Sent.Last());
        }
    }
}
