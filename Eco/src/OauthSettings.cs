namespace Eco
{
    /// <summary>
    /// Microsoft and Google sign-in settings of the app registration. The values are placeholders:
    /// the real ids belong to the app's store registration.
    /// </summary>
    public class OauthSettings
    {
        public const string GOOGLE_CALLBACK_URL = "com.googleusercontent.apps.your-google-client-id";
        public const string GOOGLE_APPENDIX = "/oauth2redirect";
        public static readonly string GOOGLE_CLIENT_ID = "YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com";
        public static readonly string GOOGLE_REDIRECT_URL = GOOGLE_CALLBACK_URL + ":" + GOOGLE_APPENDIX;
        public const string MICROSOFT_CALLBACK_URL = "msauth";
        public const string APP_PACKAGE_NAME = "com.draveren.eco";
        public const string MICROSOFT_SIGN_ID = "YOUR_SIGNATURE_HASH";
        public static readonly string MICROSOFT_REDIRECT_URL = MICROSOFT_CALLBACK_URL + "://" + APP_PACKAGE_NAME + "/" + MICROSOFT_SIGN_ID;
        public static readonly string MICROSOFT_CLIENT_ID = "YOUR_MICROSOFT_CLIENT_ID";
    }
}
