using System.Threading.Tasks;
using Android.Gms.Extensions;
using Firebase.Messaging;
using Time.Services.Firebase;

namespace Time.Droid.Services;

/// <summary>
/// Thin wrapper over the Firebase messaging instance; the void methods run fire-and-forget, so
/// callers cannot await them or see their failures.
/// </summary>
public class TokenService : ITokenService
{
	public async void DeleteToken()
	{
		await FirebaseMessaging.Instance.DeleteToken();
	}

	public async Task<string> GetToken()
	{
		// The Firebase task yields an untyped object, hence the cast to string.
		return (string)await FirebaseMessaging.Instance.GetToken();
	}

	public async void SubscribeToTopic(string topic)
	{
		await FirebaseMessaging.Instance.SubscribeToTopic(topic);
	}

	public async void UnsubscribeFromTopic(string topic)
	{
		await FirebaseMessaging.Instance.UnsubscribeFromTopic(topic);
	}
}
