/*
 * Implements ITokenService on top of the FirebaseMessaging singleton. The delete and topic methods
 * are async void, so callers cannot await them; their failures are caught and written to the
 * Android warning log. GetToken instead lets exceptions reach the caller that awaits it.
 */
using System.Threading.Tasks;
using Android.Gms.Extensions;
using Firebase.Messaging;
using Time.Services.Firebase;

namespace Time.Droid.Services;

public class TokenService : ITokenService
{
	public async void DeleteToken()
	{
		try
		{
			await FirebaseMessaging.Instance.DeleteToken();
		}
		catch (System.Exception ex)
		{
			Android.Util.Log.Warn(nameof(TokenService), ex.ToString());
		}
	}

	public async Task<string> GetToken()
	{
		// The awaited Java task result is an object, so it is cast to string.
		return (string)await FirebaseMessaging.Instance.GetToken();
	}

	public async void SubscribeToTopic(string topic)
	{
		try
		{
			await FirebaseMessaging.Instance.SubscribeToTopic(topic);
		}
		catch (System.Exception ex)
		{
			Android.Util.Log.Warn(nameof(TokenService), ex.ToString());
		}
	}

	public async void UnsubscribeFromTopic(string topic)
	{
		try
		{
			await FirebaseMessaging.Instance.UnsubscribeFromTopic(topic);
		}
		catch (System.Exception ex)
		{
			Android.Util.Log.Warn(nameof(TokenService), ex.ToString());
		}
	}
}
