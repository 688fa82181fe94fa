/*
 * Writes a BLE configuration, made of a settings file and firmware, to a device over NFC and
 * reports progress and outcome. WriteConfigAsync builds the binary image and asks the device for
 * its active firmware and settings values via GetActiveConfig. If these already match it skips the
 * write; otherwise it runs WriteFlash, which sends a begin command, the data packets and an end
 * command. Every exchange goes through SendData, which fragments large messages, and
 * SendPlainData, which adds a four-byte prefix. ProcessResponse and ProcessBleAppData map reply
 * bytes to NfcWriteResponse values. When the device reports an unfinished write, ProcessBleAppData
 * stores the resume point in the broken_dwn fields, which WriteFlash then uses to continue.
 */
using Enrollment.Models.BLE;
using Enrollment.Models.NFC;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.Services.Logging;
using DorvoRix.Services.Scanning;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Enrollment.Services.NFC
{
    public class NfcConfigWriterService : INfcConfigWriterService
    {
        public static string DATEFORMAT = "HH:mm:ss.F";

        public double PercentageDone { get; private set; }
        public NfcWriteStatus WriteStatus { get; private set; }

        private readonly ILogService logService;
        private readonly IExternalReaderService externalReaderService;

        private const int FILE_SHIFT = 4; // CAN NOT BE 0
        /// <summary>
        /// Relative address reported by the device for an interrupted write; WriteFlash adds it to
        /// FILE_SHIFT as the offset at which packets are built.
        /// </summary>
        private int broken_dwn_relative_addr;
        /// <summary>
        /// Number of packets the device already holds from an interrupted write; it is passed to
        /// Bin2packets and counted as done in PercentageDone.
        /// </summary>
        private int broken_dwn_unfinished_packet_counter;

        /// <summary>
        /// Dependencies come from App.ServiceProvider, and GetRequiredService throws if either is
        /// not registered.
        /// </summary>
        public NfcConfigWriterService()
        {
            logService = App.ServiceProvider.GetRequiredService<ILogService>();
            externalReaderService = App.ServiceProvider.GetRequiredService<IExternalReaderService>();
        }

        public async Task<NfcWriteResponse> WriteConfigAsync(BleConfig config, INfcTag tag, bool resetRequired)
        {
            Log("reset required is " + resetRequired);
            // Progress and resume state are reset first so values from a previous write cannot
            // shift this one.
            PercentageDone = 0;
            WriteStatus = NfcWriteStatus.Ready;
            broken_dwn_unfinished_packet_counter = 0;
            broken_dwn_relative_addr = 0;
            TagConfigCreator creator = new TagConfigCreator();
            creator.SetFileName(config.FileName);
            creator.SetFile(config.Data);

            creator.SetFirmwareName(config.FirmwareName);
            creator.SetFirmWare(config.FirmwareData);

            BinaryFile file = creator.GenerateFile(true);
            string cardFile = ByteHelper.BytesToHex(file.Content);
            int[] bin = ByteHelper.StringBytes(cardFile.ToUpperInvariant());
            // The uppercase hex string of the generated file becomes an int array;
            // GetAddrAndLength derives from it the parameters sent with the begin command.
            int[] addrLen = ByteHelper.GetAddrAndLength(bin);

            var config_info = await GetActiveConfig(tag);
            // GetActiveConfig returns null when the tag does not answer with a config response,
            // and the write is then not attempted.
            if (config_info == null)
            {
                Log("Failed to get active config");
                return NfcWriteResponse.FlashWriteCommunicationError;
            }
            // A target value that is not set counts as a match; for example, with Crc unset and
            // FirmwareVersion 5, a device reporting firmware 5 returns AlreadyInstalled whatever
            // its settings value.
            if ((!config.Crc.HasValue || config_info.Settings == config.Crc) && (!config.FirmwareVersion.HasValue || config_info.Firmware == config.FirmwareVersion))
            {
                Log("New config is already installed on device");
                return NfcWriteResponse.AlreadyInstalled;
            }

            Log($"current crc: {config_info.Settings} -> target crc: {config.Crc}");
            Log($"current firmware: {config_info.Firmware} -> target firmware: {config.FirmwareVersion}");

            // resetRequired is inverted into retry: when a reset is required, an unfinished write
            // on the device is ended and restarted, otherwise it is resumed.
            var data = await WriteFlash(bin, tag, file, addrLen, !resetRequired);
            return data;
        }

        /// <summary>
        /// Returns null unless the reply is a config response, which includes a null or empty
        /// reply. The last four raw bytes are read as two little-endian values; trailing bytes 01
        /// 02 34 12 give firmware 0x0201 = 513 and settings 0x1234 = 4660.
        /// </summary>
        public async Task<TagConfigInfo> GetActiveConfig(INfcTag tag)
        {
            var msg = NfcProtocol.GetMessageData(0x31);
            var responseData = await SendData(msg, tag);

            NfcWriteResponse response = ProcessResponse(responseData);
            if (response == NfcWriteResponse.NfcStatus)
            {
                string[] hexArray = ByteHelper.BytesToHexArray(responseData);
                int firm = int.Parse(hexArray[hexArray.Length - 3] + hexArray[hexArray.Length - 4], System.Globalization.NumberStyles.HexNumber);
                int settings = int.Parse(hexArray[hexArray.Length - 1] + hexArray[hexArray.Length - 2], System.Globalization.NumberStyles.HexNumber);

                return new TagConfigInfo { Firmware = firm, Settings = settings };
            }
            return null;
        }

        private async Task<NfcWriteResponse> WriteFlash(int[] binary, INfcTag tag, BinaryFile dataFile, int[] parameters, bool retry = false)
        {
            // Set just before the end command is sent; after that point the catch block reports
            // any exception as FlashEnd instead of ConnectionLost.
            bool writeEndSent = false;
            try
            {
                WriteStatus = NfcWriteStatus.Writing;
                Log("Sending begin write request");


                // begin write
                List<int> data = BleProtocol.GetMessageData((int)BleAppOpcode.WRITE_BEGIN_CMD, parameters, 1);
                byte[] responseData = await SendData(data, tag);
                if (responseData == null)
                {
                    Log("Failed to get begin write response");
                    return NfcWriteResponse.FlashWriteCommunicationError;
                }
                NfcWriteResponse response = ProcessResponse(responseData);
                // FlashBegin goes straight on to the packets. FlashWriteAlreadyInProgress with
                // retry false sends the end command, clears the resume fields and resends begin,
                // which must then answer FlashBegin. With retry true, the resume fields set while
                // parsing the reply are kept. Every other response ends the write.
                if (response != NfcWriteResponse.FlashBegin)
                {
                    if (response == NfcWriteResponse.FlashWriteAlreadyInProgress)
                    {
                        Log("Write already in Progress!");
                        if (!retry)
                        {
                            Log("Resetting to start from scratch");
                            List<int> msg = NfcProtocol.GetMessageData((int)BleAppOpcode.FLASH_MGMT_END_CMD);
                            byte[] m_data = await SendData(msg, tag);
                            response = ProcessResponse(m_data);
                            broken_dwn_unfinished_packet_counter = 0;
                            broken_dwn_relative_addr = 0;

                            if (response != NfcWriteResponse.FlashEnd)
                            {
                                return response;
                            }

                            Log("Sending begin write request");
                            responseData = await SendData(data, tag);
                            response = ProcessResponse(responseData);
                            if (response != NfcWriteResponse.FlashBegin)
                            {
                                return response;
                            }
                        }
                        else
                        {
                            Log("RESUMING WRITE!");
                            WriteStatus = NfcWriteStatus.Resuming;
                        }
                    }
                    else
                    {
                        return response;
                    }
                }

                // Packets are cut to MaxPayloadSize and start at FILE_SHIFT plus the resume
                // address; when not resuming, that address is 0 and only FILE_SHIFT applies.
                List<int[]> pack_bin = BleProtocol.ConvertBinIntoPackets(binary, MaxPayloadSize(), FILE_SHIFT + broken_dwn_relative_addr);
                List<List<int>> packets = BleProtocol.Bin2packets(pack_bin, broken_dwn_unfinished_packet_counter);

                int i = 0;
                int nrRetries = 0;

                // i advances only on FlashWriteStatusOk. FlashWriteNotFinished resends the same
                // packet after a delay, while FlashWriteFileCorruptError does so only while
                // nrRetries is below 5. nrRetries is reset after each accepted packet, and any
                // other reply returns at once.
                while (i < packets.Count)
                {
                    Log($"Sending packet {i} out of {packets.Count}");
                    byte[] packet = await SendData(packets[i], tag);
                    response = ProcessResponse(packet);

                    if (response == NfcWriteResponse.FlashWriteNotFinished || (response == NfcWriteResponse.FlashWriteFileCorruptError && nrRetries < 5))
                    {
                        nrRetries++;
                        Log($"{response} - waiting 500 milliseconds before trying again {nrRetries + 1}/5");
                        await Task.Delay(200);
                    }
                    else if (response != NfcWriteResponse.FlashWriteStatusOk)
                    {
                        Log($"Write failed with response {response} after {nrRetries} retries");
                        return response;
                    }
                    else
                    {
                        // Computed before i is incremented. With 10 resumed and 40 new packets,
                        // the first accepted packet gives 10/50 = 20% and the last gives 49/50 =
                        // 98%; 100 is set only after the end command.
                        PercentageDone = ((double)(broken_dwn_unfinished_packet_counter + i) / (packets.Count + broken_dwn_unfinished_packet_counter)) * 100f;
                        i++;
                        nrRetries = 0;
                        await Task.Delay(100);
                    }
                }

                Log("Sending write end request");

                // end write
                writeEndSent = true;
                List<int> transceiveBuff = NfcProtocol.GetMessageData((int)BleAppOpcode.FLASH_MGMT_END_CMD);
                byte[] transceiveData = await SendData(transceiveBuff, tag);
                response = ProcessResponse(transceiveData);

                PercentageDone = 100;

                Log($"Write ended with response: {response}");
                return response;
            }
            catch (Exception e)
            {
                Log(e.Message + " - " + e.StackTrace);

                // Exceptions whose message contains "lost" are not sent to the error log but are
                // still mapped to a result below.
                if (!e.Message.Contains("lost"))
                {
                    logService.LogError(e, logService.DefaultProperties("NFCCONFIGSERV0001", "Failed writing config"));
                }
                if (writeEndSent)
                {
                    Log("Exception caught after write end was sent, assuming successful write!");
                    return NfcWriteResponse.FlashEnd;
                }
                else
                {
                    Log("write failed");
                    WriteStatus = NfcWriteStatus.ConnectionLost;
                    return NfcWriteResponse.ConnectionLost;
                }
            }
        }

        /// <summary>
        /// The input is copied, so the caller's list is not changed by the fragmenting below. A
        /// message that fits KcsLen is sent as is. Larger ones go out in NFC_DATA_BIGDATA fragments
        /// of KcsLen - 2 values each, whose replies are ignored; an empty NFC_DATA_BIGDATA message
        /// follows, and its reply is returned. With a card connected (KcsLen 227), 500 values go
        /// out as fragments of 225, 225 and 50, then the empty message.
        /// </summary>
        public async Task<byte[]> SendData(List<int> inBuff, INfcTag tag)
        {
            List<int> msg = new List<int>();

            foreach (int d in inBuff)
            {
                msg.Add(d);
            }

            if (msg.Count <= KcsLen())
            {
                return await SendPlainData(msg, tag);
            }
            //Message to big, split it up
            while (msg.Count > 0)
            {
                int data_len = KcsLen() - 2;
                if (data_len > msg.Count)
                {
                    data_len = msg.Count;
                }
                int[] dataFragm = new int[data_len];
                for (int j = 0; j < data_len; j++)
                {
                    dataFragm[j] = msg[0];
                    msg.RemoveAt(0);
                }
                List<int> toSend = NfcProtocol.GetMessageData((int)BleAppOpcode.NFC_DATA_BIGDATA, dataFragm);
                await Task.Delay(100);
                await SendPlainData(toSend, tag);
            }
            List<int> data = NfcProtocol.GetMessageData((int)BleAppOpcode.NFC_DATA_BIGDATA);
            return await SendPlainData(data, tag);
        }

        /// <summary>
        /// Returns null without transmitting when the list exceeds KcsLen, and ProcessResponse
        /// reads that null as a failure. Each Insert at index 0 puts its byte in front of the
        /// previous one, so the final prefix is 00 D0 00 00. The caller's list itself is modified.
        /// </summary>
        protected async Task<byte[]> SendPlainData(List<int> data, INfcTag tag)
        {
            if (data.Count > KcsLen())
            {
                return null;
            }
            data.Insert(0, 0);
            data.Insert(0, 0);
            data.Insert(0, 0xD0);
            data.Insert(0, 0);


            return await tag.TransceiveAsync(ByteHelper.ToByteArray(data));
        }

        private NfcWriteResponse ProcessResponse(byte[] responseData)
        {
            // An empty reply counts as ConnectionLost while an external reader is connected, and
            // as an unknown error otherwise.
            if (responseData == null || responseData.Length == 0)
            {
                if (externalReaderService.IsConnectedToReader)
                {
                    return NfcWriteResponse.ConnectionLost;
                }

                Log("NFC---------------------------- RESPONSE data is null or 0 ----> FlashWriteUnknownError");
                return NfcWriteResponse.FlashWriteUnknownError;
            }

            List<int> mtemp = new List<int>();
            foreach (byte rb in responseData)
            {
                mtemp.Add(rb & 0xFF);
            }

            Log("NFC---------------------------- RESPONSE data: " + string.Join(" - ", mtemp));

            if (mtemp.Count > 0)
            {
                List<int> msg = mtemp;
                // The first byte is the opcode and the second the payload length; [op, 3, a, b, c,
                // d] yields the payload [a, b, c]. A reply shorter than its stated length falls
                // through to FlashWriteUnknownError.
                if (msg.Count >= 2)
                {
                    int opcode = msg[0];
                    msg.RemoveAt(0);
                    int length = msg[0];
                    msg.RemoveAt(0);
                    if (length <= msg.Count)
                    {
                        // We can process message
                        return ProcessBleAppData(msg.GetRange(0, length), opcode);
                    }
                }
            }
            else
            {
                Log("NFC---------------------------- ignoring update because mtemp count = " + mtemp.Count);
            }

            return NfcWriteResponse.FlashWriteUnknownError;
        }

        /// <summary>
        /// The first payload byte is the status code, and an empty payload is read as code 0.
        /// Unlisted codes give FlashWriteUnknownError, while unlisted opcodes give UnknownStatus.
        /// </summary>
        private NfcWriteResponse ProcessBleAppData(List<int> payload, int opcode)
        {
            switch ((BleAppOpcode)opcode)
            {
                case BleAppOpcode.FLASH_MGMT_END_RSP:
                    Log("NFC---------------------------- Received flash_end_rsp");
                    return NfcWriteResponse.FlashEnd;

                case BleAppOpcode.FLASH_WRITE_RSP:
                case BleAppOpcode.FLASH_WRITE_STATUS_RSP:
                    Log("NFC---------------------------- Received " + (((BleAppOpcode)opcode) == BleAppOpcode.FLASH_WRITE_RSP ? "flash_write_rsp" : "flash_write_status_rsp"));

                    int writeResponse = 0;
                    if (payload != null && payload.Count > 0)
                    {
                        writeResponse = payload[0];
                    }

                    switch ((FlashWriteResponseCode)writeResponse)
                    {
                        case FlashWriteResponseCode.FLASH_WRITE_STATUS_OK:

                            return NfcWriteResponse.FlashWriteStatusOk;
                        case FlashWriteResponseCode.FLASH_WRITE_ADDRESS_ERROR:
                            // Write in wrong erea block
                            Log("NFC---------------------------- address error");
                            return NfcWriteResponse.FlashWriteAddressError;

                        case FlashWriteResponseCode.FLASH_WRITE_FILE_CORRUPT_ERR:
                            // Corrupted file (checksum or length failed)
                            Log("NFC---------------------------- file corrupted");
                            return NfcWriteResponse.FlashWriteFileCorruptError;

                        case FlashWriteResponseCode.FLASH_WRITE_COM_ERROR:
                            // Communication error
                            Log("NFC---------------------------- communication error");
                            return NfcWriteResponse.FlashWriteCommunicationError;

                        case FlashWriteResponseCode.FLASH_WRITE_OVERFLOW_ERR:
                            // Overflow error
                            Log("NFC---------------------------- overflow error");
                            return NfcWriteResponse.FlashWriteOverflowError;

                        case FlashWriteResponseCode.FLASH_WRITE_NOT_FINISHED:
                            // Write not finished
                            Log("NFC---------------------------- Write not finished error");
                            return NfcWriteResponse.FlashWriteNotFinished;
                    }
                    return NfcWriteResponse.FlashWriteUnknownError;

                case BleAppOpcode.FLASH_BEGIN_RSP:
                    Log("NFC-------------------------- Received flash_begin_rsp");
                    int beginResponse = 0;
                    if (payload != null && payload.Count > 0)
                    {
                        beginResponse = payload[0];
                    }

                    switch ((FlashWriteResponseCode)beginResponse)
                    {
                        case FlashWriteResponseCode.FLASH_WRITE_STATUS_OK:
                            return NfcWriteResponse.FlashBegin;

                        case FlashWriteResponseCode.FLASH_WRITE_ADDRESS_ERROR:
                            // Write in wrong erea block
                            Log("NFC---------------------------- address error");
                            return NfcWriteResponse.FlashWriteAddressError;
                        case FlashWriteResponseCode.FLASH_WRITE_FILE_CORRUPT_ERR:
                            // Corrupted file (checksum or length failed)
                            Log("NFC---------------------------- file corrupted");
                            return NfcWriteResponse.FlashWriteFileCorruptError;
                        case FlashWriteResponseCode.FLASH_WRITE_COM_ERROR:
                            // Communication error
                            Log("NFC---------------------------- communication error");
                            return NfcWriteResponse.FlashWriteCommunicationError;
                        case FlashWriteResponseCode.FLASH_WRITE_ALREADY_IN_PROGRESS:
                            Log("NFC---------------------------- write already in progress");
                            // Payload bytes 3 to 6 form a big-endian relative address, and byte 7
                            // is the device's packet counter. For example, 00 00 01 20 and 09 give
                            // address 288 and a resume counter of 10, while a counter of 255 wraps
                            // to 0. Fewer than 8 bytes is reported as a communication error.
                            if (payload?.Count >= 8)
                            {
                                broken_dwn_relative_addr = (payload[3] & 0xFF) << 24;
                                broken_dwn_relative_addr = broken_dwn_relative_addr | (payload[4] & 0xFF) << 16;
                                broken_dwn_relative_addr = broken_dwn_relative_addr | (payload[5] & 0xFF) << 8;
                                broken_dwn_relative_addr = broken_dwn_relative_addr | (payload[6] & 0xFF);
                                broken_dwn_unfinished_packet_counter = (payload[7] + 1) & 0xFF;
                                return NfcWriteResponse.FlashWriteAlreadyInProgress;
                            }
                            else
                            {
                                return NfcWriteResponse.FlashWriteCommunicationError;
                            }

                    }
                    return NfcWriteResponse.FlashWriteUnknownError;


                // Only signals that a config reply arrived; GetActiveConfig parses the raw bytes
                // itself.
                case BleAppOpcode.NFC_GET_CFG_RSP:
                    string hex = ByteHelper.BytesToHex(ByteHelper.ToByteArray(payload));
                    return NfcWriteResponse.NfcStatus;
            }

            return NfcWriteResponse.UnknownStatus;
        }

        /// <summary>
        /// The largest message sent in one transceive: 247 values, or 227 while the external reader
        /// reports a connected card.
        /// </summary>
        private int KcsLen()
        {
            int kcsBuffer = 247;

            if (externalReaderService.IsConnectedToCard)
            {
                kcsBuffer -= 20;
            }

            return kcsBuffer;
        }

        /// <summary>
        /// KcsLen - 1 rounded down to a multiple of 4, giving 244 for 247 and 224 for 227.
        /// </summary>
        public int MaxPayloadSize()
        {
            return (KcsLen() - 1) / 4 * 4;
        }

        /// <summary>
        /// Shows an alert on the main thread and completes once it is dismissed.
        /// </summary>
        private async Task ShowMessage(string title, string message, string buttonText)
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await Application.Current.MainPage.DisplayAlert(title, message, buttonText);
            });
        }
        private void Log(string message)
        {
        }
    }
}
