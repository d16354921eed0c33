// Stand-in for Xamarin.Essentials Launcher, Map, PhoneDialer and MediaPicker: shown on the device screen, photos from a file the device has.
using System;
using System.IO;
using System.Threading.Tasks;
using DeviceStandIn;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        /// <summary>
        /// Only notes the address on the device screen. Xamarin.Essentials hands it to another app,
        /// and its Map and PhoneDialer also open apps where these only write a note.
        /// </summary>
        public static Task OpenAsync(string uri)
        {
            Screen.Note("url: " + uri);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri) => OpenAsync(uri.OriginalString);
    }

    public class MapLaunchOptions
    {
        public string Name { get; set; }
    }

    public static class Map
    {
        public static Task OpenAsync(double latitude, double longitude, MapLaunchOptions options)
        {
            Screen.Note(FormattableString.Invariant($"map: {options?.Name} ({latitude}, {longitude})"));
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            Screen.Note("dial: " + number);
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }

        public string FileName { get; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class MediaPicker
    {
        // A 16x16 PNG (a blue disc on white): the one picture the device has.
        const string Picture = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAIAAACQkWg2AAAANUlEQVR42mP4TyJgoIIGjbwTcERAA7JSXNoYCKpG00OuBvyqkfUMXg20DyVyIo6cpEGT1AoAVONHj6jmqJgAAAAASUVORK5CYII=";

        /// <summary>
        /// Gives the one stored picture at once, with no camera or gallery shown. The library lets
        /// the user choose and gives null on cancel.
        /// </summary>
        public static Task<FileResult> CapturePhotoAsync() => Task.FromResult(DevicePicture("camera"));

        public static Task<FileResult> PickPhotoAsync() => Task.FromResult(DevicePicture("gallery"));

        static FileResult DevicePicture(string source)
        {
            var file = Path.Combine(Directory.CreateDirectory(Path.Combine(Screen.DataFolder, "Pictures")).FullName, "photo.png");
            if (!File.Exists(file))
                File.WriteAllBytes(file, Convert.FromBase64String(Picture));
            Screen.Note(source + ": " + file);
            return new FileResult(file);
        }
    }
}
