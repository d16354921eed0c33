/*
 * Drives the company detail screen: it works out which company to show, loads that company's
 * details and favourite state, and then loads its treatments from one of three back ends.
 * OnNavigatedTo finds the company id, either from navigation or from a single row kept in SQLite,
 * and then starts LoadData. LoadData runs LoadCompanyDetail before LoadTreatments, because the
 * Calendly and Progenda flags set by the first call choose the branch in the second. For companies
 * on neither back end, availability for today and tomorrow is computed on the device. It uses the
 * holidays, business hours, business-hour exceptions and reservations held in the shared
 * companiesDetails response. The public navigation and favourite methods are entry points for the
 * page: each sets IsBusy, calls a service, and then navigates or reloads.
 */
using Prism.Navigation;
using Progenda.Net.Api.Models;
using TurnUp.Models;
using TurnUp.Models.CompanyModel;
using static TurnUp.Models.CompanyModel.CompaniesWithDetails;
using TurnUp.Models.FavoriteCompany;
using TurnUp.Models.LocalModels;
using TurnUp.Models.OpenSlotsModel;
using TurnUp.Models.ProgendaModels;
using TurnUp.Models.Slots;
using TurnUp.Models.Treatments;
using TurnUp.Services;
using TurnUp.Services.Interfaces;
using Calendar = Syncfusion.SfCalendar.XForms.Calendar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TurnUp.Exceptions;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Extensions;
using TurnUp.Models.CalendlyModels;
using System.Collections.ObjectModel;
using Syncfusion.Data.Extensions;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using MoreLinq;
using VariableSlotsListData = TurnUp.Models.Slots.VariableSlotsListData;

namespace TurnUp.ViewModels.Company
{
    /// <summary>
    /// View model for the company detail page; Prism calls it through INavigationAware when the
    /// page is navigated to or from.
    /// </summary>
    public class CompanyDetailViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Backing field for IsRefreshing; RefreshTiles sets it back to false after every reload
        /// attempt.
        /// </summary>
        private bool isRefreshing = false;
        #region willUse

