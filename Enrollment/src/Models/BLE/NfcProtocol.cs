/*
 * Builds one NFC message as an int list, taking the length from the data.
 */
using System.Collections.Generic;

namespace Enrollment.Models.BLE
{
    /// <summary>
    /// Builds NFC messages: [opcode, length, data bytes].
    /// </summary>
    public static class NfcProtocol
    {
        public static List<int> GetMessageData(int opcode, int[] data = null)
        {
            // Null data gives [opcode, 0]; data {5, 6} gives [opcode, 2, 5, 6].
            var message = new List<int> { opcode, data?.Length ?? 0 };
            if (data != null)
            {
                message.AddRange(data);
            }
            return message;
        }
    }
}
