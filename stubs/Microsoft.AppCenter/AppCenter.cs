// Stand-in for the Microsoft.AppCenter package: there is no App Center service here, so the
// started services write what they track to the trace (errors also to standard error).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        private static readonly List<Type> startedServices = new List<Type>();

        public static string UserId { get; private set; }

        /// <summary>
        /// Unlike App Center, which uses appSecret to send data to that app's account, this stub
        /// ignores appSecret and only records the service types, so tracking calls reach the trace.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            lock (startedServices)
            {
                startedServices.AddRange(services.Where(s => !startedServices.Contains(s)));
            }
        }

        public static void SetUserId(string userId)
        {
            UserId = userId;
        }

        internal static bool IsStarted(Type service)
        {
            lock (startedServices)
            {
                return startedServices.Contains(service);
            }
        }

        internal static string Describe(IDictionary<string, string> properties)
        {
            var user = UserId == null ? "" : $" user={UserId}";
            return properties == null || properties.Count == 0
                ? user
                : user + " " + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    // Stand-in for the Microsoft.AppCenter.Analytics package.
    public class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (AppCenter.IsStarted(typeof(Analytics)))
            {
                Trace.WriteLine($"[appcenter] event {name}{AppCenter.Describe(properties)}");
            }
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    // Stand-in for the Microsoft.AppCenter.Crashes package.
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (AppCenter.IsStarted(typeof(Crashes)))
            {
                var line = $"[appcenter] error {exception?.GetType().Name}: {exception?.Message}{AppCenter.Describe(properties)}";
                Trace.WriteLine(line);
                Console.Error.WriteLine(line);
            }
        }
    }
}
