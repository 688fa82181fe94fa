/*
 * Manages one BLE connection to a tag and uploads a configuration and firmware file to it through
 * a request-and-confirm protocol over notifications. ScanForDeviceAsync finds the device; Connect
 * opens the data-transfer service and subscribes to the read characteristic; WriteConfig builds
 * the binary file, checks its address range and sends the opcode 0x02 start message. The device's
 * replies arrive in OnBleReadValueUpdated and ProcessBleAppData: a 0x03 reply starts WriteFile,
 * which streams packets, waits for a 0x07 confirmation after each report step and ends with an
 * 0x08/0x09 exchange. WriteConfig only polls the shared fields finished and writeResult, and every
 * write records lastWrite so both sides can time out after ten seconds without a write. Reset
 * clears this per-write state, including writingToFlash, which is false once a transfer has ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Plugin.BLE;
using Microsoft.Extensions.Configuration;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.Exceptions;
using Plugin.BLE.Abstractions.EventArgs;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Logging;
using DorvoRix.Utils;
using Enrollment.Services.BLE;
using Plugin.BLE.Abstractions.Extensions;

namespace Enrollment.Models.BLE {
    public class BleConnectionManager : IBleConnectionManager
    {
        /// <summary>
        /// The tag exposes one data-transfer service with a notifying read characteristic and a
        /// write characteristic; Connect looks up all three by these UUIDs.
        /// </summary>
        private static readonly string _bleDataTransferServiceID = "0000ffd0-0000-1000-8000-00805f9b34fb";
        private static readonly string _bleDataReadServiceCharacteristicID = "0000ffd1-0000-1000-8000-00805f9b34fb";
        private static readonly string _bleDataWriteServiceCharacteristicID = "0000ffd2-0000-1000-8000-00805f9b34fb";

        /// <summary>
        /// WriteFile asks for a confirmation after every twelfth packet; PacketSize cancels out in
        /// CalcReportStepsBlockSize, so only this count sets the spacing.
        /// </summary>
        private static readonly int PacketsPerReport = 12;
        protected static readonly int PacketSize = 16;
        /* Ticks in 30 seconds */
        private const long ThirtySecondsInNanoSecond = 300000000;
        /* Ticks in 10 seconds */
        private const long TenSecondsInNanoSecond = 100000000;

        private readonly IDevicePermissionService permissionService;
        private readonly ILogService logService;

        /* Write results */
        private int? previousOptCode;
        /// <summary>
        /// confirmed is set by a 0x07 reply with status 0, flashWriteEnd by a 0x09 reply, and
        /// finished by WriteFile once the whole transfer is done, which is what WriteConfig waits
        /// for.
        /// </summary>
        private bool confirmed;
        private bool flashWriteEnd;
        private bool finished;
        /// <summary>
        /// Built in WriteConfig and read again by ProcessBleAppData when the device answers with
        /// 0x03.
        /// </summary>
        private BinaryFile dataFile;
        /// <summary>
        /// Raw bytes of the last notification, used to drop a notification identical to the one
        /// before it.
        /// </summary>
        private List<int> previousReadValue = new List<int>();
        /// <summary>
        /// Set only on error paths; once it has a value, WriteConfig stops waiting and returns it.
        /// </summary>
        private WriteResult? writeResult;
        /// <summary>
        /// Ticks of the most recent outgoing write, the reference point for every ten-second
        /// timeout.
        /// </summary>
        private long lastWrite;
        /* Is writing to the flash or updating the device firmware */
        private bool writingToFlash = true;

        public double PercentageDone { get; private set; }
        public bool IsScanning { get; private set; }
        public bool IsWriting { get; private set; }

        /// <summary>
        /// Non-null from a successful Connect until Reset; Disconnect and WriteConfig also check
        /// its State.
        /// </summary>
        private IDevice connectedDevice;

        private IService dataTransferService;

        private ICharacteristic readCharacteristic;

        private ICharacteristic writeCharacteristic;

        private readonly IAdapter adapter = CrossBluetoothLE.Current.Adapter;

        public BleConnectionManager(IDevicePermissionService permissionService, ILogService logService)
        {
            this.permissionService = permissionService;
            this.logService = logService;
        }

        /* Cancels all ongoing operations, such as Scanning or the disconnect part of a write */
        public async Task Cancel()
        {
            // Scanning is stopped on the main thread, but an active connection is left alone while
            // a write runs, because WriteConfig disconnects on its own when it ends.
            if (adapter.IsScanning)
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await adapter.StopScanningForDevicesAsync();
                });
            if (connectedDevice != null && !IsWriting) await Disconnect();
        }

        public async Task<bool> HasPermissionsAsync()
        {
            // Platform-specific android and ios implementation permissions use the LocationWhenInUse permission.
            var locationWhenInUsePermission = await permissionService.CheckPermissionGranted(new Permissions.LocationWhenInUse());            
            return locationWhenInUsePermission;
        }

        public bool IsBluetoothOn()
        {
            // TurningOn counts as on, so a caller can go ahead while the radio is still starting.
            if (CrossBluetoothLE.Current.State != BluetoothState.On && CrossBluetoothLE.Current.State != BluetoothState.TurningOn)
                return false;

            return true;
        }

        public async Task<IDevice> ScanForDeviceAsync(string deviceId, int scanTimeMillis = 15000, ScanMode scanMode = ScanMode.LowLatency)
        {
            try
            {
                IsScanning = true;
                IDevice device = null;
                // The scan timeout bounds the polling loop below, so it ends even when no device
                // matches.
                adapter.ScanTimeout = scanTimeMillis;
                adapter.ScanMode = scanMode;
                adapter.DeviceDiscovered += (s, a) =>
                {
                    // Match rule: the device Id string with the leading "00000000-0000-0000-0000-"
                    // removed, for example "aabbccddeeff", must appear inside deviceId, compared
                    // case-insensitively.
                    if (deviceId.ToLowerInvariant().Contains(a.Device.Id.ToString().Replace("00000000-0000-0000-0000-", "").ToLowerInvariant()))
                        device = a.Device;
                };
                // Not awaited, so the loop can poll every 100 ms until either a match is found or
                // the adapter stops scanning after the timeout.
                adapter.StartScanningForDevicesAsync();
                while (adapter.IsScanning && device == null)
                {
                    await Task.Delay(100);
                }
                // Once a match is found early, the scan is stopped and there is a short pause
                // before returning; a null result means nothing matched.
                if (adapter.IsScanning)
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await adapter.StopScanningForDevicesAsync();
                    });
                    await Task.Delay(100);
                }
                return device;
            }
            finally
            {
                IsScanning = false;
            }
        }
        public async Task<ConnectResult> Connect(IDevice device)
        {
            // Forces the BLE transport and makes a direct connection attempt rather than an
            // auto-connect that waits in the background.
            var p = new ConnectParameters(forceBleTransport: true, autoConnect: false);
            /* Trying to connect */
            try
            {
                if (adapter.IsScanning)
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await adapter.StopScanningForDevicesAsync();
                    });
                }
                // A 200 ms pause between stopping the scan and connecting.
                await Task.Delay(200);
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    try
                    {
                        // Connection failures are rethrown, so the outer handler logs them and
                        // reports a connect failure.
                        await adapter.ConnectToDeviceAsync(device, p);
                    }
                    catch (DeviceConnectionException)
                    {
                        // could not connect to device
                        throw;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                });
            }
            catch (Exception e){
              // Any failure while stopping the scan or connecting is logged with the device id and
              // reported as ConnectResult.Connect, without a disconnect since no connection was
              // made.
              var props = logService.DefaultProperties("BLECONMAN0001", "Failed to connect to device");
              if(device!=null) props.Add("DeviceId", device.Id.ToString());
              logService.LogError(e, props);
              // Failures of the connect call itself, or of stopping the scan, end up
              // here.
              return ConnectResult.Connect;
            }

            /* Trying to get the service */
            try
            {
                // A failed or null service lookup disconnects and reports DataTransferService, so
                // no half-open connection is left behind.
                var service = await device.GetServiceAsync(Guid.Parse(_bleDataTransferServiceID));
                dataTransferService = service;
            }
            catch (Exception e)
            {
                var props = logService.DefaultProperties("BLECONMAN0002", "Failed to get service from device");
                if(device!=null) props.Add("DeviceId", device.Id.ToString());
                logService.LogError(e, props);
                await Disconnect();
                return ConnectResult.DataTransferService;
            }
            if (dataTransferService == null)
            {
                await Disconnect();
                return ConnectResult.DataTransferService;
            }

            /* Getting the two characteristics for read and write */
            readCharacteristic = await dataTransferService.GetCharacteristicAsync(Guid.Parse(_bleDataReadServiceCharacteristicID));
            writeCharacteristic = await dataTransferService.GetCharacteristicAsync(Guid.Parse(_bleDataWriteServiceCharacteristicID));

            // Both characteristics must exist, the read one must be readable and the write one
            // writable; otherwise the device is disconnected.
            if (readCharacteristic == null || writeCharacteristic == null || readCharacteristic.CanRead == false || writeCharacteristic.CanWrite == false)
            {
                await Disconnect();
                return ConnectResult.ReadWriteCharacteristics;
            }

            // Writes do not wait for a BLE-level acknowledgement; the protocol confirms progress
            // through 0x07 and 0x09 notifications instead.
            writeCharacteristic.WriteType = CharacteristicWriteType.WithoutResponse;

            // The handler is attached and connectedDevice stored before updates start, so the
            // first notification is not missed and the handlers can see the device.
            readCharacteristic.ValueUpdated += async (s, a) => await OnBleReadValueUpdated(s, a);
            /* Keep the connected device */
            connectedDevice = device;
            await readCharacteristic.StartUpdatesAsync();
            return ConnectResult.Success;
        }
        public async Task<bool> Disconnect()
        {
          // No device, or one that is already disconnected, counts as a successful disconnect.
          if (connectedDevice == null || connectedDevice.State == DeviceState.Disconnected) return true;

          try {
            var adapter = CrossBluetoothLE.Current.Adapter;
            // Notifications are stopped and the service disposed before the adapter disconnects;
            // the fields themselves are only cleared by Reset.
            if(readCharacteristic != null) await readCharacteristic.StopUpdatesAsync();
            if(dataTransferService != null) dataTransferService.Dispose();
            
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
              await adapter.DisconnectDeviceAsync(connectedDevice);
            });
            return true;
          } catch (Exception) {
            // Any failure along the way is reported as false rather than thrown.
            return false;
          }

        }

        /* Resets the state of the connection */
        public void Reset()
        {
            // Returns to the state right after construction; writingToFlash goes back to true
            // because ProcessBleAppData ignores protocol messages while it is false.
            connectedDevice = null;
            readCharacteristic = null;
            writeCharacteristic = null;
            previousReadValue.Clear();
            previousOptCode = null;
            writingToFlash = true;
            confirmed = false;
            flashWriteEnd = false;
            dataFile = null;
            finished = false;
            writeResult = null;
            PercentageDone = 0;
        }

        /* Writes the configuration and firmware to the tag */
        public async Task<WriteResult> WriteConfig(BleConfig config)
        {
            try {
              // IsWriting is raised first so Cancel will not disconnect during the write; the
              // finally block clears it on every return path.
              IsWriting = true;
              /* If there's no bluetooth connection, return a failed write */
              if (connectedDevice == null || connectedDevice.State == DeviceState.Disconnected) return WriteResult.NotConnected;

              // At least one of Data or FirmwareData must be present.
              if (config == null || (config.Data == null && config.FirmwareData == null)) return WriteResult.InvalidData;

              var builder = new TagConfigCreator();
              builder.SetFileName(config.FileName);
              builder.SetFile(config.Data);
              builder.SetFirmwareName(config.FirmwareName);
              builder.SetFirmWare(config.FirmwareData);
              // The generated file is kept in dataFile, because the packets are only sent later,
              // when the device answers with 0x03.
              dataFile = builder.GenerateFile(false);
              /* Check we will not overwrite the bootloader section OR write past section A */
              var addrAndLength = ByteHelper.GetAddrAndLength(ByteHelper.StringBytes((ByteHelper.BytesToHex(dataFile.Content)).ToUpperInvariant()));
              // Example: address 24576 with length 8192 ends at 32768 and passes; a section ending
              // at or past 262144 (256 KiB), or starting at or below 20480 (20 KiB), is rejected.
              if (addrAndLength[0] + addrAndLength[1] >= 2 * 128 * 1024 || addrAndLength[0] <= 20 * 1024)
              {       
                  await Disconnect();
                  return WriteResult.InvalidData;
              }
              /* Begin the writing process by transmitting the section address and size for Section A */
              var data = BleProtocol.GetMessageData(0x02, addrAndLength);
              byte[] toWrite = ByteHelper.ToByteArray(data);

              /* Its important to keep track of the time when a write occurs to detect a communication failure */
              lastWrite = System.DateTime.Now.Ticks;
              // If the 0x02 start message cannot be written, the result is CommunicationError.
              if (await MainThread.InvokeOnMainThreadAsync<bool>(async () =>
              {
                  try
                  {
                      return await writeCharacteristic.WriteAsync(toWrite);
                  }
                  catch (Exception e)
                  {
                    var props = logService.DefaultProperties("BLECONMAN0004", "Failed to write to device");
                    if(connectedDevice != null) props.Add("DeviceId", connectedDevice.Id.ToString()); 
                    logService.LogError(e, props);
                    return false;
                  }
              }))
              {
                // The rest of the transfer is driven by notifications; this loop only waits, and
                // 100000000 ticks is ten seconds since the last write of either side.
                while (!finished && !writeResult.HasValue)
                  {
                      await Task.Delay(100);
                      /* If we havent written anything in a while, exit the operation with a timeout error. */
                      if (System.DateTime.Now.Ticks - lastWrite > TenSecondsInNanoSecond)
                      {
                          await Disconnect();
                          return WriteResult.CommunicationError;
                      }
                  }
                  /* Completion of the operation with an error or success are handled here. */
                  if (writeResult != null)
                  {
                      // An error result recorded by the notification handlers takes priority over
                      // success.
                      await Disconnect();
                      return writeResult.Value;
                  }
              }else{
                  return WriteResult.CommunicationError;
              }
              // Reached only when finished was set and no error was recorded.
              await Disconnect();
              return WriteResult.Success;
            } finally {
              IsWriting = false;
            }
                
        }

        /* This is invoked whenever the DAT_CHAR characteristic is read from the device OR a notify is received */
        private async Task OnBleReadValueUpdated(object sender, CharacteristicUpdatedEventArgs e)
        {
            var newValue = new List<int>();
            /* Convert the result into a list */
            foreach (byte b in e.Characteristic.Value)
            {
                // Masks each byte to the 0 to 255 range.
                newValue.Add(b & 0xFF);
            }
            if (newValue.Count > 0)
            {
                /* If this is our first read, or this is different from the last read. */
                if (previousReadValue.Count == 0 || !newValue.SequenceEqual(previousReadValue))
                {
                    // The full raw frame is copied before parsing, because message is the same
                    // list as newValue and loses its first two bytes below.
                    previousReadValue.Clear();
                    previousReadValue.AddRange(newValue);
                    var message = newValue;
                    if (message.Count >= 2)
                    {
                        // Frame layout is opcode, length, payload; for example [0x07, 0x01, 0x00]
                        // gives opcode 7, length 1 and payload [0].
                        int code = message[0];
                        previousOptCode = code;
                        message.RemoveAt(0);
                        // A frame whose length byte is larger than the bytes left is dropped, and
                        // any bytes beyond the length are ignored.
                        var length = message[0];
                        message.RemoveAt(0);
                        /* Only process the message if the length matches */
                        if (length <= message.Count)
                            await ProcessBleAppData(message.GetRange(0, length), code);
                    }
                }
            }
        }
          
        private async Task ProcessBleAppData(List<int> payload, int opcode)
        {
            // Every handled opcode acts only while writingToFlash is true; unknown opcodes are
            // ignored.
            switch (opcode)
            {
                case 0x07:
                    if (writingToFlash)
                    {
                        // An empty payload counts as status 0, that is, a confirmation.
                        int status = 0;
                        if (payload != null && payload.Count > 0)
                            status = payload[0];
                        // Status values outside 0 to 3 are ignored, so WriteFile keeps waiting
                        // until its timeout.
                        switch (status)
                        {
                            case 0:
                                // OK
                                confirmed = true;
                                break;
                            case 1:
                                await StopFlashWriteDueToBleError(WriteResult.CommunicationError);
                                break;
                            case 2:
                                await StopFlashWriteDueToBleError(WriteResult.CorruptData);
                                break;
                            case 3:
                                await StopFlashWriteDueToBleError(WriteResult.CommunicationError);
                                break;
                        }
                    }
                    break;
                // 0x09 ends the final wait in WriteFile.
                case 0x09:
                    if (writingToFlash)
                    {
                        flashWriteEnd = true;
                    }
                    break;
                // 0x03 means the device is ready for data; the whole transfer then runs inside
                // this notification handler.
                case 0x03:
                        if (writingToFlash)
                        {
                            if (dataFile == null)
                            {
                                await StopFlashWriteDueToBleError(WriteResult.InvalidData);
                                break;
                            }
                            // The same conversion WriteConfig used to read the address and length.
                            var writeData = ByteHelper.StringBytes((ByteHelper.BytesToHex(dataFile.Content)).ToUpperInvariant());
                            
                            await WriteFile(writeData);
                        }
                    break;
            }
        }
        
        // Writes the data file to the device in packets
        private async Task WriteFile(int[] data)
        {
          // Progress steps are counted over the file strings, while the loop walks the packets
          // built from them.
          List<int[]> file_strings = BleProtocol.ConvertBinIntoPackets(data);
          List<int> reportSteps = CalcReportStepsBlockSize(file_strings.Count);
          List<List<int>> packets = BleProtocol.Bin2packets(file_strings, 0);

          for (int fileStringIndex=0; fileStringIndex < packets.Count; fileStringIndex++) {
            // writingToFlash turns false when an error handler has stopped the transfer.
            if (!writingToFlash) {
              await Disconnect();
              return;
            }

            if (await WriteData(packets[fileStringIndex], false) == false)
            {
              writingToFlash = false;
              await Disconnect();
              return;
            } else if (reportSteps.Count > 0 && fileStringIndex == reportSteps[0]) {
              reportSteps.RemoveAt(0);
              // Integer arithmetic truncates before the conversion to double: index 24 of 40 gives
              // 2400 / 40 = 60.
              double percentage = fileStringIndex*100/file_strings.Count;
              PercentageDone = percentage;

              // Cleared before the 0x06 request so that only a fresh 0x07 reply counts.
              confirmed = false;
              
              List<int> optMessage = BleProtocol.GetMessageData(0x06);
              // When the last opcode was 0x07, the duplicate filter is reset so the next identical
              // 0x07 reply is not dropped.
              if(await WriteData(optMessage, (previousOptCode.HasValue && previousOptCode.Equals(0x07))) == false) 
              {
                writingToFlash = false;
                await Disconnect();
                return;
              }

              // Wait for OTP confirmation
              while (!confirmed) {
                // The timeout counts from the 0x06 write, because WriteData updated lastWrite.
                if(System.DateTime.Now.Ticks - lastWrite > TenSecondsInNanoSecond){
                    /* Set the result to timeout. */
                    writingToFlash = false;
                    await Disconnect();
                    writeResult = WriteResult.CommunicationError;
                    return;
                }
                if(!writingToFlash){
                  await Disconnect();
                  return;
                }                
                await Task.Delay(10);
              }
              confirmed = false;
            }
          }
          // After all packets, 0x08 announces the end and the code waits for the device's 0x09.
          List<int> flashDoneMessage = BleProtocol.GetMessageData(0x08);
          flashWriteEnd = false;
          if(await WriteData(flashDoneMessage, false) == false) 
          {
            writingToFlash = false;
            await Disconnect();
            return;
          }

          /* Wait for the write confirmation */
          while (!flashWriteEnd)
          {
              // This timeout returns without setting writeResult; WriteConfig's own loop sees the
              // same old lastWrite and reports CommunicationError.
              if(System.DateTime.Now.Ticks - lastWrite > TenSecondsInNanoSecond){
                  /* set the result to timeout.. */
                  writingToFlash = false;
                  await Disconnect();       
                  return;
              }
              if (!writingToFlash){
                writingToFlash = false;
                await Disconnect();
                return;
              }
              await Task.Delay(100);
          }
          // finished is set only here, which is what lets WriteConfig return Success.
          flashWriteEnd = false;
          writingToFlash = false;
          finished = true;
          await Disconnect();
              
        }

        private async Task<bool> WriteData(List<int> data, bool resetPrevious)
        {
          // Clears the duplicate filter so a reply identical to the previous one is still
          // processed.
          if (resetPrevious)
          {
            previousOptCode = null;
            previousReadValue.Clear();
          }
          // Each write restarts the ten-second timeout windows.
          lastWrite = System.DateTime.Now.Ticks;
          if (await MainThread.InvokeOnMainThreadAsync(async () =>
          {
            try
            {
              return await writeCharacteristic.WriteAsync(ByteHelper.ToByteArray(data));
            }
            catch (Exception e)
            {
              var props = logService.DefaultProperties("BLECONMAN0003", "Failed to write to device");
              if(connectedDevice!=null) props.Add("DeviceId", connectedDevice.Id.ToString());
              logService.LogError(e, props);
              return false;
            }
          })) return true;
          else
          {
            // A failed write disconnects; callers then also turn off writingToFlash.
            await Disconnect();
            return false;
          }
        }

        // Considering packetsPerReport per step, calc the block size
        private List<int> CalcReportStepsBlockSize(int count)
        {
          // i * 16 % 192 is zero exactly when i is a multiple of 12, and the loop stops six short
          // of count; for example count 40 gives [12, 24], and count 17 gives no steps, so no
          // confirmation is requested before the end.
          var reportSteps = new List<int>();
          for (int i = 1; i < (count - 5); i++) {
            if ((i*PacketSize)%(PacketsPerReport*PacketSize) == 0) {
              reportSteps.Add(i);
            }
          }
        return reportSteps;
    }

    private async Task StopFlashWriteDueToBleError(WriteResult result)
    {
      // writeResult is set first so WriteConfig returns this error; clearing writingToFlash makes
      // the waits in WriteFile stop.
      writeResult = result;
      await Disconnect();
      writingToFlash = false;
    }
  }
}
