/*
 * Result codes returned by IBleConnectionManager.Connect; zero is Success.
 */
namespace Enrollment.Models.BLE
{
    public enum ConnectResult
    {
        Success = 0,
        Connect = 1,
        DataTransferService = 2,
        ReadWriteCharacteristics = 3
    }
}
