// Stand-in for the Plugin.BLE package (2.x): the types, contracts, event args and exceptions
// its callers use.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Abstractions
{
    public enum AdvertisementRecordType
    {
        ManufacturerSpecificData = 0xFF
    }

    public class AdvertisementRecord
    {
        public AdvertisementRecord(AdvertisementRecordType type, byte[] data)
        {
            Type = type;
            Data = data;
        }

        public AdvertisementRecordType Type { get; }

        public byte[] Data { get; }
    }

    /// <summary>
    /// Only two states exist in this stub. Plugin.BLE's enum also has Unknown, Unavailable,
    /// Unauthorized, TurningOff and Off.
    /// </summary>
    public enum BluetoothState
    {
        TurningOn,
        On
    }

    /// <summary>
    /// Plugin.BLE's enum also has Connecting and Limited.
    /// </summary>
    public enum DeviceState
    {
        Disconnected,
        Connected
    }

    /// <summary>
    /// Plugin.BLE's enum also has WithResponse.
    /// </summary>
    public enum CharacteristicWriteType
    {
        Default,
        WithoutResponse
    }

    /// <summary>
    /// How to connect; the stand-in's devices connect one way only, so nothing is kept.
    /// </summary>
    public struct ConnectParameters
    {
        public ConnectParameters(bool autoConnect = false, bool forceBleTransport = false)
        {
        }
    }
}

namespace Plugin.BLE.Abstractions.Contracts
{
    /// <summary>
    /// Plugin.BLE's enum also has Passive, LowPower and Balanced.
    /// </summary>
    public enum ScanMode
    {
        LowLatency
    }

    public interface IBluetoothLE
    {
        event EventHandler<BluetoothStateChangedArgs> StateChanged;

        BluetoothState State { get; }

        bool IsAvailable { get; }

        bool IsOn { get; }

        IAdapter Adapter { get; }
    }

    public interface IAdapter
    {
        event EventHandler<DeviceEventArgs> DeviceAdvertised;

        event EventHandler<DeviceEventArgs> DeviceDiscovered;

        bool IsScanning { get; }

        int ScanTimeout { get; set; }

        ScanMode ScanMode { get; set; }

        /// <summary>
        /// This stub's version takes no arguments. Plugin.BLE's takes optional service UUIDs, a
        /// device filter, a duplicates flag and a cancellation token.
        /// </summary>
        Task StartScanningForDevicesAsync();

        Task StopScanningForDevicesAsync();

        Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default);

        Task DisconnectDeviceAsync(IDevice device);
    }

    public interface IDevice : IDisposable
    {
        Guid Id { get; }

        string Name { get; }

        int Rssi { get; }

        DeviceState State { get; }

        IList<AdvertisementRecord> AdvertisementRecords { get; }

        Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default);
    }

    public interface IService : IDisposable
    {
        Task<ICharacteristic> GetCharacteristicAsync(Guid id);
    }

    public interface ICharacteristic
    {
        event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

        byte[] Value { get; }

        bool CanRead { get; }

        bool CanWrite { get; }

        CharacteristicWriteType WriteType { get; set; }

        Task<bool> WriteAsync(byte[] data);

        Task StartUpdatesAsync();

        Task StopUpdatesAsync();
    }
}

namespace Plugin.BLE.Abstractions.EventArgs
{
    using Plugin.BLE.Abstractions.Contracts;

    public class DeviceEventArgs : System.EventArgs
    {
        public IDevice Device { get; set; }
    }

    /// <summary>
    /// The stand-in's radio is always on, so it is never raised.
    /// </summary>
    public class BluetoothStateChangedArgs : System.EventArgs
    {
    }

    public class CharacteristicUpdatedEventArgs : System.EventArgs
    {
        public CharacteristicUpdatedEventArgs(ICharacteristic characteristic)
        {
            Characteristic = characteristic;
        }

        public ICharacteristic Characteristic { get; }
    }
}

namespace Plugin.BLE.Abstractions.Exceptions
{
    public class DeviceConnectionException : Exception
    {
        public DeviceConnectionException(string message)
            : base(message)
        {
        }
    }
}

namespace Plugin.BLE.Abstractions.Extensions
{
    internal static class ExtensionsNamespaceAnchor
    {
    }
}
