// Stands in for Time's Android head (Time.Droid): the DependencyService services it would register, and
// its push messaging service.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Time.Services.Firebase;
using Time.Utils;
using Xamarin.Forms;

namespace PhoneHost
{
    public static class TimeHead
    {
        /// <summary>
        /// Registers what Time's Android head would before the app starts.
        /// </summary>
        public static void Register()
        {
            DependencyService.Register<ITokenService, PushTokenService>();
            DependencyService.Register<IDateTimeSettings, DateTimeSettings>();
        }

        /// <summary>
        /// A push message arrives (host command `push KEY=VALUE ...`). As the head's messaging service does,
        /// one whose data holds firstName and lastName tells the app that check-ins changed.
        /// </summary>
        public static void Push(IDictionary<string, string> data)
        {
            if (data.ContainsKey("firstName") && data.ContainsKey("lastName"))
            {
                Time.App.ServiceProvider?.GetRequiredService<ICloudMessageService>().InvokeUpdate();
            }
        }
    }

    /// <summary>
    /// The push service has no cloud here: the token is this phone's fixed one and topics are only printed.
    /// </summary>
    internal sealed class PushTokenService : ITokenService
    {
        private string _token = "phonehost-push-" + Environment.MachineName.ToLowerInvariant();

        public Task<string> GetToken() => Task.FromResult(_token);

        public void DeleteToken() => _token = "phonehost-push-" + Guid.NewGuid().ToString("N");

        public void SubscribeToTopic(string topic) => Console.WriteLine($"(push topic {topic} subscribed)");

        public void UnsubscribeFromTopic(string topic) => Console.WriteLine($"(push topic {topic} unsubscribed)");
    }

    /// <summary>
    /// The phone's clock is set to automatic time with the 24-hour notation.
    /// </summary>
    internal sealed class DateTimeSettings : IDateTimeSettings
    {
        public bool Is24HourNotation() => true;
    }
}
