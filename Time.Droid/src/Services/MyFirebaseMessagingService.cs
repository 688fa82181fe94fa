/*
 * Receives Firebase Cloud Messaging callbacks on Android. A message whose data holds both
 * firstName and lastName keys makes the shared ICloudMessageService raise its update; other
 * messages and new tokens only reach the base class.
 */
using Android.App;
using Firebase.Messaging;
using Time.Services.Firebase;
using Microsoft.Extensions.DependencyInjection;

namespace Time.Droid.Services;

[Service(Exported = false)]
[IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
[IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
public class MyFirebaseMessagingService : FirebaseMessagingService
{
    public override void OnNewToken(string token)
    {
        base.OnNewToken(token);
    }

    public override async void OnMessageReceived(RemoteMessage message)
    {
        base.OnMessageReceived(message);

        if (message.Data != null && message.Data.ContainsKey("firstName") && message.Data.ContainsKey("lastName"))
        {
            // The null-conditional covers an unset App.ServiceProvider, while GetRequiredService
            // throws rather than returning null if the service is not registered.
            var cloudMessagingService = App.ServiceProvider?.GetRequiredService<ICloudMessageService>();

            if (cloudMessagingService is null)
                return;

            cloudMessagingService.InvokeUpdate();
        }
    }
}
