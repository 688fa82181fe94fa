// Stands in for the memory and firmware of an NFC tag that takes configurations (an A_TAG): it answers
// the app's NFC config protocol (Enrollment's NfcConfigWriterService) from what was written to it.
// Each transceive is 00 D0 00 00 followed by a message [opcode, length, payload]; a message too long
// for one transceive comes in NFC_DATA_BIGDATA (0x30) pieces and an empty 0x30 asks for its answer.
//   0x31 get config  -> 0x32 [firmware lo, hi, settings lo, hi]
//   0x02 write begin -> 0x03 [status] (address and length as 32-bit values, low byte first, then the transport)
//   0x04 write       -> 0x05 [status] (packet number, data)
//   0x08 write end   -> 0x09 []
// A write that was begun and not ended is resumed: a new begin answers 0x03 [6 (already in progress),
// 0, 0, relative address (4 bytes, high byte first), last packet number].
// After the end, the tag runs what it got: an image at the settings address holds the settings (the
// first 1276 bytes), whose CRC-16/CCITT (0x1021, start 0xFFFF) the tag reports as its settings; an
// image longer than the settings section ends with the firmware version (4 bytes, low byte first).
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhoneHost
{
    public sealed class ConfigTag
    {
        public const int SettingsAddress = 0x3F000;
        public const int SettingsSize = 1276;
        public const int SettingsSectionSize = 2048;

        private static readonly Dictionary<string, ConfigTag> Tags = new Dictionary<string, ConfigTag>(StringComparer.OrdinalIgnoreCase);

        private readonly List<byte> bigData = new List<byte>();
        private byte[] image;
        private int address;
        private int received;
        private int lastPacket;

        public int Settings { get; private set; }

        public int Firmware { get; private set; }

        /// <summary>
        /// The tag with this UID; the same tag each time it is held to the phone or the reader.
        /// </summary>
        public static ConfigTag Of(string uid)
        {
            lock (Tags)
            {
                if (!Tags.TryGetValue(uid, out var tag))
                {
                    tag = new ConfigTag();
                    Tags[uid] = tag;
                }
                return tag;
            }
        }

        public byte[] Transceive(byte[] frame)
        {
            lock (this)
            {
                if (frame == null || frame.Length < 6 || frame[0] != 0x00 || frame[1] != 0xD0)
                {
                    return new byte[0];
                }
                var message = frame.Skip(4).ToArray();
                if (message[0] == 0x30)
                {
                    if (message[1] > 0)
                    {
                        bigData.AddRange(message.Skip(2).Take(message[1]));
                        return new byte[] { 0x30, 0 };
                    }
                    message = bigData.ToArray();
                    bigData.Clear();
                }
                return Answer(message[0], message.Skip(2).Take(message[1]).ToArray());
            }
        }

        private byte[] Answer(int opcode, byte[] payload)
        {
            switch (opcode)
            {
                case 0x31:
                    return new byte[] { 0x32, 4, (byte)Firmware, (byte)(Firmware >> 8), (byte)Settings, (byte)(Settings >> 8) };
                case 0x02:
                    if (image != null)
                    {
                        return new byte[] { 0x03, 8, 6, 0, 0, (byte)(received >> 24), (byte)(received >> 16), (byte)(received >> 8), (byte)received, (byte)lastPacket };
                    }
                    address = BitConverter.ToInt32(payload, 0);
                    image = new byte[BitConverter.ToInt32(payload, 4)];
                    received = 0;
                    lastPacket = 0xFF;
                    return new byte[] { 0x03, 1, 0 };
                case 0x04:
                    if (image == null || received + payload.Length - 1 > image.Length)
                    {
                        return new byte[] { 0x05, 1, image == null ? (byte)3 : (byte)4 };
                    }
                    Array.Copy(payload, 1, image, received, payload.Length - 1);
                    received += payload.Length - 1;
                    lastPacket = payload[0];
                    return new byte[] { 0x05, 1, 0 };
                case 0x08:
                    if (image != null && received == image.Length)
                    {
                        Run(address, image);
                    }
                    image = null;
                    return new byte[] { 0x09, 0 };
                default:
                    return new byte[] { 0xFF, 0 };
            }
        }

        private void Run(int imageAddress, byte[] written)
        {
            if (imageAddress == SettingsAddress && written.Length >= SettingsSize)
            {
                Settings = Plugin.BLE.ConfigMemory.Crc16(written.Take(SettingsSize));
            }
            if (imageAddress != SettingsAddress || written.Length > SettingsSectionSize)
            {
                Firmware = BitConverter.ToInt32(written, written.Length - 4);
            }
        }
    }
}
