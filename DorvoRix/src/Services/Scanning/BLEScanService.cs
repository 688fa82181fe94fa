/*
 * Runs one Bluetooth LE scan through the Plugin.BLE adapter and returns the devices seen, with one
 * entry per device Id. The constructor sets a 7000 ms scan timeout and low-latency mode on the
 * shared adapter. Scan attaches an advertisement handler for the length of one scan and removes it
 * afterwards. Stop asks the adapter to end scanning.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.Exceptions;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace DorvoRix.Services.Scanning
{
    public class BLEScanService: IBLEScanService
    {
        private readonly IBluetoothLE ble;

        private readonly IAdapter adapter;

        /// <summary>
        /// Given in milliseconds. It bounds how long StartScanningForDevicesAsync in Scan waits
        /// before returning.
        /// </summary>
        private static readonly int scanTimeout = 7000;

        public BLEScanService()
        {
            ble = CrossBluetoothLE.Current;
            adapter = CrossBluetoothLE.Current.Adapter;
            adapter.ScanTimeout = scanTimeout;
            adapter.ScanMode = ScanMode.LowLatency;
            ble.StateChanged += OnStateChanged;
        }


        private void OnStateChanged(object sender, BluetoothStateChangedArgs e)
        {
        }

        public async Task<List<IDevice>> Scan()
        {
            var deviceList = new List<IDevice>();
            EventHandler<DeviceEventArgs> onDeviceAdvertised = (object s, DeviceEventArgs a) =>
            {
                // Devices are matched by Id. A repeat advertisement does not add a second entry;
                // it merges any new advertisement records into the device already in the list.
                var deviceFoundOnList = deviceList.Find(device => device.Id.Equals(a.Device.Id));//check device duplicate

                if (deviceFoundOnList != null)
                {
                    foreach (var ad in a.Device.AdvertisementRecords)
                    {
                        if (!deviceFoundOnList.AdvertisementRecords.Contains(ad))
                        {
                            deviceFoundOnList.AdvertisementRecords.Add(ad);
                        }
                    }
                }
                else
                {
                    deviceList.Add((a.Device));
                }
            };
            adapter.DeviceAdvertised += onDeviceAdvertised;
            try
            {
                // Every exception from scanning is swallowed, so a failed scan returns whatever
                // devices were collected before the failure, possibly an empty list.
                await adapter.StartScanningForDevicesAsync();
            }
            catch (DeviceConnectionException)
            {
            }
            catch (Exception)
            {
            }
            finally
            {
                // Removing the handler in finally stops later scans on the shared adapter from
                // also feeding this call's list.
                adapter.DeviceAdvertised -= onDeviceAdvertised;
            }

            return deviceList;
        }

        public async Task Stop()
        {
            await adapter.StopScanningForDevicesAsync();
        }
    }
}
