// Stand-in for the phone's screen and input: what the user sees and does, as text lines.
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;

namespace DeviceStandIn
{
    public static partial class Screen
    {
        /// <summary>The app's data folder: TURNUP_DATA, else ~/.turnup-device.</summary>
        public static string DataFolder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("TURNUP_DATA");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".turnup-device");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        /// <summary>Where the device is: TURNUP_LOCATION "LAT,LONG", else Ghent's centre.</summary>
        public static double Latitude => Coordinate(0, 51.0543);
        public static double Longitude => Coordinate(1, 3.7174);

        static double Coordinate(int index, double fallback)
        {
            var parts = (Environment.GetEnvironmentVariable("TURNUP_LOCATION") ?? "").Split(',');
            return parts.Length == 2 && double.TryParse(parts[index], System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out var value) ? value : fallback;
        }

        /// <summary>The installed app's version name; the Android stand-in sets it from the head's manifest.</summary>
        public static string AppVersion { get; set; } = "1.0";

        /// <summary>Pages shown over the main and modal pages (popups), topmost last.</summary>
        public static readonly List<Page> Popups = new List<Page>();

        /// <summary>Commands that other stand-ins add (push, open-notification): name to handler of the rest of the line.</summary>
        public static readonly Dictionary<string, Action<string>> Commands = new Dictionary<string, Action<string>>();

        static readonly List<string> notes = new List<string>();

        /// <summary>A line shown under the page at the next print: "toast: ...", "notification: ...", "url: ...".</summary>
        public static void Note(string line)
        {
            lock (notes) notes.Add(line);
        }

        /// <summary>A notification the app posted, as the device shows it.</summary>
        public static void Notification(string title, string text) => Note("notification: " + title + " - " + text);

        /// <summary>An exception the app did not handle: on a phone the app would crash; here it is shown and the device goes on.</summary>
        internal static void Crash(Exception ex)
        {
            Console.Error.WriteLine("crash: " + ex);
            Note("crash: " + ex.GetType().Name + ": " + ex.Message);
        }

        /// <summary>Takes the notes gathered since the last print.</summary>
        public static List<string> TakeNotes()
        {
            lock (notes)
            {
                var taken = new List<string>(notes);
                notes.Clear();
                return taken;
            }
        }
    }
}
