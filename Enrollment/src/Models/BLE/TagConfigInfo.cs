/*
 * Holds two integer values, Settings and Firmware, with no behavior.
 */
namespace Enrollment.Models.BLE
{
    public class TagConfigInfo
    {

        public int Settings { get; set; }

        public int Firmware { get; set; }

    }
}
