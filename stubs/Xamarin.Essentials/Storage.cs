// Stand-in for Xamarin.Essentials SecureStorage, Preferences, VersionTracking and FileSystem: files under the device's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceStandIn;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        /// <summary>
        /// Keys and values go to a plain text file, unencrypted, where the library keeps them in
        /// the platform's keychain or keystore.
        /// </summary>
        static readonly KeyValueFile store = new KeyValueFile("securestorage.txt");

        public static Task<string> GetAsync(string key) => Task.FromResult(store.Get(key));

        public static Task SetAsync(string key, string value)
        {
            store.Set(key, value);
            return Task.CompletedTask;
        }
    }

    public static class Preferences
    {
        /// <summary>
        /// Also a plain text file here, in place of the platform's preference store
        /// (SharedPreferences on Android, NSUserDefaults on iOS).
        /// </summary>
        static readonly KeyValueFile store = new KeyValueFile("preferences.txt");

        public static void Set(string key, string value) => store.Set(key, value);
    }

    public static class VersionTracking
    {
        static readonly Dictionary<string, bool> firstLaunch = new Dictionary<string, bool>();

        /// <summary>True for the whole first run of the app on a data folder that has never run it.</summary>
        public static bool IsFirstLaunchEver
        {
            get
            {
                var file = Path.Combine(Screen.DataFolder, "versions.txt");
                lock (firstLaunch)
                {
                    if (!firstLaunch.TryGetValue(file, out var first))
                    {
                        var seen = File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();
                        firstLaunch[file] = first = seen.Count == 0;
                        if (!seen.Contains(CurrentVersion))
                            File.AppendAllLines(file, new[] { CurrentVersion });
                    }
                    return first;
                }
            }
        }

        public static string CurrentVersion => Screen.AppVersion;
    }

    public static class FileSystem
    {
        public static string AppDataDirectory => Screen.DataFolder;

        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(Screen.DataFolder, "cache")).FullName;
    }

    /// <summary>A file of key=value lines (both escaped) in the device's data folder.</summary>
    class KeyValueFile
    {
        readonly string name;

        public KeyValueFile(string name) => this.name = name;

        string FilePath => Path.Combine(Screen.DataFolder, name);

        public string Get(string key)
        {
            lock (this)
                return Read().TryGetValue(key, out var value) ? value : null;
        }

        public void Set(string key, string value)
        {
            lock (this)
            {
                var values = Read();
                values[key] = value;
                File.WriteAllLines(FilePath, values.Where(v => v.Value != null)
                    .Select(v => Uri.EscapeDataString(v.Key) + "=" + Uri.EscapeDataString(v.Value)));
            }
        }

        Dictionary<string, string> Read()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var at = line.IndexOf('=');
                    if (at > 0)
                        values[Uri.UnescapeDataString(line.Substring(0, at))] = Uri.UnescapeDataString(line.Substring(at + 1));
                }
            return values;
        }
    }
}
