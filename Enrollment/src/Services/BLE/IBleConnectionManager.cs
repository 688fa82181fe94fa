/*
 * Contract for Bluetooth LE configuration: check permissions and whether Bluetooth is on, then
 * scan for a device by id. The default scan time is 15000 ms in low latency mode. The IDevice
 * found is passed to Connect, after which a BleConfig is written and the device is disconnected.
 * PercentageDone, IsScanning and IsWriting report progress.
 */
using Enrollment.Models.BLE;
using Plugin.BLE.Abstractions.Contracts;
using System.Threading.Tasks;

namespace Enrollment.Services.BLE
{
    public interface IBleConnectionManager
    {
        public double PercentageDone { get; }
        public bool IsScanning { get; }
        public bool IsWriting { get; }

        Task<bool> HasPermissionsAsync();

        bool IsBluetoothOn();

        Task<IDevice> ScanForDeviceAsync(string deviceId, int scanTimeMillis = 15000, ScanMode scanMode = ScanMode.LowLatency);
        Task<ConnectResult> Connect(IDevice device);
        Task<bool> Disconnect();
        Task<WriteResult> WriteConfig(BleConfig config);
        
        Task Cancel();
        void Reset();
    }
}
