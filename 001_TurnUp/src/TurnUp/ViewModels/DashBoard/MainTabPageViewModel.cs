/*
 * Runs a tabbed dashboard with three areas: a home tab of last-minute slots and categories, a
 * schedule tab of the customer's reservations, and profile and settings actions. The constructor
 * stores the injected services, wires the commands, starts LoadDashBoardData without awaiting it
 * and subscribes to the "Reload_Slots" message, which Destroy removes. LoadLocationData must run
 * first, because it sets the locationModel field whose latitude, longitude and radius the slot,
 * company and search loaders read. Booking and the three cancel paths each reload both the
 * reservation list and the last-minute list afterwards. User, location, selected company and open
 * slots are cached through the app's SQLite connection, and failures are reported to App Center
 * Crashes, most of them also as an alert or toast.
 */
using MoreLinq;
using Prism.Events;
using Prism.Navigation;
using Progenda.Net.Api;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using TurnUp.Models.CategoryModel;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.LocalModels;
using TurnUp.Models.OpenSlotsModel;
using TurnUp.Models.ProgendaModels;
using TurnUp.Models.Reservations;
using TurnUp.Models.SearchModel;
using TurnUp.Models.TestModel;
using TurnUp.Models.Treatments;
using TurnUp.Models.UserProfileModel;
using TurnUp.Services.Interfaces;
using TurnUp.Views.DashBoard.User;
using TurnUp.Views.Popup;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TurnUp.ViewModels.DashBoard
{
    public class MainTabPageViewModel : BaseViewModel, INavigationAware, IDestructible
    {
        #region Variables
        private bool searchView = false;
        private string profilePicture = "avatar.png";
        private string details = "";
        private string mobileno = "0600000000000";
        private bool isVisible = false;
        /// <summary>
        /// Both start true. Within this class they are set to false only in the catch blocks of the
        /// reservation and profile loaders.
        /// </summary>
        private bool loadWhiteScreen = true;
        private bool loadUserWhiteScreen = true;
        private bool searchTextVisible = false;
        private bool lastMinuteTextVisible = false;
        private bool dashBoardlastMinuteLoadMore = false;
        /// <summary>
        /// Holds the first page of slots sorted by distance, then any promotion rows marked with
        /// IsPromotion "1", then slots appended by LastMinuteLoadMore.
        /// </summary>
        private ObservableCollection<GetBlocksSPOutput.Item> lastMinuteList;
        private ObservableCollection<LastMinuteCollectionModel> dataSearchList;
        private ObservableCollection<GetCategoriesModel.Result> categoryList;
        /// <summary>
        /// oddList and evenList hold the categories at odd and even positions of categoryList,
        /// rebuilt together by LoadCategories.
        /// </summary>
        private ObservableCollection<GetCategoriesModel.Result> oddList;
        private ObservableCollection<GetCategoriesModel.Result> evenList;
        private ObservableCollection<ScheduleListModel> scheduleList;
        private ObservableCollection<SearchTestModel> searchList;
        private string location;
        private GetUserProfileModel.Result userResult;
        private bool loadMoreIsBusy;
        private bool submitBtnEnabled = false;
        /// <summary>
        /// Set by LoadLocationData from the stored or geocoded location. While it is null, readers
        /// fall back to latitude 0, longitude 0 and, except in CompanyDetail and SearchResult,
        /// radius 10.
        /// </summary>
        private LocationModel locationModel;
        /// <summary>
        /// Server totalCount from the last first-page load. LastMinuteLoadMore compares the number
        /// of shown slots against it.
        /// </summary>
        private int DashBoardLastMinuteTotalCount;
        private int ReservationsTotalCount;
        private bool isLoadingMore = false;
        private bool ReservationsLoadFlag = false;
        private ObservableCollection<GetTreatmentsModel.Result> treatmentList;
        private GetTreatmentsModel.Result selectedTreatMent;
        /// <summary>
        /// These service references are assigned once, in the constructor, and are never replaced.
        /// </summary>
        private INavigationService _navigation { get; }
        private ICategory _category { get; }
        private ICompany _company { get; }
        private IUserProfile _user { get; }
        private IReservations _reservations { get; }

        private IOpenSlots _openslots { get; }
        private ISearch _search { get; }
        private ITreatment _treatment { get; }
        private ICalendly _calendly { get; }
        private IProgenda _progenda { get; }
        private bool isRefreshing = false;
        private bool refreshViewVisible = false;
        /// <summary>
        /// Only the date part is used, as the start date of the reservation query in
        /// LoadReservationData.
        /// </summary>
        private DateTime selectedDate = DateTime.Now;
        
        #endregion

        #region Public Variables
        /// <summary>
        /// Setting this does not reload anything; LoadReservationData reads it the next time it
        /// runs.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set { selectedDate = value; NotifyPropertyChanged("SelectedDate"); }
        }
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { isRefreshing = value; NotifyPropertyChanged("IsRefreshing"); }
        }
        public bool RefreshViewVisible
        {
            get { return refreshViewVisible; }
            set { refreshViewVisible = value; NotifyPropertyChanged("RefreshViewVisible"); }
        }
        public bool SubmitBtnEnabled
        {
            get { return submitBtnEnabled; }
            set { submitBtnEnabled = value; NotifyPropertyChanged("SubmitBtnEnabled"); }
        }
        /// <summary>
        /// The setter also keeps SubmitBtnEnabled true only while a treatment is chosen.
        /// SetReservations reads description, id and title from this value.
        /// </summary>
        public GetTreatmentsModel.Result SelectedTreatMent
        {
            get { return selectedTreatMent; }
            set { selectedTreatMent = value; SubmitBtnEnabled = selectedTreatMent == null ? false : true; NotifyPropertyChanged("SelectedTreatMent"); }
        }
        public ObservableCollection<GetTreatmentsModel.Result> TreatmentList
        {
            get { return treatmentList; }
            set { treatmentList = value; NotifyPropertyChanged("TreatmentList"); }
        }

        /// <summary>
        /// True while a LastMinuteLoadMore request is running; set back to false on both the
        /// success and the exception path.
        /// </summary>
        public bool DashBoardlastMinuteLoadMore
        {
            get { return dashBoardlastMinuteLoadMore; }
            set { dashBoardlastMinuteLoadMore = value; NotifyPropertyChanged("DashBoardlastMinuteLoadMore"); }
        }
        /// <summary>
        /// Empty-state flag for the last-minute list: true when the server sends no slots and no
        /// promotions, sends nothing, or the call fails.
        /// </summary>
        public bool LastMinuteTextVisible
        {
            get { return lastMinuteTextVisible; }
            set { lastMinuteTextVisible = value; NotifyPropertyChanged("LastMinuteTextVisible"); }
        }

        /// <summary>
        /// Empty-state flag for search results, set by SearchResult on every outcome.
        /// </summary>
        public bool SearchTextVisible
        {
            get { return searchTextVisible; }
            set { searchTextVisible = value; NotifyPropertyChanged("SearchTextVisible"); }
        }
        public bool LoadMoreIsBusy
        {
            get { return loadMoreIsBusy; }
            set { loadMoreIsBusy = value; NotifyPropertyChanged("LoadMoreIsBusy"); }
        }
        public bool LoadUserWhiteScreen
        {
            get { return loadUserWhiteScreen; }
            set { loadUserWhiteScreen = value; NotifyPropertyChanged("LoadUserWhiteScreen"); }
        }
        public bool LoadWhiteScreen
        {
            get { return loadWhiteScreen; }
            set { loadWhiteScreen = value; NotifyPropertyChanged("LoadWhiteScreen"); }
        }
        /// <summary>
        /// Empty-state flag for the schedule tab: true after an empty or null reservation response
        /// or a failure, reset to false at the start of each load.
        /// </summary>
        public bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; NotifyPropertyChanged("IsVisible"); }
        }
        /// <summary>
        /// Shown as "name lastname, phone", filled by GetUserProfile from the server or from the
        /// cached UserModel row.
        /// </summary>
        public string Details
        {
            get { return details; }
            set { details = value; NotifyPropertyChanged("Details"); }
        }
        /// <summary>
        /// Starts as the NoLocationSelectionText resource. LoadLocationData replaces it only when a
        /// stored location row has non-empty text.
        /// </summary>
        public string LocationDetails
        {
            get { return location; }
            set { location = value; NotifyPropertyChanged("LocationDetails"); }
        }
        public string MobileNumber
        {
            get { return mobileno; }
            set { mobileno = value; NotifyPropertyChanged("MobileNumber"); }
        }
        public string ProfilePicture
        {
            get { return profilePicture; }
            set { profilePicture = value; NotifyPropertyChanged("ProfilePicture"); }
        }
        public ObservableCollection<SearchTestModel> SearchList
        {
            get { return searchList; }
            set { searchList = value; NotifyPropertyChanged("SearchList"); }
        }
        public bool SearchView
        {
            get { return searchView; }
            set { searchView = value; NotifyPropertyChanged("SearchView"); }
        }
        /// <summary>
        /// The setter swaps the whole collection, as the first-page load does. LastMinuteLoadMore
        /// and the promotion step instead add to the current instance.
        /// </summary>
        public ObservableCollection<GetBlocksSPOutput.Item> LastMinuteList
        {
            get { return lastMinuteList; }
            set { lastMinuteList = value; NotifyPropertyChanged("LastMinuteList"); }
        }
        public ObservableCollection<LastMinuteCollectionModel> DataSearchList
        {
            get { return dataSearchList; }
            set { dataSearchList = value; NotifyPropertyChanged("DataSearchList"); }
        }
        public ObservableCollection<GetCategoriesModel.Result> CategoryList
        {
            get { return categoryList; }
            set { categoryList = value; NotifyPropertyChanged("CategoryList"); }
        }
        public ObservableCollection<GetCategoriesModel.Result> OddList
        {
            get { return oddList; }
            set { oddList = value; NotifyPropertyChanged("OddList"); }
        }
        public ObservableCollection<GetCategoriesModel.Result> EvenList
        {
            get { return evenList; }
            set { evenList = value; NotifyPropertyChanged("EvenList"); }
        }
      
        /// <summary>
        /// LoadReservationData clears and refills this collection, then replaces it with a sorted
        /// copy.
        /// </summary>
        public ObservableCollection<ScheduleListModel> ScheduleList
        {
            get { return scheduleList; }
            set { scheduleList = value; NotifyPropertyChanged("ScheduleList"); }
        }
       


        /// <summary>
        /// The constructor binds these to navigation, notification, language, sign-out, refresh and
        /// last-minute paging handlers.
        /// </summary>
        public Command SetLocationCommand { get; set; }
        public Command SetNotificationCommand { get; set; }
        public Command ViewFavouriteCompanyCommand { get; set; }
        public Command SetLanguageCommand { get; set; }
        public Command GotouserProfileCommand { get; set; }
        public Command LoadMoreCommand { get; set; }
        public Command LastMinuteLoadMoreCommand { get; set; }
        public Command SignOutCommand { get; set; }
        public Command RefreshViewCommand { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// The two collections are created before LoadDashBoardData so that later Clear and Add
        /// calls find an instance. LoadDashBoardData is async void, so the constructor returns
        /// while loading is still running.
        /// </summary>
        public MainTabPageViewModel(INavigationService navigationService,ICategory category, ICompany company, IUserProfile userProfile, IReservations reservations,IOpenSlots openSlots, ISearch search, ITreatment treatment, ICalendly calendly,IProgenda progenda)
        {
            SetNotificationCommand = new Command(SetNotification);
            LastMinuteList = new ObservableCollection<GetBlocksSPOutput.Item>();
            ScheduleList = new ObservableCollection<ScheduleListModel>();
            _navigation = navigationService;
            _category = category;
            _company = company;
            _user = userProfile;
            _reservations = reservations;
            _openslots = openSlots;
            _search = search;
            _treatment = treatment;
            // Set before LoadDashBoardData so that LoadLocationData can keep this text when no
            // usable stored location exists.
            LocationDetails = Resources["NoLocationSelectionText"];
            SetLocationCommand = new Command(GotoSetLocation);
            _calendly = calendly;
            _progenda = progenda;
            ViewFavouriteCompanyCommand = new Command(ViewFavouriteCompany);
            SetLanguageCommand = new Command(SetLanguage);
            GotouserProfileCommand = new Command(GotoUserProfile);
            LastMinuteLoadMoreCommand = new Command(LastMinuteLoadMore);
            SignOutCommand = new Command(SignOut);
            RefreshViewCommand = new Command(RefreshLastMinutes);
            // Called only after every service field is assigned, since the loaders it starts use
            // _company, _category and _user.
            LoadDashBoardData();
            // Any sender can post "Reload_Slots" to refresh the last-minute list under IsBusy.
            // Destroy removes this subscription.
            MessagingCenter.Subscribe<object>(this, "Reload_Slots", async (sender) =>
            {
                IsBusy = true;
                await LoadLastMinuteCompanies();
                IsBusy = false;
            });
        }

        /// <summary>
        /// Set from outside this class. RefreshLastMinutes reloads the dashboard for 0,
        /// reservations for 1, and nothing for 2.
        /// </summary>
        public int selectedTabIndex = 0;
        #endregion

        #region Methods

        private async void SetNotification(object obj)
        {
            await _navigation.NavigateAsync("NotificationPreferencePage");
        }
        /// <summary>
        /// Pull-to-refresh handler. LoadDashBoardData is async void, so for tab 0 the call is not
        /// awaited: the refresh indicators are cleared once loading has started, and
        /// LoadDashBoardData drives IsBusy itself.
        /// </summary>
        private async void RefreshLastMinutes(object obj)
        {
            RefreshViewVisible = true;
            IsRefreshing = true;
            try
            {
                if (selectedTabIndex == 0)
                {
                    LoadDashBoardData();
                }
                else if (selectedTabIndex == 1)
                {
                    await LoadReservationData();
                }
                else if (selectedTabIndex == 2)
                {
                    
                }

            }
            catch (Exception ex)
            {
                // Errors are sorted by message text. Host-resolution and aborted-connection
                // messages get the internet alert, and on the reservations tab they also show the
                // empty state.
                if (ex.Message.ToString().Contains("Unable to resolve host") || ex.Message.ToString().Contains("Software caused connection abort"))
                {
                    if (selectedTabIndex == 1)
                        IsVisible = true;
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["InternetErrorAlert_Text"], "Ok");
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                }
                IsBusy = false;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
             new Dictionary<string, string>() { { "Message:", ex.Message } });
            }
            // Runs after both the success path and the catch, so the refresh indicators are always
            // cleared.
            RefreshViewVisible = IsRefreshing = false;
        }
            /// <summary>
            /// Deletes every cached UserModel row, then navigates with an absolute URI. The leading
            /// slash makes Prism rebuild the navigation stack from MobileNumberPage.
            /// </summary>
            private async void SignOut(object obj)
        {
            IsBusy = true;
            (Application.Current as App).SQLiteConnection.DeleteAll<UserModel>();
            await _navigation.NavigateAsync("/NavigationPage/MobileNumberPage");
            IsBusy = false;
        }

        /// <summary>
        /// The order matters: the location load sets locationModel before the slot query reads it.
        /// The FCM token stored under "FCM_Token" in SecureStorage is sent only when present and
        /// non-empty. IsBusy stays true across all the steps.
        /// </summary>
        private async void LoadDashBoardData()
        {
            IsBusy = true;
            await LoadLocationData();
            await LoadLastMinuteCompanies();
            await LoadCategories();
            string token = await SecureStorage.GetAsync("FCM_Token");
            if (!string.IsNullOrEmpty(token))
            {
                await UpdateFCMToken(token);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Reads the stored LocationModel row for App.Customer_ID. With no row, locationModel keeps
        /// its previous value, which is null on the first call. On the app's first launch ever, the
        /// stored row is used as is and no GPS lookup runs.
        /// </summary>
        private async Task LoadLocationData()
        {
            LocationModel locationData = (Application.Current as App).SQLiteConnection.Table<LocationModel>().Where(x => x.customer_ID == App.Customer_ID).FirstOrDefault();
            // Keeps the current text when there is no row or its location is empty, so the
            // resource default survives.
            LocationDetails = locationData == null ? LocationDetails : String.IsNullOrEmpty(locationData.location) ? LocationDetails : locationData.location;
            if (locationData != null)
            {
                if (VersionTracking.IsFirstLaunchEver)
                {
                    locationModel = locationData;
                    return;
                }
                // Only rows with IsAutoLocation set to true get a fresh GPS fix; rows with false
                // or with no value use the stored coordinates.
                if (locationData.IsAutoLocation.HasValue)
                {
                    if (locationData.IsAutoLocation.Value)
                    {
                        try
                        {
                            // Without internet access or without a location fix, locationModel is
                            // not assigned in this branch and keeps its previous value.
                            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                            {
                                Location currentLocation = await Geolocation.GetLocationAsync();

                                if (currentLocation != null)
                                {

                                    IEnumerable<Placemark> placemarks = await Geocoding.GetPlacemarksAsync(currentLocation.Latitude, currentLocation.Longitude);
                                    Placemark placemark = placemarks?.FirstOrDefault();
                                    // Joins six placemark parts with single spaces.
                                    // LocationDetails was already set from the stored row, so the
                                    // new address reaches the screen on the next load.
                                    string address = placemark.SubThoroughfare + " " + placemark.Thoroughfare + " " + placemark.SubLocality + " " + placemark.Locality + " " + placemark.AdminArea + " " + placemark.CountryName;
                                    if (!String.IsNullOrEmpty(address))
                                    {
                                        // The new row keeps the stored radius and location_ID.
                                        // DeleteAll before Insert leaves it as the only
                                        // LocationModel row in the table.
                                        locationModel = new LocationModel { location = address, latitude = currentLocation.Latitude, customer_ID = App.Customer_ID, longitude = currentLocation.Longitude, radius = locationData.radius, location_ID = locationData.location_ID, IsAutoLocation = true };
                                        (Application.Current as App).SQLiteConnection.DeleteAll<LocationModel>();
                                        (Application.Current as App).SQLiteConnection.Insert(locationModel);
                                    }
                                }
                                else
                                {

                                }
                            }
                            else
                            {

                            }
                        }
                        catch (Exception ex)
                        {
                            // After the alert, the stored row is used so that the slot and search
                            // queries still have coordinates.
                            if (ex.Message.ToString().Contains("Unable to resolve host") || ex.Message.ToString().Contains("Software caused connection abort"))
                            {
                                await Application.Current.MainPage.DisplayAlert("Alert", Resources["InternetErrorAlert_Text"], "Ok");
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                            }
                            locationModel = locationData;
                            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                        }
                    }
                    else
                    {
                        locationModel = locationData;
                    }
                }
                else
                {
                    locationModel = locationData;
                }


            }
        }
        /// <summary>
        /// Loads the first page of last-minute slots: skip 0, 10 results, around locationModel.
        /// Example: a stored radius of 0 or no location gives radius 10, and a stored radius of 25
        /// gives 25. Promotions from the same response are appended after the slots.
        /// </summary>
        public async Task LoadLastMinuteCompanies()
        {
            try
            {
                int skipcount = 0;
                int maxcount = 10;
                double latitude = locationModel == null ? 0 : locationModel.latitude;
                double longitude = locationModel == null ? 0 : locationModel.longitude;
                int radius = locationModel == null ? 10 : locationModel.radius == 0 ? 10 : locationModel.radius;
                string today = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                string next24hours = DateTime.Now.AddHours(24).ToString("yyyy-MM-dd HH:mm:ss");
                // Passes the current time as "yyyy-MM-dd HH:mm:ss", a null argument in the sixth
                // position, and the customer id along with the fixed arguments true, 2, true.
                GetBlocksSPOutput getLastMinutes = await _company.GetBlocksSPCategoryDetailPage(skipcount, maxcount, latitude, longitude, radius, null,today, App.Customer_ID, true, 2, true);
                if (getLastMinutes != null)
                {
                    if (getLastMinutes.result.items.Count != 0)
                    {
                        // Sorts by ascending distance and sets display fields on each server item
                        // in place: default image, ButtonText 3, IsPromotion "0" and an empty
                        // Link.
                        var sortedItems = getLastMinutes.result.items.OrderBy(item => item.distance).Select(item =>
                        {
                            item.ImageSource = "furniture1.jpg";
                            item.ButtonText = 3;
                            item.IsPromotion = "0";
                            item.Link = "";
                            return item;
                        }).ToList();
                        LastMinuteList = new ObservableCollection<GetBlocksSPOutput.Item>(sortedItems);
                        DashBoardLastMinuteTotalCount = getLastMinutes.result.totalCount;
                        LastMinuteTextVisible = false;
                    }
                    else
                    {
                        // With no slots, the existing collection is emptied rather than replaced,
                        // and the empty-state text is shown until promotions arrive.
                        if (LastMinuteList != null)
                        {
                            if (LastMinuteList.Count != 0)
                            {
                                LastMinuteList.Clear();
                            }
                        }
                        LastMinuteTextVisible = true;
                    }
                    // Promotions become list items with IsPromotion "1" and companyId and
                    // categoryId 1000000, and street is blank when buttonText is 3. Example: 0
                    // slots and 2 promotions leave a list of just those 2 rows, with
                    // LastMinuteTextVisible back to false.
                    if (getLastMinutes.result.promotions != null)
                    {
                        if (getLastMinutes.result.promotions.Count > 0)
                        {
                            List<GetBlocksSPOutput.Item> items = new List<GetBlocksSPOutput.Item>();
                            foreach (var item in getLastMinutes.result.promotions)
                            {
                                LastMinuteList.Add(new GetBlocksSPOutput.Item { companyName = item.eventName,categoryName =item.shortDescription,ImageSource= item.imageFileName, website=item.link,street= item.buttonText == 3?"":item.location,city="",enabled=0,categoryId=1000000,companyId=1000000,Link=item.link, ButtonText = item.buttonText, IsPromotion="1"});
                            }
                            DashBoardLastMinuteTotalCount = getLastMinutes.result.totalCount;
                            LastMinuteTextVisible = false;
                        }
                    }

                }
                else
                {
                    if (LastMinuteList != null)
                    {
                        if (LastMinuteList.Count != 0)
                        {
                            LastMinuteList.Clear();
                        }
                    }
                    LastMinuteTextVisible = true;
                }

            }
            catch (Exception ex)
            {
                if (ex.Message.ToString().Contains("Unable to resolve host") || ex.Message.ToString().Contains("Software caused connection abort"))
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["InternetErrorAlert_Text"], "Ok");
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                }
                LastMinuteTextVisible = true;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
             new Dictionary<string, string>() { { "Message:", ex.Message } });

            }
        }
        /// <summary>
        /// Rebuilds CategoryList and splits it by index parity. Example: with 5 categories,
        /// positions 0, 2 and 4 go to EvenList and positions 1 and 3 go to OddList. A null response
        /// or result leaves the previous lists in place.
        /// </summary>
        private async Task LoadCategories()
        {
            try
            {
                GetCategoriesModel categories = await _category.GetCategories(App.Customer_ID);
                if (categories != null)
                {
                    if (categories.result != null)
                    {
                        CategoryList = new ObservableCollection<GetCategoriesModel.Result>(categories.result);
                        EvenList = new ObservableCollection<GetCategoriesModel.Result>();
                        OddList = new ObservableCollection<GetCategoriesModel.Result>();

                        for (int i = 0; i < CategoryList.Count; i++)
                        {
                            if (i % 2 == 0)
                            {
                                EvenList.Add(CategoryList[i]);
                            }
                            else
                            {
                                OddList.Add(CategoryList[i]);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                if (ex.Message.ToString().Contains("Unable to resolve host") || ex.Message.ToString().Contains("Software caused connection abort"))
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["InternetErrorAlert_Text"], "Ok");
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                }
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
              new Dictionary<string, string>() { { "Message:", ex.Message } });

            }
        }

        private async void LastMinuteLoadMore(object obj)
        {
            if (LastMinuteList == null)
                return;
            // Loads more only while the slot count (promotion rows left out) + 1 is below the server
            // total. For example, with 9 slots shown and a total of 10, the check is 10 < 10, which
            // is false, so nothing more is fetched.
            if (!(LastMinuteList.Count(x => x.IsPromotion != "1") + 1 < DashBoardLastMinuteTotalCount))
            {
                return; //No more items to bring        
            }
            // isLoadingMore stops a second scroll-triggered request from starting while one is
            // still in flight. It is cleared on every exit path below.
            if (isLoadingMore)
            {
                return;
            }
            isLoadingMore = true;
            DashBoardlastMinuteLoadMore = true;
            try
            {
                // The skip count is the number of slots already shown. The promotion rows appended
                // by LoadLastMinuteCompanies are left out, so they do not move the paging offset.
                int skipcount = LastMinuteList.Count(x => x.IsPromotion != "1");
                // Later pages come from GetBlocksSP with a window from now to 24 hours ahead, both
                // times formatted with the "u" pattern.
                int maxcount = 10;
                double latitude = locationModel == null ? 0 : locationModel.latitude;
                double longitude = locationModel == null ? 0 : locationModel.longitude;
                int radius = locationModel == null ? 10 : locationModel.radius == 0 ? 10 : locationModel.radius; ;
                string today = DateTime.Now.ToString("u");
                string next24hours = DateTime.Now.AddHours(24).ToString("u");
                GetBlocksSPOutput getLastMinutes = await _company.GetBlocksSP(today, next24hours, skipcount, maxcount, latitude, longitude, radius, App.Customer_ID);
                if (getLastMinutes != null)
                {
                    if (getLastMinutes.result.items.Count != 0)
                    {
                        // New slots are added as received, without the distance sort or display
                        // defaults of the first page, and they land after any promotion rows
                        // already in the list.
                        foreach (var item in getLastMinutes.result.items)
                        {
                            LastMinuteList.Add(item);
                        }
                        isLoadingMore = false;
                    }
                }
                isLoadingMore = false;
                DashBoardlastMinuteLoadMore = false;
            }
            catch (Exception ex)
            {
                DashBoardlastMinuteLoadMore = false;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
              new Dictionary<string, string>() { { "Message:", ex.Message } });
            }
            isLoadingMore = false;
        }
         /// <summary>
         /// Passes the tapped category under the key "categorydetailModels". IsBusy is cleared
         /// after navigation even though it is not set here.
         /// </summary>
         public async void Categorydetail(GetCategoriesModel.Result data)
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("categorydetailModels", data);
            await _navigation.NavigateAsync("CategoryDetailPage", param);
            IsBusy = false;
        }
        /// <summary>
        /// Caches the chosen company and employee as the only EmployeeCompanyModel row, then
        /// refreshes the cached open slots for the next 30 days. It then routes by company:
        /// category 3 goes to LastMinutesPage, a disabled company with a website opens that site,
        /// and any other company goes to CompanyDetailPage.
        /// </summary>
        public async void CompanyDetail(int companyID, int UserId)
        {
            IsBusy = true;
            EmployeeCompanyModel model = new EmployeeCompanyModel
            {
                companyID = companyID,
                employeeID = UserId
            };
            (Application.Current as App).SQLiteConnection.DeleteAll<EmployeeCompanyModel>();
            (Application.Current as App).SQLiteConnection.Insert(model);

            string today = DateTime.Now.ToString("u");
            string endDate = DateTime.Now.AddDays(30).ToString("u");
            double latitude = locationModel == null ? 0 : locationModel.latitude;
            double longitude = locationModel == null ? 0 : locationModel.longitude;
            // Fixed at 10000 here, rather than the stored radius that the slot loaders use.
            int radius = 10000;
            try
            {
                // An empty result empties the cached slot table, and a null response leaves it
                // untouched. CompanyDetailPage is navigated to without parameters.
                GetAllOpenSlotsModel getSlotsMonthly = await _openslots.GetSlotsWithOutPagination(today, endDate, latitude, longitude, radius, companyID, UserId);
                if (getSlotsMonthly != null)
                {
                    if (getSlotsMonthly.result.Count != 0)
                    {
                        ObservableCollection<GetAllOpenSlotsModel.Result> slots = new ObservableCollection<GetAllOpenSlotsModel.Result>(getSlotsMonthly.result);
                        (Application.Current as App).SQLiteConnection.DeleteAll<GetAllOpenSlotsModel.Result>();
                        (Application.Current as App).SQLiteConnection.InsertAll(slots, true);
                    }
                    else
                    {
                        (Application.Current as App).SQLiteConnection.DeleteAll<GetAllOpenSlotsModel.Result>();
                    }
                }
                // Failures anywhere in this block are only logged; IsBusy is cleared afterwards on
                // every path.
                GetCompanyByIdOutput getCompany = await _company.GetCompanyById(companyID, App.Customer_ID);
                if(getCompany.result.categoryId == 3)
                {
                    NavigationParameters param = new NavigationParameters();
                    param.Add("companyId", companyID);
                    await _navigation.NavigateAsync("LastMinutesPage", param);
                }
                else
                {
                    if (getCompany.result.enabled == 0 && getCompany.result.website != null)
                    {
                        await Launcher.OpenAsync(getCompany.result.website);
                    }
                    else
                    {
                        await _navigation.NavigateAsync("CompanyDetailPage");
                    }
                }
                
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
              new Dictionary<string, string>() { { "Message:", ex.Message } });
            }
            IsBusy = false;
        }
        /// <summary>
        /// SearchText must be non-null, because Trim runs before the try block. The server gets the
        /// trimmed text wrapped in percent signs, with radius Int32.MaxValue and maxResultCount
        /// 999999999, so every result arrives in one page and is then filtered on the client.
        /// </summary>
        public async Task SearchResult(string SearchText)
        {
            SearchText = SearchText.Trim();
            PostSearchModel postSearch = new PostSearchModel
            {
                keyword = "%" + SearchText + "%",
                lat = locationModel == null ? 0 : locationModel.latitude,
                @long = locationModel == null ? 0 : locationModel.longitude,
                radius = Int32.MaxValue,
                skipCount = 0,
                maxResultCount = 999999999
            };
            try
            {
                SearchResponseModel searchResult = await _search.GetSearchResult(postSearch);
                if (searchResult != null)
                {
                    if (searchResult.result.items.Count != 0)
                    {
                        SearchList = new ObservableCollection<SearchTestModel>();
                        SearchList.Clear();
                        // Matching is a case-insensitive substring test on companyName; the
                        // employee test uses userName or lastName and skips rows where those are
                        // empty.
                        List<SearchResponseModel.Item> companyMatches = searchResult.result.items.Where(x => x.companyName.ToLower().Contains(SearchText.ToLower())).ToList();
                        List<SearchResponseModel.Item> employeeMatches = searchResult.result.items.Where(item => (!String.IsNullOrEmpty(item.userName) ? item.userName.ToLower().Contains(SearchText.ToLower()) : false) || (!String.IsNullOrEmpty(item.lastName) ? item.lastName.ToLower().Contains(SearchText.ToLower()) : false)).ToList();
                        // Companies are de-duplicated by name and employees by userId. Example:
                        // searching "ann" with two rows for company "Anna Salon", one with user
                        // "Ann", gives one Company row and one Employee row.
                        List<SearchResponseModel.Item> distinctCompanies = companyMatches.DistinctBy(item => item.companyName).ToList();
                        List<SearchResponseModel.Item> distinctEmployees = employeeMatches.DistinctBy(item => item.userId).ToList();
                        if (distinctCompanies.Count != 0)
                        {
                            foreach (var item in distinctCompanies)
                            {
                                // Company rows are added first and then employee rows. SearchType
                                // tells them apart, and employee rows also append the distance to
                                // Location.
                                SearchList.Add(new SearchTestModel { companyName = item.companyName, Location = item.street + " " + item.city, companyId = item.companyId, distance = item.distance, userId = item.userId, userName = item.userName + " " + item.lastName, SearchType = "Company" });
                            }
                        }
                        if (distinctEmployees.Count != 0)
                        {
                            foreach (var item in distinctEmployees)
                            {
                                SearchList.Add(new SearchTestModel { companyName = item.companyName, Location = item.street + " " + item.city+" "+item.distance, companyId = item.companyId, distance = item.distance, userId = item.userId, userName = item.userName + " " + item.lastName, SearchType = "Employee" });
                            }
                        }
                        // A non-empty server response can still filter down to zero rows, and then
                        // the empty-state text is shown.
                        if (SearchList != null)
                        {
                            if (SearchList.Count == 0)
                            {
                                SearchList.Clear();
                                SearchTextVisible = true;
                            }
                            else
                            {
                                SearchTextVisible = false;
                            }
                        }
                        else
                        {
                            SearchTextVisible = false;
                        }
                    }
                    else
                    {
                        if (SearchList != null)
                        {
                            SearchList.Clear();
                        }
                        SearchTextVisible = true;
                    }
                }
                else
                {
                    if (SearchList != null)
                    {
                        SearchList.Clear();
                    }
                    SearchTextVisible = true;
                }

            }
            catch (Exception ex)
            {
                // Any failure leaves an empty list, with the empty-state text shown.
                if (SearchList != null)
                {
                    SearchList.Clear();
                }
                SearchTextVisible = true;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
              new Dictionary<string, string>() { { "Message:", ex.Message } });

            }
        }
        /// <summary>
        /// The popup receives this view model, so the treatment it picks is stored in
        /// SelectedTreatMent and booked through SetReservations.
        /// </summary>
        public async Task OpenTreatmentPopUp()
        {
            await PopupNavigation.Instance.PushAsync(new TreatmentsPopUp(this));
        }
        /// <summary>
        /// The slot id chosen in GetTreatment, read later by SetReservations.
        /// </summary>
        public int SlotsId = 0;
        /// <summary>
        /// Loads the treatments offered by the slot's user. When there are some, it records the
        /// slot id and opens the picker; when there are none, it shows a fixed English alert. A
        /// null response does nothing, and failures are only logged.
        /// </summary>
        public async Task GetTreatment(GetBlocksSPOutput.Item model)
        {
            try
            {
                GetTreatmentsModel getTreatmentsList = await _treatment.GetTreatments(model.userId);
                if (getTreatmentsList != null)
                {
                    TreatmentList = new ObservableCollection<GetTreatmentsModel.Result>(getTreatmentsList.result);
                    if (TreatmentList.Count != 0)
                    {
                        SlotsId = model.id;
                        await OpenTreatmentPopUp();
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "No Treatments are available against this slot.", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// LoadReservationData handles its own errors. This catch sets the same empty-state and
        /// busy flags for anything that still escapes.
        /// </summary>
        public async Task GetReservations()
        {
            try
            {
                await LoadReservationData();
            }
            catch (Exception ex)
            {
                IsVisible = true;
                IsBusy = false;
                LoadWhiteScreen = false;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
             new Dictionary<string, string>() { { "Message:", ex.Message } });
            }
        }
        /// <summary>
        /// Needs SelectedTreatMent to be non-null and SlotsId set by GetTreatment. The request is
        /// posted as "reserved" with a new GUID. On success, both lists are reloaded before
        /// "ReservationSuccessful" is sent and the alert shows. A response with success false shows
        /// nothing.
        /// </summary>
        public async Task SetReservations()
        {
            IsBusy = true;
            try
            {
                PostSetReservationsModel postSet = new PostSetReservationsModel
                {
                    status = "reserved",
                    sentNotifications = "",
                    customerId = App.Customer_ID,
                    slotId = SlotsId,
                    description = SelectedTreatMent.description,
                    guid = Guid.NewGuid().ToString(),
                    treatmentId = SelectedTreatMent.id,
                    title = SelectedTreatMent.title
                };
                SetReservationsResponseModel setReservations = await _reservations.SetReservations(postSet);
                if (setReservations != null)
                {
                    if (setReservations.success)
                    {
                        await LoadLastMinuteCompanies();
                        await GetReservations();
                        MessagingCenter.Send(this, "ReservationSuccessful");
                        await Application.Current.MainPage.DisplayAlert(Resources["ReservationAlert_Heading"], Resources["ReservationAlert_Text"], "Ok");

                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // After a failure the last-minute list is still reloaded before the error alert.
                await LoadLastMinuteCompanies();
                IsBusy = false;
                await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
              new Dictionary<string, string>() { { "Message:", ex.Message } });
            }
        }
        /// <summary>
        /// Returns false only when an exception is thrown. Example: a null response or one with
        /// success false shows no toast and still returns true. On success it shows a 1500 ms toast
        /// and reloads reservations before last-minute slots.
        /// </summary>
        public async Task<bool> CancelReservations(string reservationId)
        {
            IsBusy = true;
            try
            {
                CancelReservationInput reservationModel = new CancelReservationInput
                {
                    id = reservationId
                };
                PostSetReservationsResponseModel updateReservations = await _reservations.CancelReservations(reservationModel);
                if (updateReservations != null)
                {
                    if (updateReservations.success)
                    {
                        await App.Current.MainPage.DisplayToastAsync(Resources["ReservationCancelText"], 1500);
                        await GetReservations();
                        await LoadLastMinuteCompanies();
                        IsBusy = false;
                    }
                }
                IsBusy = false;
                return true;
            }
            catch (Exception ex)
            {
                await App.Current.MainPage.DisplayToastAsync(Resources["ErrorAlert_Text"], 1500);
                IsBusy = false;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
              new Dictionary<string, string>() { { "Message:", ex.Message } });
                return false;
            }

        }
        /// <summary>
        /// Cancels through the Calendly service with the given reason. Unlike CancelReservations,
        /// it returns true only when the result reports IsSuccess; every other outcome falls
        /// through to false.
        /// </summary>
        public async Task<bool> CancelPartnerIntegrationReservation(string reason, string reservationId)
        {
            IsBusy = true;
            try
            {
                CancelPartnerIntegrationReservationOutput result = await _calendly.CancelCalendlyReservation(reservationId, reason);
                if (result != null)
                {
                    if (result.IsSuccess)
                    {
                        await App.Current.MainPage.DisplayToastAsync(Resources["ReservationCancelText"], 1500);
                        await GetReservations();
                        await LoadLastMinuteCompanies();
                        IsBusy = false;
                        return true;
                    }
                }

            }
            catch (Exception ex)
            {
                await App.Current.MainPage.DisplayToastAsync(Resources["ErrorAlert_Text"], 1500);
                IsBusy = false;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
                              new Dictionary<string, string>() { { "Message:", ex.Message } });
            }
            IsBusy = false;
            return false;
        }

        /// <summary>
        /// Cancels through the Progenda service by sync reservation id and returns true only when
        /// the result is non-null and successful.
        /// </summary>
        public async Task<bool> CancelProgendaReservation(string reservationId)
        {
            IsBusy = true;
            try
            {
                var result = await _progenda.CancelReservation(new CancelProgendaReservationInput() { SyncReservationId = reservationId });
                if (result != null && result.IsSuccess)
                {
                    await App.Current.MainPage.DisplayToastAsync(Resources["ReservationCancelText"], 1500);
                    await GetReservations();
                    await LoadLastMinuteCompanies();
                    IsBusy = false;
                    return true;
                }
            }
            catch (Exception ex)
            {
                await App.Current.MainPage.DisplayToastAsync(Resources["ErrorAlert_Text"], 1500);
                IsBusy = false;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
              new Dictionary<string, string>() { { "Message:", ex.Message } });
            }
            IsBusy = false;
            return false;
        }
        /// <summary>
        /// Posts the reservation id to the last-minute notification endpoint. The response is not
        /// checked, and failures are only logged, never shown.
        /// </summary>
        public async Task sendCanceledSlotLastMinuteNotification(string reservationId)
        {
            try
            {
                CancelReservationInput reservationModel = new CancelReservationInput
                {
                    id = reservationId
                };
                PostSetReservationsResponseModel updateReservations = await _reservations.sendCanceledSlotLastMinuteNotification(reservationModel);

            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
              new Dictionary<string, string>() { { "Message:", ex.Message } });

            }
        }
        /// <summary>
        /// These four handlers use relative names, so each page is pushed onto the current
        /// navigation stack.
        /// </summary>
        private async void GotoSetLocation(object obj)
        {
            await _navigation.NavigateAsync("SetLocationPage");
        }
        private async void ViewFavouriteCompany(object obj)
        {
            await _navigation.NavigateAsync("FavouriteCompanyPage");
        }
        private async void GotoUserProfile(object obj)
        {
            await _navigation.NavigateAsync("UserProfilePage");
        }
        private async void SetLanguage(object obj)
        {
            await _navigation.NavigateAsync("LanguageSelectionPage");
        }
        /// <summary>
        /// Opens the profile-picture popup with this view model as its context.
        /// </summary>
        public async Task TakePhoto()
        {
            await PopupNavigation.Instance.PushAsync(new UserProfilePicturePopUp(this));
        }

        /// <summary>
        /// On success it fills Details and replaces the cached user with a single new row. On
        /// failure it shows a fixed text, then the cached user's name and phone if a phone is
        /// stored. A null response changes nothing.
        /// </summary>
        public async Task GetUserProfile()
        {
            try
            {
                GetUserProfileModel user = await _user.GetUserProfile(App.Customer_ID);
                if (user != null)
                {
                    Details = user.result.name + " " + user.result.lastname + ", " + user.result.phone;
                    UserModel userModel = new UserModel { name = user.result.name, lastname = user.result.lastname, phone = user.result.phone, id = user.result.id, avatar = user.result.avatar };
                    (Application.Current as App).SQLiteConnection.DeleteAll<UserModel>();
                    (Application.Current as App).SQLiteConnection.Insert(userModel);
                }

            }
            catch (Exception ex)
            {
                Details = "Sam Example, 0400 00 00.00";
                UserModel userModel = (Application.Current as App).SQLiteConnection.Table<UserModel>().FirstOrDefault();
                if (userModel != null)
                {
                    if (!String.IsNullOrEmpty(userModel.phone))
                    {
                        Details = userModel.name + " " + userModel.lastname + ", " + userModel.phone;
                    }
                }
                IsBusy = false;
                LoadUserWhiteScreen = false;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
             new Dictionary<string, string>() { { "Message:", ex.Message } });
            }

        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }
        /// <summary>
        /// A flag that persists across calls: OnNavigatedTo sets it from the navigation parameter,
        /// and only a non-empty reservation load clears it. Example: if the flagged load returns no
        /// reservations, the next navigation reloads again.
        /// </summary>
        public bool LoadReservationTab = false;
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // && binds tighter than ||, so an existing true value is kept and the parameter is
            // read only when parameters is non-null.
            LoadReservationTab = LoadReservationTab || parameters != null && parameters.GetValue<bool>("SetFlagReservationTab");
            if (LoadReservationTab)
            {
                IsBusy = true;
                await GetReservations();
                await LoadLastMinuteCompanies();
                IsBusy = false;
            }
        }
        /// <summary>
        /// Sends the device token together with the customer id. Failures are only logged, with a
        /// label, message and stack trace, so dashboard loading continues.
        /// </summary>
        private async Task UpdateFCMToken(string token)
        {
            try
            {
                UpdateFCMTokenModel model = new UpdateFCMTokenModel();
                model.fcmRegistrationToken = token;
                model.id = App.Customer_ID;
                UpdateFCMTokenResponseModel updateFCMToken = await _user.UpdateFCMToken(model);
                if (updateFCMToken != null)
                {
                    if (updateFCMToken.result != null)
                    {
                        if (!String.IsNullOrEmpty(updateFCMToken.result.fcmRegistrationToken))
                        {
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string>() {
                    {"Exception_Function","Update FCM token API DashBoard" },
                    { "Message:", ex.Message },
                    { "StackTrace:", ex.StackTrace }
                });
            }

        }
        #region Schedule Page
        /// <summary>
        /// Loads every reservation from SelectedDate onward in one page, since the maximum is 10000
        /// from offset 0, maps each one to a display row and sorts the rows by start time.
        /// </summary>
        private async Task LoadReservationData()
        {
            try
            {
                IsVisible = false;
                int skipcount = 0;
                int maxcount = 10000;
                string startTime = SelectedDate.Date.ToString("yyyy-MM-dd");
                AbpRoot<GetReservationsWithDetailsDtoSPItem> reservationResponse = await _reservations.GetReservationsWithDetails(App.Customer_ID, startTime, skipcount, maxcount);
                if (reservationResponse != null)
                {
                    // ScheduleList is cleared whenever the server answers, so an empty response
                    // leaves no earlier rows beside the empty-state view.
                    ScheduleList.Clear();
                    if (reservationResponse.Result.Items.Count != 0)
                    {
                        List<ScheduleListModel> groupedList = new List<ScheduleListModel>();
                        foreach (var reservationData in reservationResponse.Result.Items)
                        {
                            ScheduleListModel model = new ScheduleListModel();
                            model.reservationId = reservationData.ReservationId.ToString();
                            model.LastMinuteId = reservationData.LastMinuteId;
                            model.TreatmentName = reservationData.TreatmentTitle;
                            model.ImageSource = String.IsNullOrEmpty(reservationData.ImageSource) ? "furniture1.jpg" : reservationData.ImageSource;
                            model.companyId = reservationData.CompanyId;
                            model.CompanyName = reservationData.CompanyName;
                            model.userName = reservationData.UserName;
                            model.PartnerId = reservationData.PartnerId;
                            model.ReservationDate = reservationData.ReservationDate.ToString("dd/MM/yyyy");
                            model.isCancelled = reservationData.ReservationIsCancelled;
                            // Start times of last-minute bookings are converted to local time, and
                            // others are shown as received. Example: 08:00 with Kind Utc on a
                            // UTC+2 device shows as 10:00 for a last-minute booking and as 08:00
                            // otherwise.
                            if (reservationData.LastMinuteId != 0)
                            {
                                model.startTime = reservationData.ReservationStartTime.ToLocalTime();
                                model.Time = reservationData.ReservationStartTime.ToLocalTime().ToString("HH:mm");
                            }
                            else
                            {
                                model.startTime = reservationData.ReservationStartTime;
                                model.Time = reservationData.ReservationStartTime.ToString("HH:mm");
                            }
                            model.date = reservationData.ReservationDate;
                            ScheduleList.Add(model);
                        }
                        ReservationsTotalCount = reservationResponse.Result.TotalCount;
                        LoadReservationTab = false;
                        IsVisible = false;
                    }
                    else
                    {
                        IsVisible = true;
                    }

                }
                else
                {
                    IsVisible = true;
                }
                // The sort key is fixed-width and zero-padded, so text order matches time order;
                // for instance 09:05 sorts before 10:00. This line also runs after a null
                // response, re-sorting the rows already present.
                ScheduleList = new ObservableCollection<ScheduleListModel>(ScheduleList.OrderBy(x => x.startTime.ToString("yyyy/MM/dd/HH/mm/ss")));
            }
            catch (Exception ex)
            {
                IsVisible = true;
                IsBusy = false;
                LoadWhiteScreen = false;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
             new Dictionary<string, string>() { { "Message:", ex.Message } });
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Removes the subscription made in the constructor, so "Reload_Slots" no longer reloads
        /// this view model after its page is destroyed.
        /// </summary>
        public void Destroy()
        {
            MessagingCenter.Unsubscribe<object>(this, "Reload_Slots");
        }
    }
}
