/*
 * Steps of a reader exchange. Each command has a _SEND member and a later _CONFIRMED member, and
 * NONE is 0, the default.
 */
namespace DorvoRix.Services.Scanning.ACR
{
    public enum ReaderCommunicationStatus
    {
        NONE,
        CARD_DETECTED,
        ATR_RECEIVER,
        SESSION_START_SEND,
        ANTENNA_ON_SEND,
        SWITCH_PROTOCOL_SEND,
        ENABLE_CRC_SEND,
        ASR_ADPU_SEND,
        SESSION_END_SEND,
        SESSION_START_CONFIRMED,
        ANTENNA_ON_CONFIRMED,
        SWITCH_PROTOCOL_CONFIRMED,
        ENABLE_CRC_CONFIRMED,
        ASR_ADPU_CONFIRMED,
        SESSION_END_CONFIRMED
    }
}
