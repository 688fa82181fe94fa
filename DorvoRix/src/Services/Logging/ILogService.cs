/*
 * Logging contract initialized with separate Android and iOS keys. It records named events and
 * exceptions with optional string properties and attaches user name, environment and id.
 */
using System;
using System.Collections.Generic;

namespace DorvoRix.Services.Logging
{
    public interface ILogService
    {
        void SetUserData(string username, string environment);
        void Initialize(string AndroidKey, string IOSKey);
        void LogEvent(string name, Dictionary<string, string> properties = null);
        void LogError(Exception ex, Dictionary<string, string> properties = null);
        Dictionary<string, string> DefaultProperties(string identifier, string description);
        void SetUserId(long? userId);
    }
}
