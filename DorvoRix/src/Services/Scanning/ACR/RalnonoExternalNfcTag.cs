/*
 * Wraps a card reported by an external reader so it can be used through INfcTag. The parsed ATR
 * given to the constructor supplies the card id and the protocol flag, while connection state and
 * every exchange go to the IExternalReaderService taken from the container. TransceiveAsync sends
 * raw bytes, turns the reply into hex, parses it with RalnonoProtocol.ParseResponse and returns
 * only the payload of the first 97-type entry.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using DorvoRix.Utils;
using static DorvoRix.Services.Scanning.ACR.RalnonoProtocol;

namespace DorvoRix.Services.Scanning.ACR
{
    public class RalnonoExternalNfcTag : INfcTag
    {
        private readonly IExternalReaderService externalReader;
        private ParsedAtr atr;

        public object NativeTag
        {
            get => atr;
            // The cast throws InvalidCastException if the value is not a ParsedAtr, so only parsed
            // ATRs can be stored here.
            set => atr = (ParsedAtr) value;
        }

        public string Uuid
        {
            get => atr.CardId;
            set => atr.CardId = value;
        }

        public RalnonoExternalNfcTag(ParsedAtr parsedAtr)
        {
            externalReader = IoCContainer.Container.GetRequiredService<IExternalReaderService>();
            atr = parsedAtr;
        }

        public bool CanWriteConfig()
        {
            return atr.HasTransmissionProtocol;
        }

        public async Task<bool> ConnectAsync()
        {
            // A session is started only when the reader reports no card connection, and the result
            // is read back from the reader afterwards rather than assumed.
            if (!IsConnected())
                await externalReader.StartTagSession();

            return IsConnected();
        }

        public bool Disconnect()
        {
            externalReader.DisconnectTag();

            return true;
        }

        public bool IsConnected()
        {
            return externalReader.IsConnectedToCard;
        }

        public bool IsIsoDep()
        {
            // Gives the same answer as CanWriteConfig: both read the ATR's transmission-protocol
            // flag.
            return CanWriteConfig();
        }

        public async Task<byte[]> TransceiveAsync(byte[] payload)
        {
            var read = await externalReader.SendData(payload);

            var readString = Formatting.ByteArrayToHexString(read);

            var r = RalnonoProtocol.ParseResponse(readString);
            
            // The result is null when parsing failed (ParseResponse returns null) or no 97 entry
            // exists. If there are several 97 entries, only the first one's hex value is turned
            // back into bytes.
            return r != null && r.Any(i => i.Type.Equals(ResponseType.NINETY_SEVEN))
                ? Formatting.HexStringToByteArray(r.FirstOrDefault(i => i.Type.Equals(ResponseType.NINETY_SEVEN))
                    .Value)
                : null;
        }
    }
}
