using System;
using System.Collections.Generic;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace DorvoRix.Services.Logging
{
    /// <summary>
    /// Sends events and errors to App Center. The username and environment given to SetUserData are
    /// added to every event and error, so a report can be traced to the account and back end it came
    /// from.
    /// </summary>
    public class LogService : ILogService
    {
        private const string UsernameKey = "Username";
        private const string EnvironmentKey = "Environment";
        private const string IdentifierKey = "Identifier";
        private const string DescriptionKey = "Description";

        private string username;
        private string environment;

        public void Initialize(string AndroidKey, string IOSKey)
        {
            AppCenter.Start($"android={AndroidKey};ios={IOSKey}", typeof(Analytics), typeof(Crashes));
        }

        public void SetUserData(string username, string environment)
        {
            this.username = username;
            this.environment = environment;
        }

        public void SetUserId(long? userId)
        {
            AppCenter.SetUserId(userId?.ToString());
        }

        public void LogEvent(string name, Dictionary<string, string> properties = null)
        {
            Analytics.TrackEvent(name, WithUserData(properties));
        }

        public void LogError(Exception ex, Dictionary<string, string> properties = null)
        {
            Crashes.TrackError(ex, WithUserData(properties));
        }

        public Dictionary<string, string> DefaultProperties(string identifier, string description)
        {
            return new Dictionary<string, string>
            {
                { IdentifierKey, identifier },
                { DescriptionKey, description }
            };
        }

        /// <summary>
        /// Copies the caller's properties, so the caller's dictionary is left as it was.
        /// </summary>
        private Dictionary<string, string> WithUserData(Dictionary<string, string> properties)
        {
            var result = properties == null ? new Dictionary<string, string>() : new Dictionary<string, string>(properties);

            if (!string.IsNullOrEmpty(username) && !result.ContainsKey(UsernameKey))
            {
                result.Add(UsernameKey, username);
            }

            if (!string.IsNullOrEmpty(environment) && !result.ContainsKey(EnvironmentKey))
            {
                result.Add(EnvironmentKey, environment);
            }

            return result;
        }
    }
}
