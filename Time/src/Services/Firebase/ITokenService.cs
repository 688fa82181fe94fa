/*
 * Gets or deletes a messaging token asynchronously, and subscribes to or unsubscribes from named
 * topics.
 */
using System.Threading.Tasks;

namespace Time.Services.Firebase
{
    public interface ITokenService
	{
        Task<string> GetToken();
        void DeleteToken();

	    void SubscribeToTopic(string topic);
	    void UnsubscribeFromTopic(string topic);
    }
}
