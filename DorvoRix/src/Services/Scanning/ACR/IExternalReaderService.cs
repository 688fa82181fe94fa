/*
 * External NFC reader contract: scan for a reader, connect to it, wake it, open and end a tag
 * session, and exchange data as bytes or strings. Detected tags arrive through ReaderDetectedNFC,
 * and the current tag is held in CardInField. Model, SerialNumber and Firmware describe the
 * reader, and the battery values are nullable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorvoRix.Services.Scanning.ACR
{
    public interface IExternalReaderService
    {
        bool IsConnectedToReader { get; }
        bool IsConnectedToCard { get; }

        Task<List<string>> ScanForReaders();
        void StopScanForReaders();

        Task Connect(string device);

        void DisconnectReader();

        void ReadAntennaFieldStatus();
        Task WakeUp();

        event EventHandler<RalnonoExternalNfcTag> ReaderDetectedNFC;
        event EventHandler<ReaderDriverState> ReaderStatusChanged;
        event EventHandler<int> BatteryStatusChanged;

        Task<bool> StartTagSession();

        Task EndTagSession();

        Task<byte[]> HardTransmit(string inputData);
        Task<byte[]> SendData(byte[] inputData);
        Task<byte[]> SendData(string inputData);
        Task DisconnectTag();

        RalnonoExternalNfcTag CardInField { get; set; }

        string Model { get; set; }

        string SerialNumber { get; set; }

        string Firmware { get; set; }

        int? BatteryLevel();
        int? BatteryStatus();
        bool IsReaderStandby();
    }
}
