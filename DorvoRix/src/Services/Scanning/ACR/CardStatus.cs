/*
 * Card status codes as int constants. Powered (0x03) is declared before Present (0x02), so source
 * order is not numeric order.
 */
namespace DorvoRix.Services.Scanning.ACR
{
    public static class CardStatus
    {
        public const int CardStatusUnknown = 0x00;
        public const int CardStatusAbsent = 0x01;
        public const int CardStatusPowered = 0x03;
        public const int CardStatusPresent = 0x02;
        public const int CardStatusPowerSavingMode = 0xFF;
    }
}
