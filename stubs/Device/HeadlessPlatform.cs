// Stand-in for a Xamarin.Forms platform (what Forms.Init installs on a phone): platform services, system resources, properties store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DeviceStandIn
{
    public static class HeadlessPlatform
    {
        internal static readonly HttpClient Http = new HttpClient();

        /// <summary>Installs the platform for "Android" or "iOS" with the calling thread as the main thread.</summary>
        public static void Init(string runtimePlatform)
        {
            MainLoop.UseThisThread();
            Device.PlatformServices = new PlatformServices(runtimePlatform);
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new List<string>());
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<IDeserializer>(new PropertiesStore());
            Dialogs.Subscribe();
            Renderers.Scan();
            Screen.Reset();
        }

        sealed class PlatformServices : IPlatformServices
        {
            public PlatformServices(string runtimePlatform) { RuntimePlatform = runtimePlatform; }

            public string RuntimePlatform { get; }
            public bool IsInvokeRequired => !MainLoop.IsMainThread;
            /// <summary>
            /// The theme is always Light here, whereas a device platform reports the theme the
            /// phone is set to, so AppThemeBinding and RequestedThemeChanged never see Dark.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => MainLoop.Post(action);
            public Ticker CreateTicker() => new LoopTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                {
                    var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                    var text = new StringBuilder();
                    foreach (var b in hash) text.Append(b.ToString("x2"));
                    return text.ToString();
                }
            }

            // Android's sizes in dp for the named sizes.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Header: return 96;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                var response = await Http.GetAsync(uri, cancellationToken);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStreamAsync();
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

            /// <summary>
            /// Only notes the address under the page for the next print, whereas a phone opens it
            /// in another app.
            /// </summary>
            public void OpenUriAction(Uri uri) => Screen.Note("url: " + uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback) => MainLoop.StartTimer(interval, callback);

            /// <summary>
            /// Sets the flag that ends Screen.Run after the current command, rather than closing a
            /// process.
            /// </summary>
            public void QuitApplication() => Screen.Quit();

            /// <summary>
            /// Every view measures at most 100 by 20 whatever its content, whereas a real platform
            /// asks the native control for its size.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
                => new SizeRequest(new Size(Math.Min(widthConstraint, 100), Math.Min(heightConstraint, 20)));
        }

        /// <summary>A phone's screen: 1080x2160 pixels at 2.625 pixels a point, held upright.</summary>
        sealed class PhoneInfo : DeviceInfo
        {
            /// <summary>
            /// These sizes are fixed and do not turn with orientation, unlike a real device's info.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 2160);
            public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 2160 / ScalingFactor);
            public override double ScalingFactor => 2.625;
        }

        /// <summary>The platform's named styles (Device.Styles).</summary>
        sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var resources = new ResourceDictionary();
                resources[Device.Styles.TitleStyleKey] = LabelStyle(24);
                resources[Device.Styles.SubtitleStyleKey] = LabelStyle(16);
                resources[Device.Styles.BodyStyleKey] = LabelStyle(16);
                resources[Device.Styles.CaptionStyleKey] = LabelStyle(12);
                resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(16);
                resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14);
                return resources;
            }

            static Style LabelStyle(double size)
            {
                var style = new Style(typeof(Label));
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = size });
                return style;
            }
        }

        /// <summary>Application.Properties, kept in a file in the app's data folder.</summary>
        sealed class PropertiesStore : IDeserializer
        {
            static string FilePath => Path.Combine(Screen.DataFolder, "PropertyStore.forms");

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                IDictionary<string, object> properties = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    using (var stream = File.OpenRead(FilePath))
                    {
                        try { properties = (IDictionary<string, object>)Serializer().ReadObject(stream); }
                        catch (SerializationException) { }
                    }
                }
                return Task.FromResult(properties);
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                using (var stream = File.Create(FilePath))
                    Serializer().WriteObject(stream, new Dictionary<string, object>(properties));
                return Task.CompletedTask;
            }

            static DataContractSerializer Serializer() => new DataContractSerializer(typeof(Dictionary<string, object>));
        }

        /// <summary>The app's isolated storage: a folder under the data folder.</summary>
        sealed class AppStorage : IIsolatedStorageFile
        {
            static string Full(string path)
            {
                var root = Path.Combine(Screen.DataFolder, "isolated");
                Directory.CreateDirectory(root);
                return Path.Combine(root, path);
            }

            public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
                => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
