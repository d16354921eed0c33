/*
 * Backs a category page that lists bookable open slots for one category near the customer's saved
 * location, with a switch between all companies and favourite companies, and a list of last-minute
 * slots that count down to their start. Navigating in with a category sets CategoryID and the
 * title, then reads the stored location before the first slot query, because every query takes its
 * coordinates and radius from locationModel. The first page replaces OpenSlotsList, later pages
 * are appended to it, and the "Reload_Slots" message repeats the first-page load for the current
 * filter. Opening a company refreshes the locally cached slots for it before navigating, and
 * failures are reported to App Center Crashes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using TurnUp.Helpers;
using TurnUp.Models.CategoryModel;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.LocalModels;
using TurnUp.Models.OpenSlotsModel;
using TurnUp.Models.Treatments;
using TurnUp.Services.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TurnUp.ViewModels.Category
{
    /// <summary>
    /// Holds its "Reload_Slots" subscription from construction until Prism calls Destroy, and
    /// exposes its state through properties that call NotifyPropertyChanged for the bound page.
    /// </summary>
    public class CategoryDetailViewModel : BaseViewModel,INavigationAware,IDestructible
    {
        #region Members
        INavigationService _navigationService;
        /// <summary>
        /// Category last received through navigation; only its name and id are read.
        /// </summary>
        GetCategoriesModel.Result categoryModel;
        int openSlotsCount = 0;
        ObservableCollection<GetCategoryOpenSlots.Item> lastMinute = null;
        int lastSlotsCount = 0;
        /// <summary>
        /// Saved location of the current customer, null until LoadLocationData finds a row; while
        /// null, every query sends latitude and longitude 0.
        /// </summary>
        LocationModel locationModel;
        int LastMinuteTotalCount = 0;
        ObservableCollection<GetBlocksSPOutput.Item> openSlotsList = null;
        /// <summary>
        /// Category whose slots are requested; it keeps its previous value, 0 at first, when the
        /// navigation brings a category with an empty name.
        /// </summary>
        public int CategoryID = 0;

        #endregion
        #region Services
        IOpenSlots _openSlots { get; }
        ITreatment _treatment { get; }
        INewTreatment _newTreatment { get; }
        ICompany _company { get; }
        IReservations _reservations { get; }
        #endregion

        #region Ctor
        public CategoryDetailViewModel(INavigationService navigationService, IOpenSlots openSlots, IReservations reservations, ITreatment treatment,
            ICompany company)
        {
            _navigationService = navigationService;
            _company = company;
            _openSlots = openSlots;
            _reservations = reservations;
            _treatment = treatment;
            
            // goBack ignores the command parameter.
            GoBackCommand = new Command(goBack);

            // Created here so that later loads can clear it or append to it; the loaders only ever
            // replace it with new collections, so it is not null afterwards.
            OpenSlotsList = new ObservableCollection<GetBlocksSPOutput.Item>();

            // Any sender posting "Reload_Slots" reloads the first page of the slots the filter
            // shows (all or favourites). Destroy removes this subscription.
            MessagingCenter.Subscribe<object>(this, "Reload_Slots", async sender =>
            {
                IsBusy = true;
                // The loaders also set and clear IsBusy themselves, so the flag is already false
                // before this handler clears it.
                await (FavouriteBtnTrigger ? LoadFavouriteCompaniesOpenSlots() : LoadOpenSlots());
                IsBusy = false;
            });


          
        }

        #endregion

        #region Commands

        public Command GoBackCommand { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Starts a one-second timer that updates the countdown of each last minute slot
        /// </summary>
        private void StartTimer()
        {
            // The callback runs on the UI thread every second; returning false stops this timer
            // and returning true schedules the next tick, so the countdown ends once
            // LastMinuteList is null or empty.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (LastMinuteList == null)
                {
                    return false;
                }
                else
                {
                    if (LastMinuteList.Count == 0)
                    {
                        return false;
                    }
                    else
                    {
                      

                        foreach (var item in LastMinuteList)
                        {
                            DateTime currentTime = DateTime.Now;
                            // Compare gives zero or less once the start time is reached, so slots
                            // that have started show 00:00:00 instead of a negative span.
                            int result = DateTime.Compare(item.startsAt,currentTime);
                            
                            if (result <= 0)
                            {
                                item.Timer = "00:00:00";
                            }
                            else if (result > 0)
                            {
                                TimeSpan timeLeft = item.startsAt.Subtract(currentTime);
                                // Each part is padded to two digits when it has one digit: 2
                                // hours, 4 minutes and 9 seconds left give 02:04:09.
                                // TimeSpan.Hours excludes whole days, so only spans under a day
                                // are shown in full.
                                item.Timer = (Math.Abs(timeLeft.Hours).ToString().Length == 1
                                    ? Math.Abs(timeLeft.Hours).ToString("D2") : Math.Abs(timeLeft.Hours).ToString())
                                    + ":" + (Math.Abs(timeLeft.Minutes).ToString().Length == 1
                                    ?
                                    Math.Abs(timeLeft.Minutes).ToString("D2") :
                                    Math.Abs(timeLeft.Minutes).ToString())
                                    + ":" +
                                    (Math.Abs(timeLeft.Seconds).ToString().Length == 1
                                    ?
                                    Math.Abs(timeLeft.Seconds).ToString("D2")
                                    :
                                    Math.Abs(timeLeft.Seconds).ToString());
                            }
                        }

                        // Keeps the timer running for another second.
                        return true;
                    }
                }
            });
        }
        /// <summary>
        /// This function is for last minute slots which contains companies
        /// </summary>
        /// <returns></returns>
        private async Task LoadLastMinutes()
        {
            
            try
            {

                // Requests the first ten slots that start within the next 24 hours, inside radius
                // 10000 around the saved location.
                int skipcount = 0;
                int maxcount = 10;
                // "u" is the universal sortable pattern yyyy-MM-dd HH:mm:ssZ, applied here to
                // local time.
                string today = (DateTime.Now.ToString("u"));
                string next24hours = (DateTime.Now.AddHours(24).ToString("u"));
                double latitude = locationModel == null ? 0 : locationModel.latitude;
                double longitude = locationModel == null ? 0 : locationModel.longitude;
                int radius = 10000;

                var getLastMinutes = await _openSlots.GetLastMinutesSlotsCategory(today, next24hours, skipcount, maxcount,
                      CategoryID, latitude, longitude, radius);

                
                if (getLastMinutes != null)
                {
                    
                    if (getLastMinutes.result.items.Count != 0)
                    {

                        // A new collection replaces the old one, and a new countdown timer is
                        // started for it.
                        LastMinuteList = new ObservableCollection<GetCategoryOpenSlots.Item>(getLastMinutes.result.items);
                        StartTimer();

                        // The server's totalCount is kept apart from the ten or fewer items shown.
                        LastMinuteTotalCount = getLastMinutes.result.totalCount;
                        LastMinuteTextVisible = false;
                    }
                    else
                    {
                        // An empty answer clears the existing list in place, which stops the
                        // countdown on its next tick, and shows the no-results text.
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
                else
                {
                    // A null answer is handled the same way as an empty one.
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
                // On failure only the no-results text is shown; the list keeps whatever it held.
                LastMinuteTextVisible = true;
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }

        }

        /// <summary>
        /// Appends the next page for the filter currently chosen. The skip count is the current
        /// list length, so the page starts right after what is already shown.
        /// </summary>
        public async Task LoadMoreOpenSlots()
        {
            try
            {
                int skipcount = OpenSlotsList.Count;
                int maxcount = 10;
                string endDate = (DateTime.Now.AddDays(30).ToString("u"));
                string startDate = (DateTime.Now.ToString("u"));
                double latitude = locationModel == null ? 0 : locationModel.latitude;
                double longitude = locationModel == null ? 0 : locationModel.longitude;
                // With no saved location, or a saved radius of 0, the radius is 100; a saved
                // radius of 25 is sent as 25.
                int radius = locationModel == null ? 100 : locationModel.radius == 0 ? 100 : locationModel.radius;
                // The date argument is the current local time to the second. FavouriteBtnTrigger
                // is passed as the favourites flag, so paging continues the query that filled the
                // list.
                var getSlots = await _company.GetBlocksSPCategoryDetailPage(skipcount, maxcount, latitude, longitude, radius,
                    CategoryID, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), App.Customer_ID, FavouriteBtnTrigger, 180);
                if (getSlots != null)
                {
                    if (getSlots.result.items.Count != 0)
                    {
                        // Ten are requested and nine kept. With totalCount 20, the first page
                        // shows items 1 to 9, skip 9 returns items 10 to 19 and keeps 10 to 18,
                        // and skip 18 returns and keeps 19 and 20.
                        var pageItems =
                            new ObservableCollection<GetBlocksSPOutput.Item>(getSlots.result.items.Take(maxcount - 1));


                        // Items are added one at a time to the same collection, so the bound list
                        // only receives add notifications and keeps its instance.
                        foreach (var item in pageItems)
                        {
                            OpenSlotsList.Add(item);
                        }

                        OpenSlotsCount = OpenSlotsList.Count;

                        // The button follows the server's totalCount against the nine-item page
                        // size: 10 or more shows it, 9 or fewer hides it.
                        if (getSlots.result.totalCount > maxcount - 1)
                        {
                            LoadMoreVisible = true;
                        }
                        else
                        {
                            LoadMoreVisible = false;
                        }
                    }
                    else
                    {
                        LoadMoreVisible = false;
                    }
                }
                else
                {
                    LoadMoreVisible = false;

                }
               
            }
            catch (Exception ex)
            {
                // Also clears IsBusy here, because this method never sets it.
                LoadMoreVisible = false;
                IsBusy = false;
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }

        }
        /// <summary>
        /// Loads the first page from all companies in the category and replaces the list. The
        /// favourites flag is always false here, whichever filter is chosen.
        /// </summary>
        public async Task LoadOpenSlots()
        {
           
                IsBusy = true;
            
            try
            {
                int skipcount = 0;
                int maxcount = 10;
                string endDate = (DateTime.Now.AddDays(30).ToString("u"));
                string startDate = (DateTime.Now.ToString("u"));
                double latitude = locationModel == null ? 0 : locationModel.latitude;
                double longitude = locationModel == null ? 0 : locationModel.longitude;
                int radius = locationModel == null ? 100 : locationModel.radius == 0 ? 100 : locationModel.radius;

                var getSlots = await _company.GetBlocksSPCategoryDetailPage(skipcount, maxcount, latitude, longitude, radius,
                    CategoryID, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), App.Customer_ID, false, 180);
                if (getSlots != null)
                {
                    if (getSlots.result.items.Count != 0)
                    {
                        // Replacing the collection raises a change for OpenSlotsList itself. Of
                        // the ten requested, nine are kept, so totalCount 9 hides Load more and
                        // totalCount 10 shows it.
                        OpenSlotsList = new ObservableCollection<GetBlocksSPOutput.Item>(getSlots.result.items.Take(maxcount - 1));

                        OpenSlotsCount = OpenSlotsList.Count;
                        if (getSlots.result.totalCount > maxcount - 1)
                        {
                            LoadMoreVisible = true;
                        }
                        else
                        {
                            LoadMoreVisible = false;
                        }

                    }
                    else
                    {
                        // An empty or null answer clears the current list in place, so the count
                        // check below sees zero and shows the no-results text.
                        if (OpenSlotsList != null)
                        {
                            if (OpenSlotsList.Count != 0)
                            {
                                OpenSlotsList.Clear();
                            }

                        }
                    }
                }
                else
                {
                    if (OpenSlotsList != null)
                    {
                        if (OpenSlotsList.Count != 0)
                        {
                            OpenSlotsList.Clear();
                        }

                    }
                }

                    //For Label not found
                    if (OpenSlotsList.Count > 0)
                {
                    // At least one slot was found, so the no-results text is hidden.
                    TextVisible = false;
                }
                else
                {
                    TextVisible = true;
                }
            }
            catch (Exception ex)
            {
                // A failed request hides Load more and shows the no-results text. The list keeps
                // its earlier items.
                LoadMoreVisible = false;
                TextVisible = true;
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }

            // Reached after success and after a caught failure alike, so the busy indicator is
            // cleared in both cases.
            IsBusy = false;
        }

        /// <summary>
        /// Follows the same steps as LoadOpenSlots, with the favourites flag always true and a
        /// first page of thirty requested.
        /// </summary>
        public async Task LoadFavouriteCompaniesOpenSlots()
        {

                IsBusy = true;
           
            try
            {
                int skipcount = 0;
                int maxcount = 30;
                string endDate = (DateTime.Now.AddDays(30).ToString("u"));
                string startDate = (DateTime.Now.ToString("u"));
                double latitude = locationModel == null ? 0 : locationModel.latitude;
                double longitude = locationModel == null ? 0 : locationModel.longitude;
                int radius = locationModel == null ? 100 : locationModel.radius == 0 ? 100 : locationModel.radius;

                var getSlots = await _company.GetBlocksSPCategoryDetailPage(skipcount, maxcount, latitude, longitude, radius,
                    CategoryID, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), App.Customer_ID, true, 180);
                if (getSlots != null)
                {
                    if (getSlots.result.items.Count != 0)
                    {
                        // Favourites request thirty and keep twenty-nine, so "Load more" shows
                        // when totalCount is above 29. LoadMoreOpenSlots then pages in steps of
                        // nine on the favourite query, so only the page size differs.
                        OpenSlotsList = new ObservableCollection<GetBlocksSPOutput.Item>(getSlots.result.items.Take(maxcount - 1));

                        OpenSlotsCount = OpenSlotsList.Count;
                        if (getSlots.result.totalCount > maxcount - 1)
                        {
                            LoadMoreVisible = true;
                        }
                        else
                        {
                            LoadMoreVisible = false;
                        }

                    }
                    else
                    {
                        // An empty or null favourites answer clears the list in place, as in
                        // LoadOpenSlots.
                        if (OpenSlotsList != null)
                        {
                            if (OpenSlotsList.Count != 0)
                            {
                                OpenSlotsList.Clear();
                            }

                        }
                    }
                }
                else
                {
                    if (OpenSlotsList != null)
                    {
                        if (OpenSlotsList.Count != 0)
                        {
                            OpenSlotsList.Clear();
                        }

                    }
                }

                //For Label not found
                if (OpenSlotsList.Count > 0)
                {
                    TextVisible = false;
                }
                else
                {
                    TextVisible = true;
                    // An empty favourites result also hides Load more, which the all-companies
                    // load leaves as it was.
                    LoadMoreVisible = false;
                }
            }
            catch (Exception ex)
            {
                // On failure Load more is hidden, the no-results text is shown and the list is
                // left as it was.
                LoadMoreVisible = false;
                TextVisible = true;
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }

            IsBusy = false;
        }
        #endregion

        #region Private


        /// <summary>
        /// async void, so OnNavigatedTo returns before any data arrives. The location is read first
        /// because LoadOpenSlots takes its coordinates and radius from locationModel.
        /// </summary>
        private async void LoadApiData()
        {

                IsBusy = true;
          
            await LoadLocationData();
            await LoadOpenSlots();

            IsBusy = false;
            // LoadWhiteScreen starts true and is turned off once the first load ends; nothing in
            // this class sets it back to true.
            LoadWhiteScreen = false;
        }

        #endregion
        #region INavigationAware
        /// <summary>
        /// Leaving the page keeps the loaded lists and the message subscription; only Destroy
        /// removes the subscription.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {

            // A navigation that hands over a category loads the data; a return from another page
            // (which passes other parameters) keeps what is shown.
            if (parameters.ContainsKey("categorydetailModels"))
            {
                // Replaces any category from an earlier navigation to this page.
                categoryModel = parameters.GetValue<GetCategoriesModel.Result>("categorydetailModels");

                // When the name is empty, the title and CategoryID keep their previous values and
                // the load still runs with them.
                if (!string.IsNullOrEmpty(categoryModel.name))
                {
                    // The displayed title is the category name after
                    // LocalizationConversionClass.Convert.
                    TitleofPage = LocalizationConversionClass.Convert(categoryModel.name);
                    CategoryID = categoryModel.id;
                }

                // Not awaited; LoadApiData is async void and runs on after this method returns.
                LoadApiData();

            }


        }
        #endregion
        bool textVisible = false;
        bool lastMinuteTextVisible = false;
        bool loadMoreVisible = false;
        bool loadWhiteScreen = true;
        bool loadMoreIsBusy = false;
        bool successColor = true;
        bool allBtnTrigger = true;
        bool favouriteBtnTrigger = false;
        bool submitBtnEnabled = false;
        ObservableCollection<Models.Treatments.GetTreatmentsModel.Result> treatmentList;
        Models.Treatments.GetTreatmentsModel.Result selectedTreatMent;
        string titleOfPage = "";

        #region Property Changed

        /// <summary>
        /// Driven by SelectedTreatMent whenever a treatment is chosen or cleared.
        /// </summary>
        public bool SubmitBtnEnabled
        {
            get
            {
                return submitBtnEnabled;
            }
            set
            {
                submitBtnEnabled = value;
                NotifyPropertyChanged(nameof(SubmitBtnEnabled));
            }
        }
      
        public Models.Treatments.GetTreatmentsModel.Result SelectedTreatMent
        {
            get
            {
                return selectedTreatMent;
            }
            set
            {
                selectedTreatMent = value;
                // A null selection disables submit and any treatment enables it; this happens
                // before the selection change itself is raised.
                if (selectedTreatMent == null)
                {
                    SubmitBtnEnabled = false;
                }
                else
                {
                    SubmitBtnEnabled = true;
                }
                NotifyPropertyChanged(nameof(SelectedTreatMent));
            }
        }
        public ObservableCollection<Models.Treatments.GetTreatmentsModel.Result> TreatmentList
        {
            get
            {
                return treatmentList;
            }
            set
            {
                treatmentList = value;
                NotifyPropertyChanged(nameof(TreatmentList));
            }
        }
        public bool SuccessColor
        {
            get
            {
                return successColor;
            }
            set
            {
                successColor = value;
                NotifyPropertyChanged(nameof(SuccessColor));
            }
        }
        /// <summary>
        /// Chooses which loader the reload message runs and is sent as the favourites flag by
        /// LoadMoreOpenSlots. Setting it does not change AllBtnTrigger.
        /// </summary>
        public bool FavouriteBtnTrigger
        {
            get
            {
                return favouriteBtnTrigger;
            }
            set
            {
                favouriteBtnTrigger = value;
                NotifyPropertyChanged(nameof(FavouriteBtnTrigger));
            }
        }
        /// <summary>
        /// Starts true; setting it does not change FavouriteBtnTrigger.
        /// </summary>
        public bool AllBtnTrigger
        {
            get
            {
                return allBtnTrigger;
            }
            set
            {
                allBtnTrigger = value;
                NotifyPropertyChanged(nameof(AllBtnTrigger));
            }
        }
        public bool LoadMoreIsBusy
        {
            get
            {
                return loadMoreIsBusy;
            }
            set
            {
                loadMoreIsBusy = value;
                NotifyPropertyChanged(nameof(LoadMoreIsBusy));
            }
        }
        /// <summary>
        /// Starts true and is turned off by LoadApiData after the first load.
        /// </summary>
        public bool LoadWhiteScreen
        {
            get
            {
                return loadWhiteScreen;
            }
            set
            {
                loadWhiteScreen = value;
                NotifyPropertyChanged(nameof(LoadWhiteScreen));
            }
        }
        /// <summary>
        /// Number of slots in OpenSlotsList, updated only after a load or a further page that
        /// returns items.
        /// </summary>
        public int OpenSlotsCount
        {
            get
            {
                return openSlotsCount;
            }
            set
            {
                openSlotsCount = value;
                NotifyPropertyChanged(nameof(OpenSlotsCount));
            }
        }
        public int LastSlotsCount
        {
            get
            {
                return lastSlotsCount;
            }
            set
            {
                lastSlotsCount = value;
                NotifyPropertyChanged(nameof(LastSlotsCount));
            }
        }
        public bool LoadMoreVisible
        {
            get
            {
                return loadMoreVisible;
            }
            set
            {
                loadMoreVisible = value;
                NotifyPropertyChanged(nameof(LoadMoreVisible));
            }
        }
        public bool TextVisible
        {
            get
            {
                return textVisible;
            }
            set
            {
                textVisible = value;
                NotifyPropertyChanged(nameof(TextVisible));
            }
        }
        public bool LastMinuteTextVisible
        {
            get
            {
                return lastMinuteTextVisible;
            }
            set
            {
                lastMinuteTextVisible = value;
                NotifyPropertyChanged(nameof(LastMinuteTextVisible));
            }
        }
        public string TitleofPage
        {
            get
            {
                return titleOfPage;
            }
            set
            {
                titleOfPage = value;
                NotifyPropertyChanged(nameof(TitleofPage));
            }
        }

        /// <summary>
        /// The countdown timer reads this property on every tick, so setting it to null or clearing
        /// it stops the timer.
        /// </summary>
        public ObservableCollection<GetCategoryOpenSlots.Item> LastMinuteList
        {
            get
            {
                return lastMinute;
            }
            set
            {
                lastMinute = value;
                NotifyPropertyChanged(nameof(LastMinuteList));
            }
        }
        /// <summary>
        /// The setter raises a change only when the collection is replaced; in-place clears and
        /// adds rely on ObservableCollection's own notifications.
        /// </summary>
        public ObservableCollection<GetBlocksSPOutput.Item> OpenSlotsList
        {
            get
            {
                return openSlotsList;
            }
            set
            {
                openSlotsList = value;
                NotifyPropertyChanged(nameof(OpenSlotsList));
            }
        }
        #endregion

        #region Goback
        bool loadReservationTab = false;
        bool LastMinuteFlag = false;
        bool OpenSlotFlag = false;
        /// <summary>
        /// Returns to the previous page and passes the reservation-tab flag as a navigation
        /// parameter.
        /// </summary>
        private async void goBack(object obj)
        {
            NavigationParameters param = new NavigationParameters();
            // loadReservationTab is never set to true in this class, so going back always sends false.
            param.Add("SetFlagReservationTab", loadReservationTab);
            await _navigationService.GoBackAsync(param);
        }
        #endregion

        /// <summary>
        /// Reads the first saved LocationModel row for App.Customer_ID from the app's SQLite
        /// connection; with no row, locationModel keeps its earlier value. The query runs
        /// synchronously on the calling thread.
        /// </summary>
        private async Task LoadLocationData()
        {

            LocationModel locationData = ((App)Xamarin.Forms.Application.Current).SQLiteConnection.Table<LocationModel>().Where(x => x.customer_ID == App.Customer_ID).FirstOrDefault();


            if (locationData != null)
            {
                locationModel = locationData;
            }

        }

        /// <summary>
        /// Refreshes the locally cached slots for one company and then opens the matching page; the
        /// busy indicator covers both steps.
        /// </summary>
        public async Task CompanyDetail(int companyID)
        {
                IsBusy = true;

            string today = (DateTime.Now.ToString("u"));
            string endDate = (DateTime.Now.AddDays(30).ToString("u"));
            double latitude = locationModel == null ? 0 : locationModel.latitude;
            double longitude = locationModel == null ? 0 : locationModel.longitude;
            // Asks for thirty days of the company's slots within radius 10000 around the saved
            // location, without paging.
            int radius = 10000;

            try
            {

                var getSlotsMonthly = await _openSlots.GetSlotsWithOutPagination(today, endDate, latitude, longitude,
                  radius, companyID, 0);

              

                // A null answer leaves the cache as it is. An empty answer clears it. Otherwise
                // every cached row is deleted before the new ones are inserted, so the table then
                // holds only this company's slots.
                if (getSlotsMonthly != null)
                {
                    if (getSlotsMonthly.result.Count != 0)
                    {


                        ObservableCollection<GetAllOpenSlotsModel.Result> slots =
                            new ObservableCollection<GetAllOpenSlotsModel.Result>(getSlotsMonthly.result);

                        ((App)Xamarin.Forms.Application.Current).SQLiteConnection.DeleteAll<GetAllOpenSlotsModel.Result>();
                        ((App)Xamarin.Forms.Application.Current).SQLiteConnection.InsertAll(slots);
                    }
                    else
                    {
                        ((App)Xamarin.Forms.Application.Current).SQLiteConnection.DeleteAll<GetAllOpenSlotsModel.Result>();
                    }
                }

                // The company is fetched after the cache is written, so the cache is already
                // updated whichever page opens next.
                var getCompany = await _company.GetCompanyById(companyID, App.Customer_ID);

                // Only categoryId 3 goes to LastMinutesPage with the company id; every other
                // category opens CompanyDetailPage with no parameters.
                if (getCompany.result.categoryId != 3)
                {
                    //this will navigate to company detail page
                    await _navigationService.NavigateAsync("CompanyDetailPage");
                }
                else
                {
                    //this will navigate to Last Minute detail page
                    NavigationParameters param = new NavigationParameters();
                    param.Add("companyId", companyID);
                    //these params to get last minute detail page by companyId
                    await _navigationService.NavigateAsync("LastMinutesPage", param);

                }
            }
            catch (Exception ex)
            {
                // Any failure, in the requests, the cache or navigation, is reported, and the user
                // stays on this page.
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }

            // Cleared after success and after a caught failure alike.
            IsBusy = false;
        }

        public int SlotsId=0;

        /// <summary>
        /// Prism calls this when the page is torn down. Removing the subscription stops reload
        /// messages from reaching this instance.
        /// </summary>
        public void Destroy()
        {
            MessagingCenter.Unsubscribe<object>(this, "Reload_Slots");

        }
       
    }
}
