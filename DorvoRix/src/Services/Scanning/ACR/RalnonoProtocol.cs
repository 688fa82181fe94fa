/*
 * Builds the byte commands for the reader and parses its hex replies. Commands are hex strings
 * framed as prefix, function code, one-byte length and body, then converted to bytes.
 * Transparent-exchange commands also carry a timer object before the wrapped APDU. ParseResponse
 * splits a reply into typed ApduResponse entries, and on any parsing exception it logs and returns
 * null.
 */
using DorvoRix.Services.Logging;
using DorvoRix.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DorvoRix.Services.Scanning.ACR
{
    public static class RalnonoProtocol
    {
        public static byte[] MasterKey = Formatting.HexStringToByteArray("41435231323535552D4A312041757468");

        public static byte[] POLLING_MODE = {0xE0, 0x00, 0x00, 0x23, 0x01, 0x0B};

        public static byte[] AUTO_POLLING_START = {0xE0, 0x00, 0x00, 0x40, 0x01};

        public static byte[] AUTO_POLLING_STOP = {0xE0, 0x00, 0x00, 0x40, 0x00};
        
        public static byte[] READ_ANTENNA_FIELD_STATUS = {0xE0, 0x00, 0x00, 0x25, 0x00};

        public static byte[] TURN_ON_SLEEP_MODE = {0xE0, 0x00, 0x00, 0x48, 0x00};

        private static string Prefix = "FFC200";
        public static string FunctionManageSession = "00";

        public static string FuctionTransparentExchange = "01";

        public static string FunctionSwitchProtocl = "02";

        public static byte[] VersionDataObject = WrapUpdu("8000", FunctionManageSession);

        public static byte[] StartTransparentSession = WrapUpdu("8100", FunctionManageSession);

        public static byte[] EndTransparentSession = WrapUpdu("8200", FunctionManageSession);

        public static byte[] TurnOffRfField = WrapUpdu("8300", FunctionManageSession);

        public static byte[] TurnOnRfField = WrapUpdu("8400", FunctionManageSession);

        public static byte[] SwitchProtocolNfc = WrapUpdu("8F020004", FunctionSwitchProtocl);

        public static byte[] TransmissionAndReceiveFlags =
            WrapUpdu("90020000FF6E0307010A", FuctionTransparentExchange);

        private static string TimerDataObject = "5F46";
        private static string DefaultTimer = "40420F00";

        private static string TransparentExchangeCommand = "95";
        

        /// <summary>
        /// Builds a transparent-exchange body of "5F46" + "04" + the timer value, then "95" +
        /// Size(apdu) + apdu, and frames it with function "01". The outer length counts this whole
        /// body, not just the APDU.
        /// </summary>
        public static byte[] WrapUpdu(string apdu)
        {
            return WrapUpdu(
                TimerDataObject + Size(DefaultTimer) + DefaultTimer +
                TransparentExchangeCommand + Size(apdu) + apdu, FuctionTransparentExchange);
        }

        public static byte[] WrapUpdu(string apdu, string function)
        {
            // For WrapUpdu("8000", "00") the string is "FFC200" + "00" + "02" + "8000", giving the
            // bytes FF C2 00 00 02 80 00.
            return Formatting.HexStringToByteArray(Prefix + function + Size(apdu) + apdu);
        }

        public static string Size(string a)
        {
            // Counts bytes in a hex string and writes them in hex with at least two digits, so
            // "40420F00" gives "04". An odd character is dropped, and 256 or more bytes give three
            // digits, which no longer fits the one-byte length field.
            return (a.Length / 2).ToString("X2");
        }

        public static string ToString(byte[] response)
        {
            return Formatting.ByteArrayToHexString(response);
        }

        private static string responsePrefix = "C00300";
        public static string status_ok = "9000";

        public static bool IsOk(string response)
        {
            // Checks only the leading "C00300" + "9000", not the trailing status that
            // ParseResponse looks at.
            return response.StartsWith(responsePrefix + status_ok);
        }

        public static List<ApduResponse> ParseResponse(string response)
        {
            try
            {
                var responses = new List<ApduResponse>();

                // A reply that does not end in "9000" becomes a single ERROR entry holding the
                // whole reply. A reply shorter than four characters throws here, and the catch
                // below turns that into null.
                if (!response.Substring(response.Length - status_ok.Length).Equals(status_ok))
                    responses.Add(new ApduResponse(ResponseType.ERROR, response));
                else
                {
                    // Skips the first ten characters (prefix plus status) without checking what
                    // they are.
                    var content = response.Substring(responsePrefix.Length + status_ok.Length);
                    if (content.Equals(status_ok))
                        responses.Add(new ApduResponse(ResponseType.OK, null));
                    else
                    {
                        // Drops the trailing "9000". What is left is either an ATR or a series of
                        // tag/length/value items.
                        content = SubString(content, 0, (content.Length - status_ok.Length));
                        if (SubString(content, 0, 4).Equals("5F51"))
                        {
                            // SubString gives null when nothing follows "5F51", so the ATR entry
                            // can hold a null value.
                            responses.Add(new ApduResponse(ResponseType.ATR, SubString(content, 4, content.Length - 4)));
                        }
                        else
                        {
                            while (content != null && content.Length >= 4)
                            {
                                var code = SubString(content, 0, 2);
                                // Reads a one-byte hex length and doubles it to count characters:
                                // "05" gives 10. Bad hex throws FormatException, which the catch
                                // turns into null.
                                var lenght = int.Parse(SubString(content, 2, 2), NumberStyles.HexNumber) * 2;

                                switch (code)
                                {
                                    case "92":
                                        responses.Add(new ApduResponse(ResponseType.NINETY_TWO,
                                            SubString(content, 4, lenght)));
                                        break;
                                    case "96":
                                        responses.Add(new ApduResponse(ResponseType.NINETY_SIX,
                                            SubString(content, 4, lenght)));
                                        break;
                                    // For "9705AABBCCDDEE" the length is 10, and the value taken
                                    // is 4 characters from offset 6, which is "BBCC". The first
                                    // value byte and the last two value bytes are left out.
                                    case "97":
                                        responses.Add(new ApduResponse(ResponseType.NINETY_SEVEN,
                                            SubString(content, 6, lenght - 4 - 2)));
                                        break;
                                }

                                // Codes other than 92, 96 and 97 are skipped by length. When
                                // nothing remains, SubString returns null, and that ends the loop.
                                content = SubString(content, 4 + lenght, content.Length - 4 - lenght);
                            }
                        }
                    }
                }

                return responses;
            }
            catch (Exception e)
            {
                var logger = IoCContainer.Container.GetRequiredService<ILogService>();
                logger.LogError(e, logger.DefaultProperties("ACSREADER00010", "failed to parse response: " + response));

                return null;
            }
        }


        /// <summary>
        /// Returns null instead of throwing when the length is zero or negative, the input is null
        /// or the range runs past the end. The parser relies on this to stop cleanly.
        /// </summary>
        private static string SubString(string packet, int start, int length)
        {
            return (length <= 0 || packet == null || packet.Length < (start + length)) ? null
                : packet.Substring(start, length);
        }
    }

    public class ApduResponse
    {
        public ResponseType Type { get; set; }

        public string Value { get; set; }

        public ApduResponse(ResponseType type, string value)
        {
            Type = type;
            Value = value;
        }
    }
}
