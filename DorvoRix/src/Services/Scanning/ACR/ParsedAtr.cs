using System.Collections.Generic;
using DorvoRix.Utils;

namespace DorvoRix.Services.Scanning.ACR
{
    /// <summary>
    /// The answer-to-reset of a card in the reader's field, read as ISO 7816-3 bytes. A PC/SC
    /// reader marks a storage card (MIFARE Classic, Ultralight, ...) by the historical bytes
    /// 80 4F 0C A0 00 00 03 06 SS NN NN; any other card speaks a transmission protocol
    /// (ISO 14443-4), so APDUs can be exchanged with it.
    /// </summary>
    public class ParsedAtr
    {
        private const string StorageCardPrefix = "804F0CA000000306";

        public string Atr { get; }

        /// <summary>
        /// The card's UID; not part of the ATR, so the reader service sets it once read.
        /// </summary>
        public string CardId { get; set; }

        public List<int> Protocols { get; } = new List<int>();

        public string HistoricalBytes { get; } = string.Empty;

        public CardName CardName { get; } = CardName.UNKNOWN;

        public bool HasTransmissionProtocol { get; }

        public ParsedAtr(string atr, string cardId = null)
        {
            Atr = atr;
            CardId = cardId;

            var bytes = string.IsNullOrEmpty(atr) ? new byte[0] : Formatting.HexStringToByteArray(atr);
            if (bytes.Length < 2)
            {
                return;
            }

            // T0: high nibble says which of TA1..TD1 follow, low nibble the number of historical bytes.
            int index = 1;
            int y = bytes[index] >> 4;
            int historicalCount = bytes[index] & 0x0F;
            index++;
            while (true)
            {
                if ((y & 0x1) != 0) index++;
                if ((y & 0x2) != 0) index++;
                if ((y & 0x4) != 0) index++;
                if ((y & 0x8) == 0 || index >= bytes.Length)
                {
                    break;
                }

                // TDi: the protocol in the low nibble, the next interface bytes in the high one.
                Protocols.Add(bytes[index] & 0x0F);
                y = bytes[index] >> 4;
                index++;
            }

            if (index + historicalCount <= bytes.Length)
            {
                var historical = new byte[historicalCount];
                System.Array.Copy(bytes, index, historical, 0, historicalCount);
                HistoricalBytes = Formatting.ByteArrayToHexString(historical);
            }

            if (HistoricalBytes.StartsWith(StorageCardPrefix) && HistoricalBytes.Length >= 22)
            {
                CardName = (CardName)int.Parse(HistoricalBytes.Substring(18, 4), System.Globalization.NumberStyles.HexNumber);
                HasTransmissionProtocol = false;
            }
            else
            {
                HasTransmissionProtocol = true;
            }
        }
    }
}
