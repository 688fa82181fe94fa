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
// After the end, the tag runs what it got as a tracker does (Plugin.BLE's ConfigMemory.Run) and reports
// the CRC of its settings and its firmware version.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhoneHost
{
    public sealed class ConfigTag
    {
        private static readonly Dictionary<string, ConfigTag> Tags = new Dictionary<string, ConfigTag>(StringComparer.OrdinalIgnoreCase);

        private readonly List<byte> _bigData = new List<byte>();
        private byte[] _image;
        private int _address;
        private int _received;
        private int _lastPacket;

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
                        _bigData.AddRange(message.Skip(2).Take(message[1]));
                        return new byte[] { 0x30, 0 };
                    }
                    message = _bigData.ToArray();
                    _bigData.Clear();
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
                    if (_image != null)
                    {
                        return new byte[] { 0x03, 8, 6, 0, 0, (byte)(_received >> 24), (byte)(_received >> 16), (byte)(_received >> 8), (byte)_received, (byte)_lastPacket };
                    }
                    _address = BitConverter.ToInt32(payload, 0);
                    _image = new byte[BitConverter.ToInt32(payload, 4)];
                    _received = 0;
                    _lastPacket = 0xFF;
                    return new byte[] { 0x03, 1, 0 };
                case 0x04:
                    if (_image == null || _received + payload.Length - 1 > _image.Length)
                    {
                        return new byte[] { 0x05, 1, _image == null ? (byte)3 : (byte)4 };
                    }
                    Array.Copy(payload, 1, _image, _received, payload.Length - 1);
                    _received += payload.Length - 1;
                    _lastPacket = payload[0];
                    return new byte[] { 0x05, 1, 0 };
                case 0x08:
                    if (_image != null && _received == _image.Length)
                    {
                        Run(_address, _image);
                    }
                    _image = null;
                    return new byte[] { 0x09, 0 };
                default:
                    return new byte[] { 0xFF, 0 };
            }
        }

        private void Run(int imageAddress, byte[] written)
        {
            var (settings, firmware) = Plugin.BLE.ConfigMemory.Run(imageAddress, written);
            Settings = settings ?? Settings;
            Firmware = firmware ?? Firmware;
        }
    }
}
