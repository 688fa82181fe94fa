/*
 * Receives the browser redirect that ends a WebAuthenticator sign-in and hands it to the
 * Xamarin.Essentials base activity. The two intent filters match the msauth scheme and the Google
 * OAuth redirect path, and NoHistory keeps the activity off the back stack.
 */
using Android.App;
using Android.Content.PM;
using Xamarin.Essentials;

namespace Time.Droid;

[Activity(NoHistory = true, LaunchMode = LaunchMode.SingleTop, Exported = true)]
[IntentFilter(new[] { Android.Content.Intent.ActionView },
    Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
    DataScheme = "msauth",
    DataPath = "MSAUTH_SIGNATURE_HASH_PLACEHOLDER")]
[IntentFilter(new[] { Android.Content.Intent.ActionView },
    Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
    DataScheme = "com.googleusercontent.apps.GOOGLE_CLIENT_ID_PLACEHOLDER",
    DataPath = "/oauth2redirect"
)]
public class WebAuthenticationCallbackActivity : WebAuthenticatorCallbackActivity
{
}
