/*
 * Holds one settable theme string; nothing here checks or defaults it.
 */
namespace DorvoRix.Utils.Configuration
{
    public class StyleOptions
    {
        public string Theme { get; set; }
    }
}
