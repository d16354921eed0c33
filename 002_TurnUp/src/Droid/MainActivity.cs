/*
 * Hosts the Xamarin.Forms application in one portrait, single-top activity and sets up
 * Android-side services before the shared App is loaded. OnCreate initialises the plugins and
 * renderers and builds the HTTP client used for image downloads. It then registers notification
 * handling and finally calls LoadApplication. Later intents that reach the running activity pass
 * company and category ids to App.SetInitialCompanyId. OnStart asks for the notification
 * permission on newer Android versions.
 */
using Android;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using FFImageLoading.Forms.Platform;
using FFImageLoading.Svg.Forms;
using Plugin.CurrentActivity;
using Plugin.FirebasePushNotification;
using Prism;
using Prism.Ioc;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using TurnUp.Droid.Notifications;
using TurnUp.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps.Android;
using Xamarin.Forms.Platform.Android;
using AndroidX.Core.Content;

namespace TurnUp.Droid
{
    [Activity(LaunchMode = LaunchMode.SingleTop, Label = "TurnUp", Icon = "@mipmap/icon2",MainLauncher = true, Exported = true, 
               ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The tab and toolbar layouts must be set before base.OnCreate, which builds the Forms
            // chrome from them.
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;

            base.SetTheme(Resource.Style.MainTheme);
            // Lets AndroidParentWindowLocatorService, registered on the next line, return the
            // activity tracked by the plugin.
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            DependencyService.Register<IParentWindowLocatorService, AndroidParentWindowLocatorService>();
            Rg.Plugins.Popup.Popup.Init(this);
            base.OnCreate(savedInstanceState);

            Xamarin.FormsGoogleMaps.Init(this, savedInstanceState);
            global::Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);           

            FormsPinView.Droid.PinItemViewRenderer.Init();
            CachedImageRenderer.Init(true);
            // Touches SvgCachedImage only so that the SVG image type is referenced from the
            // Android project.
            var ignore = typeof(SvgCachedImage);
            var httpClientHandler = new HttpClientHandler
            {
                ClientCertificateOptions = ClientCertificateOption.Manual,
                ServerCertificateCustomValidationCallback = (httpRequestMessage, cert, certChain, policyErrors) =>
                {
                   return policyErrors == SslPolicyErrors.None;
                }
            };
            
            HttpClient httpClient = new HttpClient(httpClientHandler);

            FFImageLoading.ImageService.Instance.Initialize(new FFImageLoading.Config.Configuration
            {
             HttpClient = httpClient
            });
            // The notification service and launch-intent processing are set up only when no
            // NotificationService instance exists yet.
            if (NotificationService.Instance == null)
            {
                DependencyService.Register<INotificationService, NotificationService>();
                FirebasePushNotificationManager.ProcessIntent(this, Intent, true);
            }
            LoadApplication(new TurnUp.App(new AndroidInitializer()));
        }
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            HandleIntent(intent);
        }
        /// <summary>
        /// Only nonzero ids are passed on, so companyId 5 with categoryId 0 does nothing. An intent
        /// without companyId resets both ids to 0.
        /// </summary>
        private void HandleIntent(Intent intent)
        {
            if (intent.HasExtra("companyId"))
            {
                int companyId = intent.GetIntExtra("companyId", 0);
                if (companyId != 0)
                {
                    int categoryId = intent.GetIntExtra("categoryId", 0);
                    if (categoryId != 0)
                    {
                        var app = Xamarin.Forms.Application.Current as App;
                        app?.SetInitialCompanyId(companyId, categoryId);
                    }
                }
            }
            else
            {
                var app = Xamarin.Forms.Application.Current as App;
                app?.SetInitialCompanyId(0, 0);
            }
        }
        /// <summary>
        /// Forwards the result to Xamarin.Essentials so its pending permission requests complete.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            global::Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnStart()
        {
            base.OnStart();
            string[] requestedPermissions = new string[] { "android.permission.POST_NOTIFICATIONS" };
            // POST_NOTIFICATIONS is a runtime permission only from API 33, so older versions skip
            // the request. On newer versions it is asked on every start until granted.
            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.Tiramisu) { return; }
            if (CheckSelfPermission("android.permission.POST_NOTIFICATIONS") != Permission.Granted)
                RequestPermissions(requestedPermissions, 0);
        }

    }
}
