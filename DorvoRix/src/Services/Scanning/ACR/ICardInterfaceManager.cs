/*
 * Low-level card reader contract: lists readers, starts one by device id, sends raw bytes, powers
 * the card on and off, controls polling and queries device info. Results also arrive through
 * events for card placement and removal, APDU and ATR responses, battery, card status and reader
 * state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorvoRix.Services.Scanning.ACR
{
    public interface ICardInterfaceManager
    {
        Task<List<string>> GetCardReaders();

        Task StartCardReaderAsync(string deviceId);
        void StopCardReaderAsync();

        Task<byte[]> TransmitAsync(byte[] inputData);

        void PowerOnCard();
        void PowerOffCard();

        void StopPolling();

        void StartPolling();

        void ReadAntennaFieldStatus();

        bool GetDeviceInfo(int infoId);

        void DisconnectReader();

        event EventHandler CardPutInField;
        event EventHandler CardRemovedFromField;
        event EventHandler<byte[]> CardApduResponse;
        event EventHandler<string> CardAtrResponse;
        event EventHandler<int> BatteryLevelChanged;
        event EventHandler<int> BatteryStatusChanged;
        event EventHandler<int> CardStatusChanged;
        event EventHandler<ReaderDriverState> ReaderStatusChanged;
        /// <summary>
        /// Carries the int info id, as passed to GetDeviceInfo, paired with its string value.
        /// </summary>
        event EventHandler<(int deviceInfoId, string deviceInfo)> DeviceInfoAvailable;
    }
}
