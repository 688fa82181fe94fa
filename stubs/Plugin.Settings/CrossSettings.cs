// Stand-in for the Xam.Plugins.Settings package: settings kept in memory for the process.
using System.Collections.Generic;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly ISettings current = new MemorySettings();

        public static ISettings Current => current;

        private class MemorySettings : ISettings
        {
            /// <summary>
            /// Lost when the process ends; the package keeps them in platform preferences.
            /// </summary>
            private readonly Dictionary<string, int> values = new Dictionary<string, int>();

            public bool AddOrUpdateValue(string key, int value)
            {
                lock (values)
                {
                    var changed = !values.TryGetValue(key, out var old) || old != value;
                    values[key] = value;
                    return changed;
                }
            }

            public int GetValueOrDefault(string key, int defaultValue)
            {
                lock (values)
                {
                    return values.TryGetValue(key, out var value) ? value : defaultValue;
                }
            }
        }
    }
}

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        bool AddOrUpdateValue(string key, int value);

        int GetValueOrDefault(string key, int defaultValue);
    }
}
