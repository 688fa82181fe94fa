/*
 * Tests the reader protocol helpers. They cover wrapping an APDU in the reader's exchange command,
 * parsing reader responses into typed data objects, and reading an ATR. They also cover a tag that
 * opens a session and transceives through the IExternalReaderService it finds in IoCContainer.
 * Tests that need the container re-initialise it with their own services. The "FrameworkServices"
 * collection keeps them from running in parallel with other tests that replace the container.
 * RecordingLog collects logged exceptions, and FakeReader records what is sent and answers with a
 * settable reply.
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

namespace DorvoRix.Tests.Framework
{
    [Collection("FrameworkServices")]
    public class RalnonoProtocolTests
    {
        [Fact]
        public void ApduIsWrappedWithTheDefaultTimer()
        {
            // The wrapped command ends with the given APDU bytes unchanged, after a fixed header.
            Assert.Equal("FFC200010B5F460440420F00950200A4", Formatting.ByteArrayToHexString(RalnonoProtocol.WrapUpdu("00A4")));
        }

        [Fact]
        public void ResponseDataObjectsAreParsed()
        {
            // A response holding only the leading status object and the trailing 9000 yields
            // exactly one OK object.
            var ok = RalnonoProtocol.ParseResponse("C0030090009000");
            Assert.Equal(ResponseType.OK, Assert.Single(ok).Type);

            // The ATR object's Value is the card's ATR hex alone, the same string used later as an
            // ISO-DEP ATR.
            var atr = RalnonoProtocol.ParseResponse("C0030090005F513B8180018080" + "9000");
            Assert.Equal(ResponseType.ATR, atr.Single().Type);
            Assert.Equal("3B8180018080", atr.Single().Value);

            // 92 with one byte, an unknown tag 99 that is skipped, then 97 whose status byte and
            // trailing 9000 are cut off.
            var objects = RalnonoProtocol.ParseResponse("C003009000" + "9201AA" + "9901BB" + "970500CAFE9000" + "9000");
            Assert.Equal(new[] { ResponseType.NINETY_TWO, ResponseType.NINETY_SEVEN }, objects.Select(o => o.Type));
            // Values exclude the tag and length bytes, so the one-byte 92 object gives just "AA".
            Assert.Equal("AA", objects[0].Value);
            Assert.Equal("CAFE", objects[1].Value);
        }

        [Fact]
        public void ResponseWithoutOkStatusIsOneError()
        {
            // Without the OK status at the head, nothing is parsed into objects. The whole
            // response comes back unchanged as the Value of a single ERROR object.
            var error = RalnonoProtocol.ParseResponse("C0030064016A82");

            Assert.Equal(ResponseType.ERROR, Assert.Single(error).Type);
            Assert.Equal("C0030064016A82", error.Single().Value);
        }

        [Fact]
        public void UnreadableResponseIsLoggedAndGivesNull()
        {
            var log = new RecordingLog();
            // The parser logs through the ILogService in IoCContainer, so the container must hold
            // RecordingLog before the call.
            IoCContainer.Container.InitializeWith(new ServiceCollection().AddSingleton<ILogService>(log).BuildServiceProvider());

            // "ZZ" is not hex, so the length cannot be read. The parser logs exactly one error and
            // returns null instead of a partial list.
            Assert.Null(RalnonoProtocol.ParseResponse("C003009000" + "92ZZAA" + "9000"));
            Assert.Single(log.Errors);
        }

        [Fact]
        public void StorageCardAtrHasNoTransmissionProtocol()
        {
            // The first ATR names a storage card and the second is a short ATR. Only the second
            // reports a transmission protocol, which is also what makes a tag ISO-DEP.
            var ultralight = new ParsedAtr("3B8F8001804F0CA000000306030003000000006A");
            var isoDep = new ParsedAtr("3B8180018080");

            Assert.False(ultralight.HasTransmissionProtocol);
            Assert.Equal(CardName.MIFARE_Ultralight, ultralight.CardName);
            Assert.True(isoDep.HasTransmissionProtocol);
        }

        [Fact]
        public async Task TagConnectsAndTransceivesThroughTheReader()
        {
            // The reply carries one 97 object with the card's answer "CAFE", so TransceiveAsync
            // should return just those two bytes.
            var reader = new FakeReader { Reply = Formatting.HexStringToByteArray("C003009000" + "970500CAFE9000" + "9000") };
            IoCContainer.Container.InitializeWith(new ServiceCollection()
                .AddSingleton<IExternalReaderService>(reader)
                .AddSingleton<ILogService>(new RecordingLog())
                .BuildServiceProvider());
            // The second constructor argument is the card's UID, which the tag exposes as Uuid.
            var tag = new RalnonoExternalNfcTag(new ParsedAtr("3B8180018080", "04A1B2C3"));

            Assert.Equal("04A1B2C3", tag.Uuid);
            Assert.True(tag.IsIsoDep());
            Assert.True(await tag.ConnectAsync());
            Assert.Equal(1, reader.SessionsStarted);
            // After the first connect, FakeReader reports the card as connected. The second
            // ConnectAsync then succeeds without starting another session.
            Assert.True(await tag.ConnectAsync());
            Assert.Equal(1, reader.SessionsStarted);

            var answer = await tag.TransceiveAsync(new byte[] { 0x00, 0xA4 });

            Assert.Equal(new byte[] { 0xCA, 0xFE }, answer);
            // The reader service receives the bare APDU bytes, not the wrapped command.
            Assert.Equal(new byte[] { 0x00, 0xA4 }, reader.Sent);

            reader.Reply = Formatting.HexStringToByteArray("C003009000" + "9201AA" + "9000");
            // A reply with a 92 object but no 97 object gives null, not the 92 data.
            Assert.Null(await tag.TransceiveAsync(new byte[] { 0x00 }));
        }

        /// <summary>
        /// Keeps each exception passed to LogError in Errors. The other members do nothing, apart
        /// from DefaultProperties, which returns a one-entry dictionary.
        /// </summary>
        private sealed class RecordingLog : ILogService
        {
            public List<Exception> Errors { get; } = new List<Exception>();

            public void SetUserData(string username, string environment)
            {
            }

            public void Initialize(string AndroidKey, string IOSKey)
            {
            }

            public void LogEvent(string name, Dictionary<string, string> properties = null)
            {
            }

            public void LogError(Exception ex, Dictionary<string, string> properties = null) => Errors.Add(ex);

            public Dictionary<string, string> DefaultProperties(string identifier, string description) =>
                new Dictionary<string, string> { { identifier, description } };

            public void SetUserId(long? userId)
            {
            }
        }

        /// <summary>
        /// A reader with a card in its field: a session connects the card, SendData answers Reply.
        /// </summary>
        private sealed class FakeReader : IExternalReaderService
        {
            public byte[] Reply { get; set; }

            /// <summary>
            /// The last bytes passed to SendData, for assertions. HardTransmit answers with Reply
            /// but does not record anything here.
            /// </summary>
            public byte[] Sent { get; private set; }

            /// <summary>
            /// Counts StartTagSession calls, letting a test see whether a connect opened a new
            /// session.
            /// </summary>
            public int SessionsStarted { get; private set; }

            public bool IsConnectedToReader => true;

            public bool IsConnectedToCard { get; private set; }

            public Task<List<string>> ScanForReaders() => Task.FromResult(new List<string>());

            public void StopScanForReaders()
            {
            }

            public Task Connect(string device) => Task.CompletedTask;

            public void DisconnectReader()
            {
            }

            public void ReadAntennaFieldStatus()
            {
            }

            public Task WakeUp() => Task.CompletedTask;

            public event EventHandler<RalnonoExternalNfcTag> ReaderDetectedNFC;

            public event EventHandler<ReaderDriverState> ReaderStatusChanged;

            public event EventHandler<int> BatteryStatusChanged;

            /// <summary>
            /// Sets IsConnectedToCard, which the tag can see before a later connect.
            /// </summary>
            public Task<bool> StartTagSession()
            {
                SessionsStarted++;
                IsConnectedToCard = true;
                return Task.FromResult(true);
            }

            public Task EndTagSession() => Task.CompletedTask;

            public Task<byte[]> HardTransmit(string inputData) => Task.FromResult(Reply);

            /// <summary>
            /// Both SendData overloads end here, so Sent also captures commands sent as hex
            /// strings.
            /// </summary>
            public Task<byte[]> SendData(byte[] inputData)
            {
                Sent = inputData;
                return Task.FromResult(Reply);
            }

            public Task<byte[]> SendData(string inputData) => SendData(Formatting.HexStringToByteArray(inputData));

            public Task DisconnectTag()
            {
                // Clears the card connection; no session counter is touched.
                IsConnectedToCard = false;
                return Task.CompletedTask;
            }

            public RalnonoExternalNfcTag CardInField { get; set; }

            public string Model { get; set; }

            public string SerialNumber { get; set; }

            public string Firmware { get; set; }

            public int? BatteryLevel() => null;

            public int? BatteryStatus() => null;

            public bool IsReaderStandby() => false;
        }
    }
}
