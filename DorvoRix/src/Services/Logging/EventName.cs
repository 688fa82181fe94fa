/*
 * Event name strings for logging. Changing a value changes the recorded name; renaming a constant
 * does not.
 */
namespace DorvoRix.Services.Logging
{
    public static class EventName
    {
        public const string LogIn = "Log in";
        public const string Offline = "Offline mode activated";
        public const string Config = "Config error";
        public const string Other = "Other";
        public const string ExternalScanner = "External NFC scanner";
    }
}
