// Stand-in for the Plugin.BLE package (CrossBluetoothLE and its adapter): there is no Bluetooth
// radio here; a scan finds the devices the phone host adds with CrossBluetoothLE.AddDevice.
// They advertise, and once connected offer the data transfer service of ConfigDevice.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Exceptions;

namespace Plugin.BLE
{
    public static class CrossBluetoothLE
    {
        private static readonly Radio radio = new Radio();

        public static IBluetoothLE Current => radio;

        /// <summary>
        /// Host hook: a device in range from now on, found by every scan (and at once by a scan
        /// that is running).
        /// </summary>
        public static void AddDevice(Guid id, string name, int rssi, params AdvertisementRecord[] records)
        {
            radio.ScanAdapter.Add(new DeviceInRange(id, name, rssi, records));
        }

        private class Radio : IBluetoothLE
        {
            public ScanAdapter ScanAdapter { get; } = new ScanAdapter();

            public event EventHandler<BluetoothStateChangedArgs> StateChanged
            {
                // Handlers are dropped, as the state never changes; the package raises this when
                // the radio turns on or off.
                add { }
                remove { }
            }

            public BluetoothState State => BluetoothState.On;

            public bool IsAvailable => true;

            public bool IsOn => State == BluetoothState.On;

            public IAdapter Adapter => ScanAdapter;
        }

        private class DeviceInRange
        {
            public DeviceInRange(Guid id, string name, int rssi, AdvertisementRecord[] records)
            {
                Id = id;
                Name = name;
                Rssi = rssi;
                Records = records ?? new AdvertisementRecord[0];
                Memory.ManufacturerData = Records.Where(r => r.Type == AdvertisementRecordType.ManufacturerSpecificData).SelectMany(r => r.Data).ToArray();
                // After a restart the device advertises its new manufacturer data.
                Memory.Restarted += data => Records = Records.Where(r => r.Type != AdvertisementRecordType.ManufacturerSpecificData)
                    .Append(new AdvertisementRecord(AdvertisementRecordType.ManufacturerSpecificData, data)).ToArray();
            }

            public ConfigMemory Memory { get; } = new ConfigMemory();

            public Guid Id { get; }

            public string Name { get; }

            public int Rssi { get; }

            public AdvertisementRecord[] Records { get; private set; }
        }

        private class ScanAdapter : IAdapter
        {
            private readonly List<DeviceInRange> inRange = new List<DeviceInRange>();
            private readonly Dictionary<Guid, Device> found = new Dictionary<Guid, Device>();
            private CancellationTokenSource scan;

            public event EventHandler<DeviceEventArgs> DeviceAdvertised;

            public event EventHandler<DeviceEventArgs> DeviceDiscovered;

            public bool IsScanning => scan != null;

            public int ScanTimeout { get; set; } = 10000;

            public ScanMode ScanMode { get; set; }

            public void Add(DeviceInRange device)
            {
                lock (inRange)
                {
                    inRange.RemoveAll(d => d.Id == device.Id);
                    inRange.Add(device);
                }
                if (IsScanning)
                {
                    Advertise(device);
                }
            }

            /// <summary>
            /// Reports each device in range, then runs until ScanTimeout or a stop.
            /// </summary>
            public async Task StartScanningForDevicesAsync()
            {
                if (IsScanning)
                {
                    return;
                }
                var current = new CancellationTokenSource();
                scan = current;
                found.Clear();
                List<DeviceInRange> devices;
                lock (inRange)
                {
                    devices = inRange.ToList();
                }
                foreach (var device in devices)
                {
                    Advertise(device);
                }
                try
                {
                    await Task.Delay(ScanTimeout, current.Token);
                }
                catch (TaskCanceledException)
                {
                }
                finally
                {
                    if (scan == current)
                    {
                        scan = null;
                    }
                }
            }

            public Task StopScanningForDevicesAsync()
            {
                var current = scan;
                scan = null;
                current?.Cancel();
                return Task.CompletedTask;
            }

            /// <summary>
            /// The cancellation token and connect parameters are ignored here; the package's
            /// adapter honours the token.
            /// </summary>
            public Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default)
            {
                bool present;
                lock (inRange)
                {
                    present = inRange.Any(d => d.Id == device.Id);
                }
                if (!present || !(device is Device known))
                {
                    throw new DeviceConnectionException("The device is not in range.");
                }
                known.State = DeviceState.Connected;
                return Task.CompletedTask;
            }

            public Task DisconnectDeviceAsync(IDevice device)
            {
                if (device is Device known)
                {
                    known.State = DeviceState.Disconnected;
                }
                return Task.CompletedTask;
            }

            private void Advertise(DeviceInRange inRangeDevice)
            {
                var isNew = !found.TryGetValue(inRangeDevice.Id, out var device);
                if (isNew)
                {
                    device = new Device(inRangeDevice);
                    found[device.Id] = device;
                    DeviceDiscovered?.Invoke(this, new DeviceEventArgs { Device = device });
                }
                DeviceAdvertised?.Invoke(this, new DeviceEventArgs { Device = device });
            }
        }

        private class Device : IDevice
        {
            private readonly DataTransferService service;

            public Device(DeviceInRange device)
            {
                service = new DataTransferService(device.Memory, () => State == DeviceState.Connected);
                Id = device.Id;
                Name = device.Name;
                Rssi = device.Rssi;
                AdvertisementRecords = device.Records.ToList();
            }

            public Guid Id { get; }

            public string Name { get; }

            public int Rssi { get; }

            public DeviceState State { get; set; }

            public IList<AdvertisementRecord> AdvertisementRecords { get; }

            /// <summary>
            /// A connected device offers its data transfer service.
            /// </summary>
            public Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default)
            {
                return Task.FromResult<IService>(State == DeviceState.Connected && id == DataTransferService.ServiceId ? service : null);
            }

            public void Dispose()
            {
            }
        }
    }
}
