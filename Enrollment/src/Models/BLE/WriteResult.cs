/*
 * Result codes returned by IBleConnectionManager.WriteConfig; zero is Success.
 */
namespace Enrollment.Models.BLE
{
    public enum WriteResult
    {
        Success = 0,
        NotConnected = 1,
        InvalidData = 2,
        CommunicationError = 3,
        CorruptData = 4
    }
}