        /// <summary>
        /// Starts as empty strings so bound text shows nothing, rather than null, until
        /// LoadCompanyDetail fills it in.
        /// </summary>
        private string companyName = "", employeeName = "", companyLocation = "", companyPhone = "";
        /// <summary>
        /// Sent as the "SetFlagReservationTab" navigation parameter by goBack; nothing in this
        /// class assigns it after its initial false.
        /// </summary>
        private bool loadReservationTab = false;
        /// <summary>
        /// Holiday list exposed for binding; none of the methods here fills it.
        /// </summary>
        private List<Holiday> holidayList;
        /// <summary>
        /// Partial-closure exceptions for the company user being processed in LoadTreatment;
        /// cleared and refilled for each user treatment.
        /// </summary>
        private List<BusinessHourException> businessHourExceptionList;
        /// <summary>
        /// Opening windows for today for the company user being processed in LoadTreatment; either
        /// regular hours or hours converted from open exceptions.
        /// </summary>
        private List<BusinessHour> businessHourList;
        /// <summary>
        /// Slot buffers filled by MakeSlotsfor24HourSameDay (current day) and
        /// MakeSlotsfor24HourNextDay (next day); LoadTreatment merges them into LastMinuteList.
        /// </summary>
        private ObservableCollection<VariableSlotsListData> nextDaySlotList, currentDaySlotList, lastMinute;
        /// <summary>
        /// Treatments split by index parity: even positions go to treatmentEvenList and odd
        /// positions to treatmentOddList.
        /// </summary>
        private ObservableCollection<UserTreatment> treatmentEvenList, treatmentOddList;
        /// <summary>
        /// Receives one blank CompanyEmployeeModel per user treatment processed by LoadTreatment;
        /// nothing here removes entries.
        /// </summary>
        private ObservableCollection<CompanyEmployeeModel> employeeList;
        #endregion
        #region Old Services
        /// <summary>
        /// Prism navigation service used for every page change and for going back.
        /// </summary>
        private INavigationService _navigation;
        /// <summary>
        /// Get-only service properties that can be assigned only in the constructor; each wraps one
        /// back end used by the load and favourite methods.
        /// </summary>
        private ICompany _company { get; }
        private ITreatment _treatment { get; }
        private ICalendly _calendly { get; }
        private IFavouriteCompany _favouriteCompany { get; }
        private IProgenda _progenda { get; }
        /// <summary>
        /// Two-way flag for the refresh indicator; every set raises a change notification, even
        /// when the value is unchanged.
        /// </summary>
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { isRefreshing = value; NotifyPropertyChanged("IsRefreshing"); }
        }
        /// <summary>
        /// List properties that raise a change notification only when the list instance is
        /// replaced, not when items are added or cleared.
        /// </summary>
        public List<Holiday> HolidayList { get { return holidayList; } set { holidayList = value; this.NotifyPropertyChanged("HolidayList"); } }
        public List<BusinessHourException> BusinessHourExceptionList { get { return businessHourExceptionList; } set { businessHourExceptionList = value; this.NotifyPropertyChanged("BusinessHourExceptionList"); } }
        public List<BusinessHour> BusinessHourList { get { return businessHourList; } set { businessHourList = value; this.NotifyPropertyChanged("BusinessHourList"); } }
        /// <summary>
        /// Replaced with new instances by every LoadTreatments branch that finds treatments, which
        /// raises the notification for the whole column.
        /// </summary>
        public ObservableCollection<UserTreatment> TreatmentEvenList { get { return treatmentEvenList; } set { treatmentEvenList = value; NotifyPropertyChanged("TreatmentEvenList"); } }
        public ObservableCollection<UserTreatment> TreatmentOddList { get { return treatmentOddList; } set { treatmentOddList = value; NotifyPropertyChanged("TreatmentOddList"); } }
        /// <summary>
        /// Last response from GetCompanyDetail, shared state overwritten by LoadTreatments,
        /// LoadTreatment and GetVariableTreatmentDetail. IsClosed, IsAnyUserOpenSlotOfDate and the
        /// MakeSlots methods read it, so they must run after a fetch that succeeded.
        /// </summary>
        public ServiceResponse<CompaniesWithDetails> companiesDetails { get; private set; }
        /// <summary>
        /// Id of the first favourite record returned for this company; the page passes it to
        /// RemoveFavouriteCompany. LoadCompanyDetail does not reset it when the company is no
        /// longer a favourite.
        /// </summary>
        public string FavouriteCompanyId;
        /// <summary>
        /// Kept as exact opposites by LoadCompanyDetail, so one binding can show "add" and the
        /// other "remove".
        /// </summary>
        bool isFavouriteCompany, notFavouriteCompany;
        public bool IsFavouriteCompany
        {
            get
            {
                return isFavouriteCompany;
            }
            set
            {
                isFavouriteCompany = value;
                NotifyPropertyChanged("IsFavouriteCompany");
            }
        }
        public bool NotFavouriteCompany
        {
            get
            {
                return notFavouriteCompany;
            }
            set
            {
                notFavouriteCompany = value;
                NotifyPropertyChanged("NotFavouriteCompany");
            }
        }


        /// <summary>
        /// Company data from the last successful GetCompanyById; the text properties below are
        /// copied from it.
        /// </summary>
        public GetCompanyByIdOutput.Result CompanyModel;

        string companyCategory;

        ObservableCollection<UserTreatment> treatmentList;
        /// <summary>
        /// Full treatment list in display order; LoadTreatments and LoadTreatment rebuild it and
        /// then split it into the even and odd lists.
        /// </summary>
        public ObservableCollection<UserTreatment> TreatmentList
        {
            get { return treatmentList; }
            set
            {
                treatmentList = value;
                this.NotifyPropertyChanged("TreatmentList");
            }
        }
        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; this.NotifyPropertyChanged("CompanyName"); }
        }
        public string CompanyCategory
        {
            get { return companyCategory; }
            set { companyCategory = value; this.NotifyPropertyChanged("CompanyCategory"); }
        }
        public string EmployeeName
        {
            get { return employeeName; }
            set { employeeName = value; this.NotifyPropertyChanged("EmployeeName"); }
        }
        /// <summary>
        /// Formatted by LoadCompanyDetail from the company's address parts.
        /// </summary>
        public string CompanyLocation
        {
            get { return companyLocation; }
            set { companyLocation = value; this.NotifyPropertyChanged("CompanyLocation"); }
        }
        public string CompanyPhone
        {
            get { return companyPhone; }
            set { companyPhone = value; this.NotifyPropertyChanged("CompanyPhone"); }
        }
        /// <summary>
        /// After LoadTreatment, holds the merged slots of the last treatment processed, ordered by
        /// date plus start time.
        /// </summary>
        public ObservableCollection<VariableSlotsListData> LastMinuteList { get { return lastMinute; } set { lastMinute = value; NotifyPropertyChanged("LastMinuteList"); } }
        public ObservableCollection<VariableSlotsListData> CurrentDaySlotList { get { return currentDaySlotList; } set { currentDaySlotList = value; NotifyPropertyChanged("CurrentDaySlotList"); } }
        public ObservableCollection<VariableSlotsListData> NextDaySlotList { get { return nextDaySlotList; } set { nextDaySlotList = value; NotifyPropertyChanged("NextDaySlotList"); } }



        #endregion

        #region Commands
        /// <summary>
        /// Bound to the page's refresh gesture; it reloads treatments only, not the company header.
        /// </summary>
        public Command RefreshTilesCommand { get; set; }
        /// <summary>
        /// Clears cached open slots before going back; see goBack.
        /// </summary>
        public Command GoBackCommand { get; set; }
        #endregion

        /// <summary>
        /// Company whose details are shown; set in OnNavigatedTo and stays 0 if neither the
        /// navigation parameters nor SQLite supply one.
        /// </summary>
        int CompanyID;
        /// <summary>
        /// Both flags are false until LoadCompanyDetail succeeds, so a failed detail load makes
        /// LoadTreatments take the branch that uses the app's own company API.
        /// </summary>
        private bool IsCalendlyCompany;
        private bool IsProgendaCompany;
        /// <summary>
        /// Replacing the collection raises EmployeeList; adding items relies on the collection's
        /// own change events.
        /// </summary>
        public ObservableCollection<CompanyEmployeeModel> EmployeeList { get { return employeeList; } set { employeeList = value; this.NotifyPropertyChanged("EmployeeList"); } }
        /// <summary>
        /// Dependencies are injected by the container; collections are created here so later Clear,
        /// Add and AddRange calls never meet null.
        /// </summary>
        public CompanyDetailViewModel(INavigationService navigationService
                                                                                          , ICompany company
                                                                                          , ITreatment treatment
                                                                                          , IFavouriteCompany favouriteCompany
                                                                                          , ICalendly calendly
                                                                                          , IProgenda progenda)
        {
            // RefreshTiles is async void, so the command does not wait for it and its exceptions
            // are handled inside it.
            RefreshTilesCommand = new Command(RefreshTiles);
            HolidayList = new List<Holiday>();
            BusinessHourExceptionList = new List<BusinessHourException>();
            BusinessHourList = new List<BusinessHour>();
            EmployeeList = new ObservableCollection<CompanyEmployeeModel>();
            LastMinuteList = new ObservableCollection<VariableSlotsListData>();
            NextDaySlotList = new ObservableCollection<VariableSlotsListData>();
            CurrentDaySlotList = new ObservableCollection<VariableSlotsListData>();

            _navigation = navigationService;
            _company = company;
            _treatment = treatment;
            _favouriteCompany = favouriteCompany;
            _calendly = calendly;
            _progenda = progenda;

            GoBackCommand = new Command(goBack);

        }
        /// <summary>
        /// Month captured once when the view model is constructed, along with two selection flags
        /// that start as false.
        /// </summary>
        public int Current_month = DateTime.Now.Month;
        public Boolean SelectChange = false;
        public bool FirstSelectChange = false;
        /// <summary>
        /// Reloads only the treatment tiles and reuses the provider flags from the last
        /// LoadCompanyDetail. Errors are reported to App Center, and both IsRefreshing and IsBusy
        /// are cleared whether the reload worked or not.
        /// </summary>
        private async void RefreshTiles(object obj)
        {
            IsBusy = true;

            try
            {
                await LoadTreatments();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            IsRefreshing = false;
            IsBusy = false;
        }

        /// <summary>
        /// Fire-and-forget load started by OnNavigatedTo. LoadCompanyDetail catches its own
        /// exceptions, so LoadTreatments always runs afterwards, possibly with provider flags left
        /// at their defaults.
        /// </summary>
        private async void LoadData()
        {
            IsBusy = true;
            await LoadCompanyDetail();

            try
            {
                await LoadTreatments();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Deletes every cached GetAllOpenSlotsModel.Result row from SQLite before leaving, so the
        /// next visit starts with no stale slots.
        /// </summary>
        private async void goBack(object obj)
        {
            ((App)Application.Current).SQLiteConnection.DeleteAll<GetAllOpenSlotsModel.Result>();


            // The previous page receives the reservation-tab flag through this parameter.
            NavigationParameters param = new NavigationParameters();
            param.Add("SetFlagReservationTab", loadReservationTab);

            // GoBackAsync reports failure through its result instead of throwing; on failure the
            // app navigates to an absolute route, which rebuilds the stack from the main tab page.
            var result = await _navigation.GoBackAsync(param);
            if (!result.Success)
            {
                //Navigation failed, probably wrong route specified
                await _navigation.NavigateAsync("/NavigationPage/MainTabPage", null, false);
            }
        }

        /// <summary>
        /// Nothing needs saving when the page is left.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Finds the company id and starts loading. A "companyId" parameter replaces all stored
        /// EmployeeCompanyModel rows with one row (employeeID 0), so later arrivals without the
        /// parameter, such as returning from a child page, can read it back. If no row is stored,
        /// CompanyID keeps its current value.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {

            if (parameters.ContainsKey("companyId"))
            {

                CompanyID = parameters.GetValue<int>("companyId");
                ((App)Application.Current).SQLiteConnection.DeleteAll<EmployeeCompanyModel>();

                var company = new EmployeeCompanyModel()
                {
                    companyID = CompanyID,
                    employeeID = 0
                };
                ((App)Application.Current).SQLiteConnection.Insert(company);
            }
            else
            {
                var company = ((App)Application.Current).SQLiteConnection.Table<EmployeeCompanyModel>().FirstOrDefault();
                if (company != null)
                {
                    CompanyID = company.companyID;
                }
            }
            // Not awaited; OnNavigatedTo returns at once and the properties fill in as the loads
            // finish.
            LoadData();
        }

        /// <summary>
        /// Loads the header data and favourite state for CompanyID, passing the customer id as
        /// well. Any exception, including one from a null nested object such as favoriteCompanies,
        /// is logged to App Center; properties set before it keep their new values and the rest
        /// keep their old ones.
        /// </summary>
        private async Task LoadCompanyDetail()
        {
            try
            {
                GetCompanyByIdOutput getCompany = await _company.GetCompanyById(CompanyID, App.Customer_ID);
                if (getCompany != null)
                {
                    if (getCompany.result != null)
                    {
                        if (getCompany.result != null)
                        {
                            CompanyModel = getCompany.result;
                            CompanyName = CompanyModel.name;
                            // Formats the address as "number street city, zipcode"; for example,
                            // number 5, street "Main", city "Town" and zipcode "1000" give "5 Main
                            // Town, 1000". A fixed literal string is shown when the company has no
                            // address object.
                            CompanyLocation = CompanyModel.address == null ? "Examplestraat 1, 1000 Exampletown" : CompanyModel.address.number.ToString() + " " + CompanyModel.address.street + " " + CompanyModel.address.city + ", " + CompanyModel.address.zipcode;
                            CompanyPhone = CompanyModel.phone;
                            // These two flags select the treatment source in LoadTreatments.
                            IsCalendlyCompany = CompanyModel.isCalendlyCompany;
                            IsProgendaCompany = CompanyModel.isProgendaCompany;
                            // The category name is copied only when a category exists; otherwise
                            // CompanyCategory keeps its previous value.
                            if (CompanyModel.category != null)
                                CompanyCategory = CompanyModel.category.name;
                            // A non-empty favoriteCompanies list marks the company as a favourite
                            // for this customer; only the first entry's id is kept for removal.
                            if (CompanyModel.favoriteCompanies.Count != 0)
                            {
                                IsFavouriteCompany = true;
                                NotFavouriteCompany = !IsFavouriteCompany;
                                FavouriteCompanyId = CompanyModel.favoriteCompanies[0].id;
                            }
                            else
                            {
                                IsFavouriteCompany = false;
                                NotFavouriteCompany = !IsFavouriteCompany;
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is attached as a property so it appears with the App
                // Center error report.
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }
        }
        /// <summary>
        /// Fetches the grouped sessions for one treatment and opens GroupSlotsPage with them under
        /// "groupslot". A null response means no navigation, and failures are only logged; IsBusy
        /// is cleared in both cases.
        /// </summary>
        public async Task GetGroupTreatmentDetail(string treatmentId, int companyId)
        {
            IsBusy = true;
            try
            {
                GetTreatmentDetails getTreatmentsDetail = await _treatment.GetGroupedTreatments(treatmentId, companyId);
                if (getTreatmentsDetail != null)
                {
                    NavigationParameters keyValuePairs = new NavigationParameters();
                    keyValuePairs.Add("groupslot", getTreatmentsDetail.result);
                    await _navigation.NavigateAsync("GroupSlotsPage", keyValuePairs);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Opens CalendlySlotsPage without any fetch. For Calendly companies, LoadTreatments stores
        /// each event type's scheduling_url as treatmentId, which is why this value is passed as
        /// "url".
        /// </summary>
        public async Task GetSlotsByEventType(string treatmentId, int companyId)
        {
            IsBusy = true;

            NavigationParameters keyValuePairs = new NavigationParameters();
            keyValuePairs.Add("url", treatmentId);
            keyValuePairs.Add("companyId", companyId);
            keyValuePairs.Add("customerId", App.Customer_ID);
            await _navigation.NavigateAsync("CalendlySlotsPage", keyValuePairs);
            IsBusy = false;

        }

        /// <summary>
        /// Opens CalendarPage with the company and service ids, and leaves all loading to that
        /// page.
        /// </summary>
        public async Task NavigateToCalendarPage(int serviceId, int companyId)
        {
            IsBusy = true;

            NavigationParameters keyValuePairs = new NavigationParameters();
            keyValuePairs.Add("companyId", companyId);
            keyValuePairs.Add("serviceId", serviceId);
            await _navigation.NavigateAsync("CalendarPage", keyValuePairs);
            IsBusy = false;

        }
        /// <summary>
        /// Fetches company detail from today to 30 days later (both as yyyy-MM-dd) and passes the
        /// result to VariableSlotsPage, together with the treatment and company ids. This also
        /// overwrites the shared companiesDetails.
        /// </summary>
        public async Task GetVariableTreatmentDetail(string treatmentId, int companyId)
        {
            IsBusy = true;
            try
            {
                DateTime currentDate = DateTime.Now;

                // The wider 30-day window here differs from the today-to-tomorrow window that
                // LoadTreatments uses for the tiles.
                companiesDetails = await _company.GetCompanyDetail(
                                            currentDate.ToString("yyyy-MM-dd")
                                            , currentDate.AddDays(30).ToString("yyyy-MM-dd"), companyId.ToString());
                if (companiesDetails != null)
                {
                    NavigationParameters keyValuePairs = new NavigationParameters();
                    keyValuePairs.Add("variableSlot", companiesDetails.result);
                    keyValuePairs.Add("treatmentId", treatmentId);
                    keyValuePairs.Add("companyId", companyId);
                    await _navigation.NavigateAsync("VariableSlotsPage", keyValuePairs);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Builds the treatment tiles from one of three sources: the app's own API when neither
        /// flag is set, Progenda when only IsProgendaCompany is set, and Calendly otherwise, which
        /// includes the case where both flags are set. Exceptions are not caught here; the callers
        /// LoadData and RefreshTiles log them.
        /// </summary>
        async Task LoadTreatments()
        {
            DateTime currentDay = DateTime.Now;
            if (!IsCalendlyCompany && !IsProgendaCompany)
            {


                // A today-to-tomorrow window is enough, because availability is only judged for
                // those two dates.
                companiesDetails = await _company.GetCompanyDetail(DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), CompanyID.ToString());
                // Sorting by title before DistinctBy makes the kept representative of each
                // treatmentId the first one alphabetically, and gives the tiles alphabetical
                // order.
                companiesDetails.result.userTreatments = companiesDetails.result.userTreatments.OrderBy(tr => tr.treatmentTitle).ToList();

                // One entry per treatmentId (the first one found); its flags are set in the
                // ForEach below.
                var distinctTreatments = companiesDetails.result.userTreatments.DistinctBy(tr => tr.treatmentId).ToList();
                distinctTreatments.ForEach(treatment =>
                {
                    // All sessions or variants of this treatment, keeping one row per
                    // userTreatmentId.
                    List<UserTreatment> userTreatmentList = companiesDetails.result.userTreatments.Where(tr => tr.treatmentId == treatment.treatmentId).DistinctBy(tr => tr.userTreatmentId).ToList();
                    if (treatment.isGrouped)
                    {
                        int count = 0;
                        // Sessions dated today or later count, compared by date only, so a session
                        // earlier today still counts here; LoadTreatment compares full timestamps
                        // instead.
                        List<string> availableGroupedTreatmentIds = userTreatmentList.Where(utret => utret.userTreatmentStartTime.Date >= currentDay.Date).Select(utret => utret.userTreatmentId).ToList();
                        treatment.numberOfSeats = userTreatmentList.Where(utret => utret.userTreatmentStartTime.Date >= currentDay.Date).Sum(utret => utret.numberOfSeats);
                        // Counts reservations on those sessions that are neither cancelled nor
                        // deleted; each reservation takes one seat.
                        count = companiesDetails.result.reservations.Where(res => availableGroupedTreatmentIds.Contains(res.companyUserTreatmentId) && !res.reservationIsCancelled && !res.reservationIsDeleted).Count();
                        // Enabled while seats remain. For example, sessions of 5 and 3 seats give
                        // 8; 7 active reservations keep the treatment enabled, while 8 disable it.
                        treatment.isEnable = count < treatment.numberOfSeats ? true : false;
                        treatment.is24hSlotexist = false;
                    }
                    else
                    {
                        // Non-grouped treatments are always enabled; only the 24-hour badge
                        // depends on availability.
                        treatment.isEnable = true;
                        // One row per company user offering the treatment, so each person's
                        // calendar is checked once.
                        var companyUsers = companiesDetails.result.userTreatments.Where(utret => utret.treatmentId == treatment.treatmentId).DistinctBy(utret => utret.companyUserId).ToList();
                        treatment.is24hSlotexist = false;
                        foreach (UserTreatment companyUserTreatment in companyUsers)
                        {
                            // A user closed on both today and tomorrow is skipped; otherwise both
                            // dates are checked for a free slot.
                            if (IsClosed(companyUserTreatment.companyUserId, DateTime.Now) && IsClosed(companyUserTreatment.companyUserId, DateTime.Now.AddDays(1)))
                            {
                                continue;
                            }
                            else
                            {
                                // The first user with any free slot on either date sets the badge,
                                // and the loop stops early.
                                if (IsAnyUserOpenSlotOfDate(companyUserTreatment.companyUserId, DateTime.Now, treatment.treatmentId) ||
                                    IsAnyUserOpenSlotOfDate(companyUserTreatment.companyUserId, DateTime.Now.AddDays(1), treatment.treatmentId))
                                {
                                    treatment.is24hSlotexist = true;
                                    break;
                                }
                            }
                        }
                    }
                });

                // Even/odd split by position: with 5 treatments, indexes 0, 2 and 4 go to the even
                // list and 1 and 3 to the odd list.
                if (distinctTreatments != null && distinctTreatments.Count != 0)
                {
                    TreatmentList = new ObservableCollection<UserTreatment>(distinctTreatments);
                    TreatmentEvenList = new ObservableCollection<UserTreatment>();
                    TreatmentOddList = new ObservableCollection<UserTreatment>();
                    for (int i = 0; i < TreatmentList.Count; i++)
                    {
                        if (i % 2 == 0)
                        {
                            TreatmentEvenList.Add(TreatmentList[i]);
                        }
                        else
                        {
                            TreatmentOddList.Add(TreatmentList[i]);
                        }
                    }
                }
                else
                {
                    // Shown only in this branch when the company returns no treatments; the lists
                    // keep their previous contents.
                    await Application.Current.MainPage.DisplayAlert(Resources["AlertTxt"], Resources["NoReservationAlert_Heading"], "Ok");
                }

            }
            else if (IsProgendaCompany && !IsCalendlyCompany)
            {
                // Progenda services become tiles that are always enabled and never show the
                // 24-hour badge, with the service id stored as treatmentId.
                GetTreatmentsOutput services = await _progenda.GetTreatments(CompanyID);
                List<UserTreatment> usertreatments = new List<UserTreatment>();
                foreach (Service service in services.Services)
                {
                    usertreatments.Add(new UserTreatment()
                    {
                        treatmentTitle = service.Name,
                        treatmentId = service.Id,
                        is24hSlotexist = false,
                        isEnable = true
                    }); ;
                }
                // With no services, no alert is shown and the lists keep their previous contents.
                if (usertreatments.Count != 0)
                {
                    TreatmentList = new ObservableCollection<UserTreatment>(usertreatments);
                    TreatmentEvenList = new ObservableCollection<UserTreatment>();
                    TreatmentOddList = new ObservableCollection<UserTreatment>();
                    for (int i = 0; i < TreatmentList.Count; i++)
                    {
                        if (i % 2 == 0)
                        {
                            TreatmentEvenList.Add(TreatmentList[i]);
                        }
                        else
                        {
                            TreatmentOddList.Add(TreatmentList[i]);
                        }
                    }
                }
            }
            else
            {
                // A null response is treated as an empty list in the loop, so no tiles are added.
                GetCalendlyEventTypesOutput eventTypes = await _calendly.CalendlyEventTypes(CompanyID);
                List<UserTreatment> usertreatments = new List<UserTreatment>();
                foreach (GetCalendlyEventTypesOutput.EventTypesResult eventtype in eventTypes?.EventTypes ?? new List<GetCalendlyEventTypesOutput.EventTypesResult>())
                {
                    usertreatments.Add(new UserTreatment()
                    {
                        treatmentTitle = eventtype.Name,
                        treatmentId = eventtype.scheduling_url,
                        is24hSlotexist = false,
                        isEnable = true
                    }); ;
                }
                // The lists are replaced only when the response has at least one event type.
                if (eventTypes != null && eventTypes.EventTypes.Count != 0)
                {
                    TreatmentList = new ObservableCollection<UserTreatment>(usertreatments);
                    TreatmentEvenList = new ObservableCollection<UserTreatment>();
                    TreatmentOddList = new ObservableCollection<UserTreatment>();
                    for (int i = 0; i < TreatmentList.Count; i++)
                    {
                        if (i % 2 == 0)
                        {
                            TreatmentEvenList.Add(TreatmentList[i]);
                        }
                        else
                        {
                            TreatmentOddList.Add(TreatmentList[i]);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Check if the company user is closed on the particular date or not.
        /// </summary>
        private bool IsClosed(string companyUserId, DateTime date)
        {
            // The weekday number from GetDayOfWeekAsInt is compared with bHoursExpDayOfWeek, so
            // both must use the same numbering.
            var dateDayOfWeek = date.GetDayOfWeekAsInt();
            // Holidays are compared as full timestamps against date, so the time of day of date
            // matters; a holiday ending at midnight does not cover 10:00 of that same day.
            bool holiday = companiesDetails.result.holidays.Any(group => group.companyUserId == companyUserId && date >= group.holidaysStartAt && date <= group.holidaysExpireAt);
            if (holiday)
            {
                return true;
            }
            else
            {
                // A full-close exception counts only when its date range covers date (by date
                // only) and its weekday matches; partial closures are not considered here.
                bool holidayException = companiesDetails.result.businessHourExceptions.Any(bhe =>
               bhe.companyUserId == companyUserId &&
               bhe.bHoursExpIsClose == true &&
               bhe.bHoursExpStartDate.Date <= date.Date &&
               bhe.bHoursExpEndDate.Date >= date.Date &&
               bhe.bHoursExpDayOfWeek == dateDayOfWeek);
                if (holidayException)
                {
                    return true;
                }
                else return false;
            }

        }
        /// <summary>
        /// Returns true as soon as one free window of the treatment's shortest duration is found
        /// for this user on date. It walks each opening window from its start, or from now when
        /// date is today, and jumps past partial closures and active reservations. It returns false
        /// when the user has no matching treatment, no window, or no free gap.
        /// </summary>
        private bool IsAnyUserOpenSlotOfDate(string companyUserId, DateTime date, string treatmentId)
        {
            // The shortest variant is used, so a gap counts if at least that variant fits.
            var serviceofTreatment = companiesDetails.result.userTreatments.Where(compUsrTret => compUsrTret.companyUserId == companyUserId && compUsrTret.treatmentId == treatmentId).OrderBy(compUsrTret => compUsrTret.userTreatmentDuration).FirstOrDefault();
            if (serviceofTreatment != null)
            {
                var dateDayOfWeek = date.GetDayOfWeekAsInt();
                var serviceDuration = TimeSpan.FromMinutes(serviceofTreatment.userTreatmentDuration);
                // Open exceptions (neither full nor partial close) covering date on its weekday
                // replace the regular business hours for that day.
                var dayExceptionsList = companiesDetails.result.businessHourExceptions.Where(bhe => bhe.companyUserId == companyUserId && date.Date <= bhe.bHoursExpEndDate.Date && (date.Date >= bhe.bHoursExpStartDate.Date && bhe.bHoursExpIsPartialClose == false && bhe.bHoursExpIsClose == false) && bhe.bHoursExpDayOfWeek == dateDayOfWeek).ToList();

                var dayList = companiesDetails.result.businessHours.Where(bh => bh.companyUserId == companyUserId && bh.bHoursDayOfWeek == dateDayOfWeek).ToList();

                // Regular hours (the branch below) are used only when no open exception applies.
                if (dayExceptionsList.Count > 0)
                {
                    foreach (var day in dayExceptionsList)
                    {
                        var slotStartTime = day.bHoursExpStartTime.TimeOfDay;
                        // On today's date the search starts at the current time, so times already
                        // past are never offered.
                        if (DateTime.Now.Date == date.Date && DateTime.Now.TimeOfDay > slotStartTime)
                        {
                            slotStartTime = DateTime.Now.TimeOfDay;
                        }
                        // Each jump below moves slotStartTime strictly forward, because a match
                        // requires slotStartTime to be before the closure or reservation end; this
                        // guarantees the loop ends.
                        while (slotStartTime < day.bHoursExpEndTime.TimeOfDay)
                        {
                            var slotExpireTime = slotStartTime + serviceDuration;
                            // A candidate that would end after the window is not offered; the
                            // start then moves on by one duration until it reaches the window end.
                            if (slotExpireTime <= day.bHoursExpEndTime.TimeOfDay)
                            {
                                // Partial closures that overlap the candidate; sorting by end time
                                // in descending order makes First() the latest end, so one jump
                                // clears all of them.
                                var overlappingClosures = companiesDetails.result.businessHourExceptions.Where(bhe => bhe.companyUserId == companyUserId && bhe.bHoursExpIsPartialClose && bhe.bHoursExpIsClose == false && bhe.bHoursExpDayOfWeek == dateDayOfWeek).Where(bhe => date.Date <= bhe.bHoursExpEndDate.Date && date.Date >= bhe.bHoursExpStartDate.Date).Where(bhe => slotStartTime < bhe.bHoursExpEndTime.TimeOfDay && slotExpireTime > bhe.bHoursExpStartTime.TimeOfDay).OrderByDescending(bhe => bhe.bHoursExpEndTime).ToList();
                                if (overlappingClosures.Count > 0)
                                {
                                    slotStartTime = overlappingClosures.First().bHoursExpEndTime.TimeOfDay;
                                }
                                else
                                {
                                    // A reservation counts as blocking when it overlaps the window,
                                    // including a shorter one that the window fully encloses.
                                    var clashingReservations = companiesDetails.result.reservations.Where(res =>
                                    {
                                        if (res.companyUserId == companyUserId)
                                            if (res.reservationDate.Date == date.Date && res.reservationIsCancelled == false && res.reservationIsDeleted == false)
                                                return slotStartTime < res.reservationEndTime.TimeOfDay && res.reservationStartTime.TimeOfDay < slotExpireTime;
                                            else
                                                return false;
                                        else
                                            return false;

                                    }).OrderByDescending(res => res.reservationEndTime).ToList();
                                    // Jump past the latest-ending clashing reservation. For
                                    // example, with hours 9:00–12:00, 30 minutes and a booking
                                    // 9:15–10:00, the candidate 9:00–9:30 clashes, the start moves
                                    // to 10:00, and 10:00–10:30 is free.
                                    if (clashingReservations.Count > 0)
                                    {
                                        slotStartTime = clashingReservations.First().reservationEndTime.TimeOfDay;
                                    }
                                    else
                                    {
                                        // No closure and no reservation overlaps, so this
                                        // candidate is a free slot.
                                        return true;
                                    }
                                }

                            }
                            else
                            {
                                slotStartTime = slotStartTime.Add(serviceDuration);
                            }
                        }
                    }
                }
                else if (dayList.Count > 0)
                {
                    // Same walk as above over the regular hours for the weekday.
                    foreach (var day in dayList)
                    {
                        var slotStartTime = day.bHoursStartTime.TimeOfDay;
                        // Start at the current time when checking today.
                        if (DateTime.Now.Date == date.Date && DateTime.Now.TimeOfDay > slotStartTime)
                        {
                            slotStartTime = DateTime.Now.TimeOfDay;
                        }
                        while (slotStartTime < day.bHoursEndTime.TimeOfDay)
                        {
                            var slotExpireTime = slotStartTime + serviceDuration;
                            if (slotExpireTime <= day.bHoursEndTime.TimeOfDay)
                            {
                                // Partial closures still apply within regular hours.
                                var overlappingClosures = companiesDetails.result.businessHourExceptions.Where(bhe => bhe.companyUserId == companyUserId && bhe.bHoursExpIsPartialClose && bhe.bHoursExpIsClose == false && bhe.bHoursExpDayOfWeek == dateDayOfWeek).Where(bhe => date.Date <= bhe.bHoursExpEndDate.Date && date.Date >= bhe.bHoursExpStartDate.Date).Where(bhe => slotStartTime < bhe.bHoursExpEndTime.TimeOfDay && slotExpireTime > bhe.bHoursExpStartTime.TimeOfDay).OrderByDescending(bhe => bhe.bHoursExpEndTime).ToList();
                                if (overlappingClosures.Count > 0)
                                {
                                    slotStartTime = overlappingClosures.First().bHoursExpEndTime.TimeOfDay;
                                }
                                else
                                {
                                    // Same overlap rule as the open-exception branch: only this
                                    // user's reservations on date that are neither cancelled nor
                                    // deleted.
                                    var clashingReservations = companiesDetails.result.reservations.Where(res =>
                                    {

                                        if (res.companyUserId == companyUserId)
                                            if (res.reservationDate.Date == date.Date && res.reservationIsCancelled == false && res.reservationIsDeleted == false)
                                                return slotStartTime < res.reservationEndTime.TimeOfDay && res.reservationStartTime.TimeOfDay < slotExpireTime;
                                            else
                                                return false;
                                        else
                                            return false;
                                    }).OrderByDescending(res => res.reservationEndTime).ToList();
                                    if (clashingReservations.Count > 0)
                                    {
                                        slotStartTime = clashingReservations.First().reservationEndTime.TimeOfDay;
                                    }
                                    else
                                    {
                                        return true;
                                    }
                                }
                            }
                            else
                            {
                                slotStartTime = slotStartTime.Add(serviceDuration);
                            }
                        }
                    }
                }
            }
            // Reached when there is no user treatment, no opening window, or no free gap in any
            // window.
            return false;
        }

        /// <summary>
        /// Builds today/tomorrow slot lists per company user and marks a treatment as having a
        /// 24-hour slot when any slot was produced. LastMinuteList, CurrentDaySlotList and
        /// NextDaySlotList are cleared at the start of each treatment, so they hold its slots only.
        /// </summary>
        public async Task LoadTreatment()
        {
            try
            {
                // Assigned inside the loop for each treatment, before the next-day checks read it.
                int nextDayofWeek = 0;

                DateTime currentDay = DateTime.Now;
                DateTime nextDay = currentDay.AddDays(1);
                // Same today-to-tomorrow fetch as LoadTreatments; the shared companiesDetails is
                // overwritten, and a null response throws into the outer catch.
                companiesDetails = await _company.GetCompanyDetail(DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), CompanyID.ToString());

                // Sort before DistinctBy, so representatives and tile order are alphabetical.
                companiesDetails.result.userTreatments = companiesDetails.result.userTreatments.OrderBy(tr => tr.treatmentTitle).ToList();



                var distinctTreatments = companiesDetails.result.userTreatments.DistinctBy(tr => tr.treatmentId).ToList();
                distinctTreatments.ForEach(treatment =>
                {
                    // The distinct sessions or variants of this treatment.
                    List<UserTreatment> userTreatmentList = companiesDetails.result.userTreatments.Where(tr => tr.treatmentId == treatment.treatmentId).DistinctBy(tr => tr.userTreatmentId).ToList();
                    if (treatment.isGrouped)
                    {
                        int count = 0;
                        // Unlike LoadTreatments, sessions are compared as full timestamps, so a
                        // session that started earlier today is no longer counted.
                        List<string> availableGroupedTreatmentIds = userTreatmentList.Where(utret => utret.userTreatmentStartTime >= currentDay).Select(utret => utret.userTreatmentId).ToList();
                        treatment.numberOfSeats = userTreatmentList.Where(utret => utret.userTreatmentStartTime >= currentDay).Sum(utret => utret.numberOfSeats);
                        count = companiesDetails.result.reservations.Where(res => availableGroupedTreatmentIds.Contains(res.companyUserTreatmentId) && !res.reservationIsCancelled && !res.reservationIsDeleted).Count();
                        // Enabled while active reservations are fewer than the summed seats.
                        treatment.isEnable = count < treatment.numberOfSeats ? true : false;
                        treatment.is24hSlotexist = false;
                    }
                    else
                    {
                        // Errors while building slots are swallowed here; the treatment still ends
                        // up enabled below.
                        try
                        {
                            #region Old


                            List<BusinessHourException> openExceptionList = new List<BusinessHourException>();

                            List<BusinessHourException> nextDayExceptionList = new List<BusinessHourException>();
                            List<BusinessHour> nextDayList = new List<BusinessHour>();
                            List<BusinessHourException> nextDayOpenExceptionList = new List<BusinessHourException>();

                            // Converts .NET's Sunday=0 numbering to Monday=1..Sunday=7, the
                            // numbering compared with bHoursExpDayOfWeek and bHoursDayOfWeek
                            // below.
                            int dayofWeek = Convert.ToInt32(DateTime.Now.DayOfWeek);
                            if (dayofWeek == 0)
                                dayofWeek = 7;

                            // Tomorrow's weekday wraps after Sunday: Saturday 6 gives 7, and
                            // Sunday 7 gives 1.
                            nextDayofWeek = dayofWeek + 1;
                            if (dayofWeek == 7)
                                nextDayofWeek = 1;

                            // Without any user treatment, the slot lists and the badge flag are
                            // left untouched.
                            if (userTreatmentList.Count > 0)
                            {
                                LastMinuteList.Clear();
                                CurrentDaySlotList.Clear();
                                NextDaySlotList.Clear();
                                foreach (var companyUserTreatment in userTreatmentList)
                                {
                                    // Adds one blank employee entry for each user treatment
                                    // processed.
                                    EmployeeList.Add(new CompanyEmployeeModel());
                                    // Each user treatment uses its own duration as the slot
                                    // length.
                                    var serviceDuration = TimeSpan.FromMinutes(companyUserTreatment.userTreatmentDuration);

                                    #region Timer Storage
                                    // Per-user reset, so hours and exceptions of one company user
                                    // do not leak into the next.
                                    BusinessHourList.Clear();
                                    BusinessHourExceptionList.Clear();
                                    openExceptionList.Clear();
                                    #endregion
                                    // Today counts as fully closed only when a matching exception
                                    // covers today on today's weekday with bHoursExpIsClose set;
                                    // the ternary makes every other exception count as false.
                                    var isClosed = companiesDetails.result.businessHourExceptions.Where(bhe => bhe.companyUserId == companyUserTreatment.companyUserId).Any(bhe => dayofWeek == bhe.bHoursExpDayOfWeek && bhe.bHoursExpStartDate.Date <= currentDay.Date && bhe.bHoursExpEndDate.Date >= currentDay.Date
                                    ? bhe.bHoursExpIsClose : false);

                                    // Holidays are compared by date only here, unlike IsClosed,
                                    // which compares full timestamps.
                                    var isHoliday = companiesDetails.result.holidays.Where(bhe => bhe.companyUserId == companyUserTreatment.companyUserId).Any(h => h.holidaysStartAt.Date <= currentDay.Date && h.holidaysExpireAt.Date >= currentDay.Date);

                                    if (!isClosed && !isHoliday)
                                    {
                                        // Partial closures for today; MakeSlotsfor24HourSameDay
                                        // shifts candidate slots out of these ranges.
                                        BusinessHourExceptionList.AddRange(companiesDetails.result.businessHourExceptions.Where(bhe => bhe.companyUserId == companyUserTreatment.companyUserId).Where(bhe => dayofWeek == bhe.bHoursExpDayOfWeek && bhe.bHoursExpStartDate.Date <= currentDay.Date && bhe.bHoursExpEndDate.Date >= currentDay.Date ? bhe.bHoursExpIsPartialClose == true : false).ToList());

                                        // Open exceptions (neither full nor partial close) for
                                        // today; if any exist they replace the regular hours.
                                        openExceptionList.AddRange(companiesDetails.result.businessHourExceptions.Where(bhe => bhe.companyUserId == companyUserTreatment.companyUserId).Where(bhe => dayofWeek == bhe.bHoursExpDayOfWeek && bhe.bHoursExpStartDate.Date <= currentDay.Date && bhe.bHoursExpEndDate.Date >= currentDay.Date && bhe.bHoursExpIsClose == false ? bhe.bHoursExpIsPartialClose == false : false).ToList());

                                        if (openExceptionList.Count() > 0)
                                        {
                                            BusinessHourList.Clear();
                                            // Each open exception is converted into a BusinessHour
                                            // with the same weekday and times, so one slot builder
                                            // handles both sources.
                                            var openHours = openExceptionList.Select(openBH => new BusinessHour() { companyUserId = openBH.companyUserId, bHoursDayOfWeek = openBH.bHoursExpDayOfWeek, bHoursStartTime = openBH.bHoursExpStartTime, bHoursEndTime = openBH.bHoursExpEndTime }).ToList();
                                            BusinessHourList = new List<BusinessHour>(openHours);
                                        }
                                        else
                                        {
                                            // Regular hours of this company user for today's
                                            // weekday, used when no open exception applies.
                                            BusinessHourList.AddRange(companiesDetails.result.businessHours.Where(bhe => bhe.companyUserId == companyUserTreatment.companyUserId).Where(item => dayofWeek == item.bHoursDayOfWeek).ToList());
                                        }
                                        if (BusinessHourList.Count() > 0)
                                        {
                                            foreach (var day in BusinessHourList)
                                            {
                                                // Each window adds its free slots to
                                                // CurrentDaySlotList.
                                                MakeSlotsfor24HourSameDay(day, serviceDuration, companyUserTreatment, currentDay, BusinessHourExceptionList);
                                            }
                                        }
                                    }

                                    #region Timer Storage
                                    // Per-user reset of tomorrow's buffers.
                                    nextDayList.Clear();
                                    nextDayExceptionList.Clear();
                                    nextDayOpenExceptionList.Clear();
                                    #endregion

                                    // The next-day checks compare against tomorrow's weekday
                                    // (nextDayofWeek), like the regular hours below.
                                    var isClosed24 = companiesDetails.result.businessHourExceptions.Where(bhe => bhe.companyUserId == companyUserTreatment.companyUserId).Any(bhe => nextDayofWeek == bhe.bHoursExpDayOfWeek && bhe.bHoursExpStartDate.Date <= nextDay.Date && bhe.bHoursExpEndDate.Date >= nextDay.Date
                                    ? bhe.bHoursExpIsClose : false);

                                    // Holidays are checked against tomorrow's date, compared by
                                    // date only.
                                    var isHoliday24 = companiesDetails.result.holidays.Where(bhe => bhe.companyUserId == companyUserTreatment.companyUserId).Any(h => h.holidaysStartAt.Date <= nextDay.Date && h.holidaysExpireAt.Date >= nextDay.Date);
                                    if (!isClosed24 && !isHoliday24)
                                    {
                                        // Tomorrow's partial closures, passed to the slot builder
                                        // as exclusions.
                                        nextDayExceptionList.AddRange(companiesDetails.result.businessHourExceptions.Where(bhe => bhe.companyUserId == companyUserTreatment.companyUserId).Where(bhe => nextDayofWeek == bhe.bHoursExpDayOfWeek && bhe.bHoursExpStartDate.Date <= nextDay.Date && bhe.bHoursExpEndDate.Date >= nextDay.Date ? bhe.bHoursExpIsPartialClose == true : false).ToList());

                                        // Tomorrow's open exceptions; if any exist they replace
                                        // tomorrow's regular hours.
                                        nextDayOpenExceptionList.AddRange(companiesDetails.result.businessHourExceptions.Where(bhe => bhe.companyUserId == companyUserTreatment.companyUserId).Where(bhe => nextDayofWeek == bhe.bHoursExpDayOfWeek && bhe.bHoursExpStartDate.Date <= nextDay.Date && bhe.bHoursExpEndDate.Date >= nextDay.Date && bhe.bHoursExpIsClose == false ? bhe.bHoursExpIsPartialClose == false : false).ToList());

                                        if (nextDayOpenExceptionList.Count() > 0)
                                        {
                                            nextDayList.Clear();
                                            // Same conversion as for today, so
                                            // MakeSlotsfor24HourNextDay receives plain
                                            // BusinessHour windows.
                                            var nextDayOpenHours = nextDayOpenExceptionList.Select(openBH => new BusinessHour() { companyUserId = openBH.companyUserId, bHoursDayOfWeek = openBH.bHoursExpDayOfWeek, bHoursStartTime = openBH.bHoursExpStartTime, bHoursEndTime = openBH.bHoursExpEndTime }).ToList();
                                            nextDayList = new List<BusinessHour>(nextDayOpenHours);
                                        }
                                        else
                                        {
                                            // Regular hours for tomorrow's weekday when no open
                                            // exception applies.
                                            nextDayList.AddRange(companiesDetails.result.businessHours.Where(bhe => bhe.companyUserId == companyUserTreatment.companyUserId).Where(item => nextDayofWeek == item.bHoursDayOfWeek).ToList());
                                        }

                                        if (nextDayList.Count() > 0)
                                        {
                                            foreach (var day in nextDayList)
                                            {
                                                // Passes nextDayExceptionList, which holds
                                                // tomorrow's partial closures.
                                                MakeSlotsfor24HourNextDay(day, serviceDuration, companyUserTreatment, nextDay, nextDayExceptionList);
                                            }
                                        }
                                    }
                                }

                                // Merges the three buffers into one list, ordered by date plus
                                // start time, and replaces LastMinuteList so bindings are
                                // notified.
                                var slots = LastMinuteList.ToList<VariableSlotsListData>();

                                if (CurrentDaySlotList.Count > 0)
                                    slots.AddRange(CurrentDaySlotList);

                                if (NextDaySlotList.Count > 0)
                                    slots.AddRange(NextDaySlotList);

                                if (slots.Count > 0)
                                {
                                    slots = slots.OrderBy(o => o.date + o.startTime).ToList();
                                    LastMinuteList = new ObservableCollection<VariableSlotsListData>(slots);
                                }
                                // The badge is set when any slot was produced for today or
                                // tomorrow.
                                treatment.is24hSlotexist = LastMinuteList.Count > 0 ? true : false;

                            }
                        }
                        catch (Exception ex)
                        {

                        }
                        // Non-grouped treatments are enabled whether or not slot building
                        // succeeded.
                        treatment.isEnable = true;
                        #endregion
                    }
                });
                // Same even/odd split as in LoadTreatments; with no treatments the user gets the
                // no-reservation alert.
                if (distinctTreatments != null && distinctTreatments.Count != 0)
                {
                    TreatmentList = new ObservableCollection<UserTreatment>(distinctTreatments);
                    TreatmentEvenList = new ObservableCollection<UserTreatment>();
                    TreatmentOddList = new ObservableCollection<UserTreatment>();
                    for (int i = 0; i < TreatmentList.Count; i++)
                    {
                        if (i % 2 == 0)
                        {
                            TreatmentEvenList.Add(TreatmentList[i]);
                        }
                        else
                        {
                            TreatmentOddList.Add(TreatmentList[i]);
                        }
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(Resources["AlertTxt"], Resources["NoReservationAlert_Heading"], "Ok");
                }

            }
            catch (Exception ex)
            {
                // Covers a failed fetch and errors in the grouped-seat calculation; the slot
                // errors caught above never reach here.
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Adds one CurrentDaySlotList entry for each free slot inside one window on currentDay.
        /// Candidates start at the window start and move forward one service duration at a time.
        /// Candidates already past are skipped, candidates in partial closures are shifted out, and
        /// a clash with a reservation jumps the start to that reservation's end.
        /// </summary>
        void MakeSlotsfor24HourSameDay(BusinessHour day, TimeSpan serviceDuration, UserTreatment row, DateTime currentDay, List<BusinessHourException> dayException = null)
        {
            var isReserved = false;
            var slotStartTime = day.bHoursStartTime.TimeOfDay;
            while (slotStartTime < day.bHoursEndTime.TimeOfDay)
            {
                var expireTime = slotStartTime + serviceDuration;
                if (expireTime <= day.bHoursEndTime.TimeOfDay)
                {
                    // On today's date, candidates that start before now are stepped over one
                    // duration at a time.
                    if (DateTime.Now.Date == currentDay.Date && slotStartTime < DateTime.Now.TimeOfDay)
                    {
                        slotStartTime = slotStartTime.Add(serviceDuration);
                        continue;
                    }
                    else
                    {
                        if (dayException != null)
                        {
                            bool isInNewSlotTime = false;
                            // Shifts the candidate by one duration while it overlaps a partial
                            // closure. For example, with hours 9:00–11:00, 30 minutes and a
                            // closure 9:30–10:00, the candidate 9:30–10:00 overlaps and moves to
                            // 10:00–10:30.
                            do
                            {
                                isInNewSlotTime = false;
                                if (expireTime <= day.bHoursEndTime.TimeOfDay)
                                {
                                    foreach (BusinessHourException exception in dayException)
                                    {
                                        // Counts as overlap when the candidate's end falls in
                                        // (start, end] of the closure, or its start falls in
                                        // [start, end).
                                        if ((expireTime > exception.bHoursExpStartTime.TimeOfDay && expireTime <= exception.bHoursExpEndTime.TimeOfDay) ||
                                              (slotStartTime >= exception.bHoursExpStartTime.TimeOfDay && slotStartTime < exception.bHoursExpEndTime.TimeOfDay))
                                        {
                                            // The candidate is shifted only while it ends within
                                            // the closure; one that runs past the closure end is
                                            // left where it is.
                                            if (expireTime <= exception.bHoursExpEndTime.TimeOfDay)
                                            {
                                                slotStartTime = slotStartTime.Add(serviceDuration);
                                                expireTime = slotStartTime + serviceDuration;
                                                isInNewSlotTime = true;
                                            }
                                            else
                                            {
                                                isInNewSlotTime = false;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    isInNewSlotTime = false;
                                    // A shifted candidate that no longer fits the window ends the
                                    // whole walk for this window.
                                    return;
                                }

                            } while (isInNewSlotTime);
                        }
                        // Checks the reservations of every user offering this treatment, not only
                        // the user whose hours are being walked.
                        var companyUsers = companiesDetails.result.userTreatments.Where(u => u.treatmentId == row.treatmentId).ToList();
                        foreach (var companyUserTItem in companyUsers)
                        {
                            var reservations = companiesDetails.result.reservations.Where(u => u.userId == companyUserTItem.userId).ToList();
                            // Only reservations on currentDay that are not cancelled can block a
                            // candidate.
                            var reservedSlots = reservations.Where(r => r.reservationDate.Date == currentDay.Date && !r.reservationIsCancelled).ToList();
                            // Reservations are matched by userId and filtered on cancellation
                            // only. The overlap test is the same interval test used in
                            // IsAnyUserOpenSlotOfDate.
                            var reservation = reservedSlots.Where(res => slotStartTime < res.reservationEndTime.TimeOfDay && res.reservationStartTime.TimeOfDay < expireTime).FirstOrDefault();
                            if (reservation == null)
                            {
                                isReserved = false;
                            }
                            else
                            {
                                isReserved = true;
                                // Jumps to the end of the first clashing reservation; no slot is
                                // added for this candidate.
                                slotStartTime = reservation.reservationEndTime.TimeOfDay;
                                break;
                            }
                        }
                        // isReserved persists across iterations but is reset on every pass of the
                        // reservation loop, because the same non-empty companyUsers list is
                        // checked each time.
                        if (!isReserved)
                        {
                            // Each free candidate adds one entry, and the walk moves on by one
                            // duration.
                            CurrentDaySlotList.Add(new VariableSlotsListData());
                            slotStartTime = slotStartTime.Add(serviceDuration);
                        }
                    }
                }
                else
                {
                    // A candidate that would end after the window only advances the start until
                    // the loop condition fails.
                    slotStartTime = slotStartTime.Add(serviceDuration);
                }
            }

        }
        /// <summary>
        /// Next-day version of MakeSlotsfor24HourSameDay, filling NextDaySlotList. There is no
        /// check for times already past. Because nextDay is one day after now, a slot only counts
        /// when it ends before the current clock time: at 14:00 today, tomorrow's slots must end
        /// before 14:00.
        /// </summary>
        void MakeSlotsfor24HourNextDay(BusinessHour day, TimeSpan serviceDuration, UserTreatment row, DateTime nextDay, List<BusinessHourException> dayException = null)
        {
            var isReserved = false;
            var slotStartTime = day.bHoursStartTime.TimeOfDay;
            while (slotStartTime < day.bHoursEndTime.TimeOfDay)
            {
                var expireTime = slotStartTime + serviceDuration;
                // Both limits apply: the window end and the 24-hour cut-off taken from nextDay's
                // time of day.
                if (expireTime <= day.bHoursEndTime.TimeOfDay && expireTime < nextDay.TimeOfDay)
                {
                    if (dayException != null)
                    {
                        bool isInNewSlotTime = false;
                        do
                        {
                            isInNewSlotTime = false;
                            // The cut-off is checked again after each shift, and the walk ends
                            // once a shifted slot passes either limit.
                            if (expireTime <= day.bHoursEndTime.TimeOfDay && expireTime < nextDay.TimeOfDay)
                            {
                                foreach (BusinessHourException exception in dayException)
                                {
                                    // Same overlap rule as the same-day builder: the end falls in
                                    // (start, end] or the start falls in [start, end) of a partial
                                    // closure.
                                    if ((expireTime > exception.bHoursExpStartTime.TimeOfDay && expireTime <= exception.bHoursExpEndTime.TimeOfDay) ||
                                          (slotStartTime >= exception.bHoursExpStartTime.TimeOfDay && slotStartTime < exception.bHoursExpEndTime.TimeOfDay))
                                    {
                                        if (expireTime <= exception.bHoursExpEndTime.TimeOfDay)
                                        {
                                            slotStartTime = slotStartTime.Add(serviceDuration);
                                            expireTime = slotStartTime + serviceDuration;
                                            isInNewSlotTime = true;
                                        }
                                        else
                                        {
                                            isInNewSlotTime = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                isInNewSlotTime = false;
                                return;
                            }

                        } while (isInNewSlotTime);


                    }
                    // Reservations of every user offering this treatment are checked.
                    var companyUsers = companiesDetails.result.userTreatments.Where(u => u.treatmentId == row.treatmentId).ToList();
                    foreach (var companyUserTItem in companyUsers)
                    {
                        var reservations = companiesDetails.result.reservations.Where(u => u.userId == companyUserTItem.userId).ToList();
                        // Only reservations on nextDay that are not cancelled are considered.
                        var reservedSlots = reservations.Where(r => r.reservationDate.Date == nextDay.Date && !r.reservationIsCancelled).ToList();
                        var reservation = reservedSlots.Where(res => slotStartTime < res.reservationEndTime.TimeOfDay && res.reservationStartTime.TimeOfDay < expireTime).FirstOrDefault();
                        if (reservation == null)
                        {
                            isReserved = false;
                        }
                        else
                        {
                            isReserved = true;
                            // Jumps past the clashing reservation without adding a slot.
                            slotStartTime = reservation.reservationEndTime.TimeOfDay;
                            break;
                        }
                    }
                    if (!isReserved)
                    {
                        NextDaySlotList.Add(new VariableSlotsListData());
                        slotStartTime = slotStartTime.Add(serviceDuration);
                    }
                }
                else
                {
                    // A candidate that breaks either limit only advances the start.
                    slotStartTime = slotStartTime.Add(serviceDuration);
                }
            }

        }
        /// <summary>
        /// Creates a favourite for this company and the current customer. On success it shows a
        /// toast and reloads the details, which refreshes both favourite flags and
        /// FavouriteCompanyId. A result without success shows nothing, while an exception shows its
        /// message in a toast and is logged.
        /// </summary>
        public async Task CreateFavouriteCompany(int companyId)
        {
            IsBusy = true;
            try
            {
                FavouriteCompanyInput favouriteCompanyInput = new FavouriteCompanyInput();
                favouriteCompanyInput.companyId = companyId;
                favouriteCompanyInput.customerId = App.Customer_ID;
                FavouriteCompanyOutput result = await _favouriteCompany.Create(favouriteCompanyInput);
                if (result.success)
                {
                    await Application.Current.MainPage.DisplayToastAsync("Successfully added to your favourite companies", 1000);
                    await LoadCompanyDetail();
                }
            }
            catch(Exception ex)
            {
                await Application.Current.MainPage.DisplayToastAsync(ex.Message, 1000);
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });

            }
            IsBusy = false;
        }
        /// <summary>
        /// Deletes the favourite record with the given id. On success it shows a toast and reloads
        /// the details, so IsFavouriteCompany becomes false when no favourite remains. Errors are
        /// shown as a toast and logged, and IsBusy is cleared in every case.
        /// </summary>
        public async Task RemoveFavouriteCompany(string favouriteCompanyId)
        {
            IsBusy = true;
            try
            {
                DeleteOutput result = await _favouriteCompany.Delete(favouriteCompanyId);
                if (result.success)
                {
                    await Application.Current.MainPage.DisplayToastAsync("Favourite company successfully removed ", 1000);
                    await LoadCompanyDetail();
                }
            }
            catch(Exception ex)
            {
                await Application.Current.MainPage.DisplayToastAsync(ex.Message, 1000);
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });

            }
            IsBusy = false;
        }
    }
}
