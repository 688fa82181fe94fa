/*
 * Holds two settable key strings, one for Android and one for iOS.
 */
namespace DorvoRix.Utils.Configuration
{
    public class AppCenterOptions
    {
        public string AndroidKey { get; set; }
        public string iOSKey { get; set; }
    }
}
