/*
 * Holds one contiguous run of firmware bytes with its record type and start address.
 */
namespace Enrollment.Models.BLE
{
    public class TagFirmwareSegment
    {
        public int memoryType;
        public int address;
        public byte[] data;

        public TagFirmwareSegment(int type, int addr, byte[] d)
        {
            memoryType = type;
            address = addr;
            data = d;
        }

    }
}
