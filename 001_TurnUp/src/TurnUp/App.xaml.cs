/*
 * Boots the app on Prism with DryIoc. It registers the pages and services, opens the local SQLite
 * database and creates its tables, restores the saved language, and picks the first page from the
 * first-launch flag and any stored user. It then checks the installed version against the server
 * at startup, on start and on resume. Firebase push handling stores the refreshed token and, on
 * iOS, shows incoming notifications and routes to a company or last-minute page. The static
 * Customer_ID, taken from the stored user in OnInitialized, is what lets the update check link the
 * customer to the app version, so the check only does that after a user is found.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Navigation;
using TurnUp.Services.Implementations;
using TurnUp.Services.Interfaces;
using TurnUp.SqLite;
using Syncfusion.Licensing;
using TurnUp.Themes;
using TurnUp.ViewModels;
using TurnUp.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Net.Http;
using System.Globalization;
using TurnUp.Models.LocalModels;
using TurnUp.Models.OpenSlotsModel;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using System.Text.Json;
using solleLio.Core.Exceptions;
using TurnUp.Models.AuthenticationModel;
using TurnUp.Views.Popup;
using TurnUp.Models;

namespace TurnUp
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Null until OnInitialized obtains the platform connection, so nothing may touch the
        /// database before that point.
        /// </summary>
        private SQLite.SQLiteConnection _SQLiteConnection;
        public SQLite.SQLiteConnection SQLiteConnection
        {
            get
            {
                return _SQLiteConnection;
            }
        }
        public static string OTP = "";
        /// <summary>
        /// Stays false unless VersionTracking reports the very first launch and no stored
        /// SettingsModel row says otherwise.
        /// </summary>
        private bool FirstLaunch = false;
        /// <summary>
        /// Zero means no stored user; CheckForAppUpdatesAsync only links a customer to the app
        /// version when this is non-zero.
        /// </summary>
        public static int Customer_ID = 0;
        /// <summary>
        /// Starts as the device culture's two-letter code, for example "nl" on a Dutch device, and
        /// is replaced by the stored language in LoadApplicationSettings.
        /// </summary>
        public static string CurrentLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        /// <summary>
        /// Resolved through DependencyService in OnInitialized and used by NotificationReceived to
        /// show the incoming push as a notification.
        /// </summary>
        private INotificationService notificationService;
        private IUserProfile userProfileService;
        /// <summary>
        /// The platform initializer lets each platform project add its own registrations to the
        /// container before RegisterTypes runs.
        /// </summary>
        public App(IPlatformInitializer initialzer = null) : base(initialzer) { }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Every page navigated to, under the name the code navigates by, with the view model it
            // binds to (the names do not follow Prism's convention).
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<Views.DashBoard.MainTabPage, ViewModels.DashBoard.MainTabPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.OnBoardingScreens.LastMinutePage, ViewModels.OnBoarding.LastMinuteScreenViewModel>();
            containerRegistry.RegisterForNavigation<Views.OnBoardingScreens.MobileNumberPage, ViewModels.OnBoarding.MobileNumberPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.OnBoardingScreens.OtpPage, ViewModels.OnBoarding.OtpPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.OnBoardingScreens.GdprPage, ViewModels.OnBoarding.GdprViewModel>();
            containerRegistry.RegisterForNavigation<Views.OnBoardingScreens.CompanyPage, ViewModels.OnBoarding.CompanyPageViewModel>();
            // Both web view pages bind to MobileNumberPageViewModel, the same view model as the
            // mobile number page.
            containerRegistry.RegisterForNavigation<Views.OnBoardingScreens.WebView.PrivacyPolicyWebView, ViewModels.OnBoarding.MobileNumberPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.OnBoardingScreens.WebView.TermsWebView, ViewModels.OnBoarding.MobileNumberPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.OnBoardingScreens.MapViewPage, ViewModels.OnBoarding.MapPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.DashBoard.Location.SetLocationPage, ViewModels.DashBoard.SetLocationPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.DashBoard.User.FavouriteCompanyPage, ViewModels.OnBoarding.FavouriteCompanyPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.DashBoard.User.UserProfilePage, ViewModels.UserProfile.UserProfileViewModel>();
            containerRegistry.RegisterForNavigation<Views.DashBoard.User.LanguageSelectionPage, ViewModels.UserProfile.LanguageSelectionViewModel>();
            containerRegistry.RegisterForNavigation<Views.DashBoard.User.NotificationPreferencePage, ViewModels.UserProfile.NotificationPreferenceViewModel>();
            containerRegistry.RegisterForNavigation<Views.DashBoard.User.NotificationsPage, ViewModels.UserProfile.NotificationsViewModel>();
            containerRegistry.RegisterForNavigation<Views.Category.CategoryDetailPage, ViewModels.Category.CategoryDetailViewModel>();
            containerRegistry.RegisterForNavigation<Views.Company.CompanyDetailPage, ViewModels.Company.CompanyDetailViewModel>();
            containerRegistry.RegisterForNavigation<Views.Slots.LastMinutesPage, ViewModels.Slots.LastMinutesPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Slots.GroupSlotsPage, ViewModels.Slots.GroupSlotsPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Slots.CalendlySlotsPage, ViewModels.Slots.CalendlySlotsPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Slots.CalendarPage, ViewModels.Slots.CalendarPageViewModel>();
            containerRegistry.RegisterForNavigation<Views.Slots.VariableSlotsPage, ViewModels.Slots.VariableSlotsPageViewModel>();

            // Prism's Register is transient, so each resolve of these interfaces builds a new
            // service instance.
            containerRegistry.Register<IRequestProvider, RequestProvider>();
            containerRegistry.Register<ICategory, CategoryService>();
            containerRegistry.Register<ICompany, CompanyService>();
            containerRegistry.Register<IFavouriteCompany, FavouriteCompanyService>();
            containerRegistry.Register<IOpenSlots, OpenSlotsService>();
            containerRegistry.Register<IReservations, ReservationService>();
            containerRegistry.Register<ISearch, SearchService>();
            containerRegistry.Register<ITreatment, TreatmentService>();
            containerRegistry.Register<ICalendly, CalendlyService>();
            containerRegistry.Register<IProgenda, ProgendaService>();
            containerRegistry.Register<IUserAuthenticate, UserAuthenticateService>();
            containerRegistry.Register<IUserProfile, UserProfileService>();
        }
        #region Notifications
        /// <summary>
        /// Subscribed only on iOS in OnStart. Reads title, body, categoryId and companyId from the
        /// data payload, shows it through the notification service, then routes. With companyId
        /// "12" and categoryId "3", both parse and SetInitialCompanyId(12, 3) opens
        /// LastMinutesPage. If either is missing or not numeric, the stack is reset to the main tab
        /// page instead.
        /// </summary>
        private void NotificationReceived(object source, FirebasePushNotificationDataEventArgs e)
        {
            try
            {
                // A missing key yields a default pair whose Value is null, which the next lines
                // turn into an empty string.
                var messageBody = e.Data.Where(x => x.Key == "body").FirstOrDefault();
                var title = e.Data.Where(x => x.Key == "title").FirstOrDefault();
                // The cast throws if a payload value is not a string; the catch below reports that
                // instead of letting it escape the event.
                var slotTitle = title.Value == null ? "" : (string)title.Value;
                var body = messageBody.Value == null ? "" : (string)messageBody.Value;
                var categoryId = e.Data.Where(x => x.Key == "categoryId").FirstOrDefault();
                var companyId = e.Data.Where(x => x.Key == "companyId").FirstOrDefault();
                var slotCategoryId = categoryId.Value == null ? "" : (string)categoryId.Value;
                var companyIdNotify = companyId.Value == null ? "" : (string)companyId.Value;
                notificationService.SendNotification(slotTitle, body, companyIdNotify, slotCategoryId);

                // An empty string fails TryParse, so a payload without both ids always takes the
                // main-tab branch.
                var bIsCompanyIdInt = int.TryParse(companyIdNotify, out int intCompanyId);
                var bIsCategoryIdInt = int.TryParse(slotCategoryId, out int intCategoryId);
                if (bIsCompanyIdInt && bIsCategoryIdInt)
                {
                    SetInitialCompanyId(intCompanyId, intCategoryId);
                }
                else
                {
                    MessagingCenter.Send(this, "NotificationReceived");
                    // The leading slash makes this an absolute navigation that replaces the whole
                    // stack, without animation.
                    NavigationService.NavigateAsync("/NavigationPage/MainTabPage", null, false);
                }
                // Handled separately from the routing above; only the last-minute-slot key is
                // acted on, by telling subscribers to reload slots, and any other key is ignored.
                var notificationType = e.Data.Where(x => x.Key == "Notification_Key").FirstOrDefault();
                if (notificationType.Value != null)
                {
                    if (!string.IsNullOrEmpty((string)notificationType.Value))
                    {
                        var notificationKey = (string)notificationType.Value;
                        switch (notificationKey)
                        {
                            case "open_last_minute_slot_created_customer":
                                MessagingCenter.Send((object)this, "Reload_Slots");
                                break;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are sent to App Center Crashes with the message and device name, model
                // and OS version, and nothing is rethrown.
                Dictionary<string, string> diagnosticProperties = new Dictionary<string, string>();
                diagnosticProperties.Add("Message", ex.Message);
                diagnosticProperties.Add("Device info", DeviceInfo.Name + " " + DeviceInfo.Model + " " + DeviceInfo.VersionString);
                Crashes.TrackError(ex, diagnosticProperties);
            }
        }
        /// <summary>
        /// Both ids zero sends the user to the main tab page. Otherwise the company id and a
        /// notificationClick flag are passed on. For example, companyId 0 with categoryId 5 still
        /// goes to CompanyDetailPage with companyId 0.
        /// </summary>
        public async Task SetInitialCompanyId(int companyId, int categoryId)
        {
            //Here the companyid is getting from the push notification and based on that we will redirect to the company detail Page
            if (companyId == 0 && categoryId == 0)
            {
                //1. if the company is zero means we couldnt handle some error from the push notification part 
                //in that case we will just navigate them to the main tab page
                try
                {
                    // Relative navigation, so MainTabPage is pushed onto the current stack; the
                    // message is sent only if navigation does not throw.
                    await NavigationService.NavigateAsync("MainTabPage");
                    MessagingCenter.Send(this, "NotificationReceived");
                    return;
                }
                catch (Exception)
                {
                    return;
                }
            }
            else
            {
                //2. if the category id is other than last minutes or any open slots we have to handle it
                var navigationParams = new NavigationParameters
                {
                    { "companyId", companyId }, // Assuming companyId is the company ID you received from the push notification
                    { "notificationClick", true },
                };

                // Only category 3 opens LastMinutesPage. Every other category, including 0 when
                // the company is non-zero, opens CompanyDetailPage with the same parameters.
                if (categoryId == 3)
                {
                    NavigationService.NavigateAsync("LastMinutesPage", navigationParams);
                    return;
                }
                // If the category is not "Last Minute Slot"
                NavigationService.NavigateAsync("CompanyDetailPage", navigationParams);
                return;
            }

        }
        #endregion

        /// <summary>
        /// Each refresh overwrites the token kept in SecureStorage under "FCM_Token".
        /// </summary>
        private async void OnTokenRefresh(object source, FirebasePushNotificationTokenEventArgs e)
        {
            await SecureStorage.SetAsync("FCM_Token", e.Token);
        }

        /// <summary>
        /// Order matters here. The connection must exist before the tables are created. The tables
        /// must exist before the language is loaded, and the language before the culture is set.
        /// Customer_ID must be set before the update check, and navigation must finish before the
        /// check so that MainPage exists for its modal popup.
        /// </summary>
        protected override async void OnInitialized()
        {
            // Loads the XAML-declared resources for the application.
            InitializeComponent();
            SyncfusionLicenseProvider.RegisterLicense("SYNCFUSION_LICENSE_KEY");
            // The connection comes from the platform's ISqliteConnection implementation.
            _SQLiteConnection = DependencyService.Get<ISqliteConnection>().GetConnection();
            notificationService = DependencyService.Get<INotificationService>();
            // sqlite-net's CreateTable creates each table when it is missing and otherwise leaves
            // existing rows in place.
            _SQLiteConnection.CreateTable<LocationModel>();
            _SQLiteConnection.CreateTable<MapLocationHelpModel>();
            _SQLiteConnection.CreateTable<LangaugeModel>();
            _SQLiteConnection.CreateTable<EmployeeCompanyModel>();
            _SQLiteConnection.CreateTable<UserModel>();
            _SQLiteConnection.CreateTable<VariableSlotsListData>();
            _SQLiteConnection.CreateTable<GetAllOpenSlotsModel.Result>();
            _SQLiteConnection.CreateTable<SettingsModel>();
            _SQLiteConnection.CreateTable<NotificationEnabledModel>();


            // Runs before SetCulture so that a stored language takes precedence over the device
            // culture.
            LoadApplicationSettings();
            Helpers.LocalizationResourceManager.Instance.SetCulture(new CultureInfo(CurrentLanguage));

            var requestProvider = new RequestProvider();
            var userAuthenticateService = new UserAuthenticateService(requestProvider);
            // IsFirstLaunchEver is true only on the first run after install. On that run a stored
            // SettingsModel row, if any, decides; with no row the onboarding path is taken.
            if (VersionTracking.IsFirstLaunchEver)
            {
                var check_launch = SQLiteConnection.Table<SettingsModel>().FirstOrDefault();
                if (check_launch != null)
                {
                    FirstLaunch = check_launch.firstLaunch;
                }
                else
                {
                    FirstLaunch = true;
                }
            }
            INavigationResult result;
            if (FirstLaunch)
            {
                // Clears the flag and persists it as the single SettingsModel row, since DeleteAll
                // removes any earlier rows before the insert.
                FirstLaunch = false;
                var data = new SettingsModel();
                data.firstLaunch = FirstLaunch;
                SQLiteConnection.DeleteAll<SettingsModel>();
                SQLiteConnection.Insert(data);
                var check = SQLiteConnection.Table<SettingsModel>().FirstOrDefault();
                // Onboarding starts at LastMinutePage inside a NavigationPage.
                result = await NavigationService.NavigateAsync("NavigationPage/LastMinutePage");
            }
            else
            {
                // A stored UserModel row is treated as a signed-in user; its id feeds Customer_ID
                // and the stack is reset to the main tabs.
                UserModel user = SQLiteConnection.Table<UserModel>().FirstOrDefault();
                if (user != null)
                {
                    Customer_ID = user.id;
                    result = await NavigationService.NavigateAsync("/NavigationPage/MainTabPage", null, false);
                }
                else
                {
                    // With no stored user the app opens the mobile number page.
                    result = await NavigationService.NavigateAsync("NavigationPage/MobileNumberPage");
                }

            }
            // Awaited after navigation so that MainPage exists when an update popup is pushed.
            await CheckForAppUpdatesAsync();
            // Setting whole MainPage to a custom Page when navigation to initial page fails for whatever reason.
            if (!result.Success)
            {
                SetMainPageFromException(result.Exception);
            }
        }

        /// <summary>
        /// Replaces the whole MainPage with a plain page. It shows the exception type name in bold
        /// and the full exception text in a scroll view. With a null exception the title reads
        /// "Unknown Error encountered" and the details are empty, because string.Format renders
        /// null as an empty string.
        /// </summary>
        public void SetMainPageFromException(Exception ex)
        {
            var layout = new StackLayout { Padding = new Thickness(40) };
            layout.Children.Add(new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Text = ex?.GetType()?.Name ?? "Unknown Error encountered",
                FontAttributes=FontAttributes.Bold,
            });
            layout.Children.Add(new ScrollView
            {
                Content = new Label
                {
                    Text = string.Format("{0}", ex),
                    LineBreakMode = LineBreakMode.WordWrap,
                }
            });

            MainPage = new ContentPage
            {
                Content = layout
            };
        }

        #region Notifications
        /// <summary>
        /// Starts another update check without awaiting it; CheckForAppUpdatesAsync catches its own
        /// errors. The token refresh handler is attached on every platform, but the received
        /// handler only on iOS. App Center is then started with Analytics and Crashes.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            CheckForAppUpdatesAsync();
            #region FCM


            CrossFirebasePushNotification.Current.OnTokenRefresh += OnTokenRefresh;
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                CrossFirebasePushNotification.Current.OnNotificationReceived += NotificationReceived;
            }
            #endregion
            Microsoft.AppCenter.AppCenter.Start("ios=APPCENTER_IOS_SECRET;" +
                "android=APPCENTER_ANDROID_SECRET;",
                typeof(Analytics), typeof(Crashes));
        }
        #endregion
      
        /// <summary>
        /// A stored language row wins. Otherwise the device code maps "nl" to id 2, "fr" to id 3
        /// and anything else to id 1, and the code itself is stored unchanged. A device reporting
        /// "de" therefore stores "de" with id 1, and SetCulture later uses "de".
        /// </summary>
        private void LoadApplicationSettings()
        {
            var savedLanguage = _SQLiteConnection.Table<LangaugeModel>().FirstOrDefault();
            if (savedLanguage != null)
            {
                App.CurrentLanguage = savedLanguage.langauge;
            }
            else
            {
                var newLanguage = new LangaugeModel();
                var CurrentLanguageCode = App.CurrentLanguage.ToLower();
                switch (CurrentLanguageCode)
                {
                    case "nl":
                        newLanguage.langauge = App.CurrentLanguage;
                        newLanguage.LanguageID = 2;
                        break;
                    case "fr":
                        newLanguage.langauge = App.CurrentLanguage;
                        newLanguage.LanguageID = 3;
                        break;
                    default:
                        newLanguage.langauge = App.CurrentLanguage;
                        newLanguage.LanguageID = 1;
                        break;
                }
                // DeleteAll keeps the table at one row, which is the row FirstOrDefault reads on
                // the next launch.
                _SQLiteConnection.DeleteAll<LangaugeModel>();
                _SQLiteConnection.Insert(newLanguage);
            }
        }

        /// <summary>
        /// Runs at most once per install. It unregisters and re-registers for push to obtain a
        /// fresh token, then saves the "TokenResetv4.5" flag in Application.Properties so that
        /// later calls skip the reset. It is called only after the customer has been linked to a
        /// new app version.
        /// </summary>
        private void CheckAndResetTokenIfNeeded()
        {
            var properties = Xamarin.Forms.Application.Current.Properties;
            bool hasTokenBeenReset = properties.ContainsKey("TokenResetv4.5") ? (bool)properties["TokenResetv4.5"] : false;

            if (!hasTokenBeenReset)
            {
                CrossFirebasePushNotification.Current.UnregisterForPushNotifications();
                CrossFirebasePushNotification.Current.RegisterForPushNotifications();
                properties["TokenResetv4.5"] = true;
                Xamarin.Forms.Application.Current.SavePropertiesAsync();
            }
        }

        /// <summary>
        /// Repeats the update check on every resume without awaiting it.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            CheckForAppUpdatesAsync();
        }
        /// <summary>
        /// Fetches the latest version from the server and compares it with the installed one. An
        /// older install gets the update popup. Otherwise, for a known customer, the server's
        /// latest version is linked to that customer when it differs from what the server has
        /// recorded. Any failure, such as a network error, a null result or a version string
        /// Version cannot parse, is reported to App Center and swallowed.
        /// </summary>
        private async Task CheckForAppUpdatesAsync()
        {
            try
            {
               
                var requestProvider = new RequestProvider();
                var userAuthenticateService = new UserAuthenticateService(requestProvider);
                 AppVersionResponseModel appVersion = await userAuthenticateService.GetAppVersion();
                // Version needs at least major.minor, so a string such as "4" throws here and the
                // check ends in the catch.
                Version currentVersion = new Version(VersionTracking.CurrentVersion);
                Version latestVersion = new Version(appVersion.result.version);
                var CompareVers = currentVersion.CompareTo(latestVersion);
                // Compares part by part: installed "4.5.0" against latest "4.6" gives minor 5 < 6,
                // so the result is negative and the popup is shown.
                if (currentVersion.CompareTo(latestVersion) < 0)
                {
                    UpdatePopUp updatePopUp = new UpdatePopUp();
                    // Pushed on every call where the install is older, so a check at init, on
                    // start or on resume can each show the popup.
                    await MainPage.Navigation.PushModalAsync(updatePopUp);
                }

                else if(Customer_ID!=0)
                {
                    var customerAppVersion = await userAuthenticateService.GetAppVersionByCustomerId(new CustomerAppVersionModel
                    {
                        CustomerId = Customer_ID
                    });
                    // The linked version is compared with the server's latest version, not the
                    // installed one, and a missing record counts as different.
                    if (customerAppVersion == null || customerAppVersion.result == null ||
                    customerAppVersion.result.version != appVersion.result.version)
                    {
                        await  userAuthenticateService.LinkCustomerToAppVersion(new CustomerAppVersionModel
                        {
                            CustomerId = Customer_ID,
                            AppVersion = appVersion.result.version
                        });
                        CheckAndResetTokenIfNeeded();
                    }

                }
            }
            catch(Exception ex)
            {
                // The stack trace, OS version, platform and device name are attached so the error
                // can be traced in App Center.
                Crashes.TrackError(ex, new Dictionary<string, string>
                {
                    {"Message:",ex.Message },
                    {"Stack Trace:",ex.StackTrace },
                    {"Version",DeviceInfo.VersionString},
                    {"Platform",DeviceInfo.Platform.ToString() },
                    {"Name",DeviceInfo.Name }

                });
            }
        }
    }

}
