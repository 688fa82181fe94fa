// Stand-in for the Xamarin.Essentials package (AppInfo, FileSystem, Preferences, SecureStorage):
// app data lives in files under FileSystem.AppDataDirectory on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        private static string name;

        /// <summary>
        /// The entry assembly's name until the phone host sets the app's name ("Time", "Eco",
        /// "Enrollment"); the data folder follows it.
        /// </summary>
        public static string Name
        {
            get => name ?? Assembly.GetEntryAssembly()?.GetName().Name ?? "app";
            // Name can be set only in this stub; in Xamarin.Essentials it is read-only and comes
            // from the app package.
            set => name = value;
        }

        public static string VersionString
        {
            get
            {
                var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == Name)
                    ?? Assembly.GetEntryAssembly();
                var version = assembly?.GetName().Version ?? new Version(1, 0);
                // Built from the assembly version as major.minor.build, whereas Xamarin.Essentials
                // reports the version string from the app package.
                return $"{version.Major}.{version.Minor}.{Math.Max(version.Build, 0)}";
            }
        }
    }

    public static class FileSystem
    {
        /// <summary>
        /// The folder named by DORVORIX_DATA, else ~/.local/share/dorvorix/&lt;app name&gt;.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("DORVORIX_DATA");
                if (string.IsNullOrEmpty(folder))
                {
                    var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    folder = Path.Combine(home, ".local", "share", "dorvorix", AppInfo.Name);
                }
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static string CacheDirectory
        {
            get
            {
                // This is a cache subfolder of the app data folder, whereas Xamarin.Essentials
                // gives the platform's own cache folder.
                var folder = Path.Combine(AppDataDirectory, "cache");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }

    /// <summary>
    /// A small JSON file of string keys and values in the app data folder, read and written
    /// whole on each call.
    /// </summary>
    internal static class KeyValueFile
    {
        private static readonly object gate = new object();

        public static T Use<T>(string fileName, bool owner, Func<Dictionary<string, string>, (T result, bool changed)> action)
        {
            lock (gate)
            {
                var path = Path.Combine(FileSystem.AppDataDirectory, fileName);
                var values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                    : new Dictionary<string, string>();
                var (result, changed) = action(values);
                if (changed)
                {
                    File.WriteAllText(path, JsonSerializer.Serialize(values));
                    if (owner && !OperatingSystem.IsWindows())
                    {
                        File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite);
                    }
                }
                return result;
            }
        }
    }

    public static class Preferences
    {
        private const string FileName = "preferences.json";

        public static bool ContainsKey(string key)
        {
            return KeyValueFile.Use(FileName, false, values => (values.ContainsKey(key), false));
        }

        public static string Get(string key, string defaultValue)
        {
            return KeyValueFile.Use(FileName, false, values => (values.TryGetValue(key, out var value) ? value : defaultValue, false));
        }

        public static bool Get(string key, bool defaultValue)
        {
            var text = Get(key, (string)null);
            return text != null && bool.TryParse(text, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// Setting null removes the key.
        /// </summary>
        public static void Set(string key, string value)
        {
            KeyValueFile.Use(FileName, false, values =>
            {
                if (value == null)
                {
                    return (0, values.Remove(key));
                }
                values[key] = value;
                return (0, true);
            });
        }

        public static void Set(string key, bool value)
        {
            Set(key, value.ToString());
        }

        public static void Remove(string key)
        {
            KeyValueFile.Use(FileName, false, values => (0, values.Remove(key)));
        }

        public static void Clear()
        {
            KeyValueFile.Use(FileName, false, values =>
            {
                var changed = values.Count > 0;
                values.Clear();
                return (0, changed);
            });
        }
    }

    /// <summary>
    /// Kept in a file only the user may read; the work is done before the returned task, so a
    /// Set that is not awaited is still in place for the next call.
    /// </summary>
    public static class SecureStorage
    {
        /// <summary>
        /// Values are written as plain JSON text and are limited only by the file mode, which is
        /// left unset on Windows; Xamarin.Essentials instead encrypts them with the platform key
        /// store.
        /// </summary>
        private const string FileName = "securestorage.json";

        public static Task<string> GetAsync(string key)
        {
            return Task.FromResult(KeyValueFile.Use(FileName, true, values => (values.TryGetValue(key, out var value) ? value : null, false)));
        }

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            KeyValueFile.Use(FileName, true, values =>
            {
                values[key] = value;
                return (0, true);
            });
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            return KeyValueFile.Use(FileName, true, values =>
            {
                var removed = values.Remove(key);
                return (removed, removed);
            });
        }

        public static void RemoveAll()
        {
            KeyValueFile.Use(FileName, true, values =>
            {
                var changed = values.Count > 0;
                values.Clear();
                return (0, changed);
            });
        }
    }
}
