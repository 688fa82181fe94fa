using System;
using System.Collections.Generic;

namespace Enrollment.Models.BLE
{
    /// <summary>
    /// Builds the flash-write messages: [opcode, length, payload]. Parameters go as 32-bit values,
    /// low byte first; data packets as [FLASH_WRITE_CMD, length, packet number, data].
    /// </summary>
    public static class BleProtocol
    {
        public const int DefaultPacketSize = 16;
        public const int HeaderSize = 4;

        public static List<int> GetMessageData(int opcode)
        {
            return new List<int> { opcode, 0 };
        }

        public static List<int> GetMessageData(int opcode, int[] parameters)
        {
            var payload = new List<int>();
            foreach (int parameter in parameters)
            {
                payload.Add(parameter & 0xFF);
                payload.Add(parameter >> 8 & 0xFF);
                payload.Add(parameter >> 16 & 0xFF);
                payload.Add(parameter >> 24 & 0xFF);
            }

            var message = new List<int> { opcode, payload.Count };
            message.AddRange(payload);
            return message;
        }

        /// <summary>
        /// As above, with the transport (1 = NFC) as one last payload byte.
        /// </summary>
        public static List<int> GetMessageData(int opcode, int[] parameters, int transport)
        {
            var message = GetMessageData(opcode, parameters);
            message.Add(transport & 0xFF);
            message[1] = message.Count - 2;
            return message;
        }

        /// <summary>
        /// Cuts the image into packets of packetSize bytes, starting shift bytes in (past the
        /// header, and past what the tag already has when a write resumes).
        /// </summary>
        public static List<int[]> ConvertBinIntoPackets(int[] bin, int packetSize = DefaultPacketSize, int shift = HeaderSize)
        {
            var packets = new List<int[]>();
            for (int offset = shift; offset < bin.Length; offset += packetSize)
            {
                int length = Math.Min(packetSize, bin.Length - offset);
                var packet = new int[length];
                Array.Copy(bin, offset, packet, 0, length);
                packets.Add(packet);
            }
            return packets;
        }

        /// <summary>
        /// Wraps each packet in a write message numbered from firstPacketNumber, wrapping at 256.
        /// </summary>
        public static List<List<int>> Bin2packets(List<int[]> packets, int firstPacketNumber)
        {
            var messages = new List<List<int>>();
            for (int i = 0; i < packets.Count; i++)
            {
                var message = new List<int> { (int)BleAppOpcode.FLASH_WRITE_CMD, packets[i].Length + 1, (firstPacketNumber + i) & 0xFF };
                message.AddRange(packets[i]);
                messages.Add(message);
            }
            return messages;
        }
    }
}
