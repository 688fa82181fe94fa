/*
 * Classifies reader responses; OK is 0, the default value.
 */
namespace DorvoRix.Services.Scanning.ACR
{
    public enum ResponseType
    {
        OK,
        ATR,
        NINETY_TWO,
        NINETY_SIX,
        NINETY_SEVEN,
        ERROR
    }
}
