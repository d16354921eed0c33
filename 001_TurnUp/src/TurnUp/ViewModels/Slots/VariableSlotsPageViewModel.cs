/*
 * Computes bookable appointment slots for one treatment at one company on the device, from a
 * company-detail payload that holds user treatments, holidays, business hours, business-hour
 * exceptions and reservations. OnNavigatedTo stores that payload along with treatmentId and
 * companyId. LoadUsers turns the matching user treatments into a checked employee list, and
 * LoadData walks every day of the selectedmonthStartDate to selectedmonthEndDate range for each
 * checked employee, turning days without any slot into BlackoutDates. The resulting
 * AllOpenCompanyOpenSlots is the shared source that LoadComapnyLastMinutesSlots cuts down to the
 * next 24 hours, with a per-second countdown, and that LoadComapnyOpenSlots cuts down to the
 * selected date. Reloads fetch the payload again for the month range and rerun LoadData before
 * those two filters, and SetReservations books a slot and runs that reload before navigating away.
 */
using MoreLinq;
using Prism.Common;
using Prism.Navigation;
using Syncfusion.DataSource.Extensions;
using Syncfusion.SfCalendar.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using TurnUp.Exceptions;
using TurnUp.Models;
using TurnUp.Models.CategoryModel;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.LocalModels;
using TurnUp.Models.OpenSlotsModel;
using TurnUp.Models.Reservations;
using TurnUp.Services.Interfaces;
using Xamarin.Forms;
using BusinessHour = TurnUp.Models.CompanyModel.CompaniesWithDetails.BusinessHour;
using BusinessHourException = TurnUp.Models.CompanyModel.CompaniesWithDetails.BusinessHourException;
using UserTreatment = TurnUp.Models.CompanyModel.CompaniesWithDetails.UserTreatment;
using Reservation = TurnUp.Models.CompanyModel.CompaniesWithDetails.Reservation;

namespace TurnUp.ViewModels.Slots
{
    /// <summary>
    /// Implements INavigationAware, so Prism calls OnNavigatedTo with the previous page's
    /// parameters; that call is what fills the payload, the treatment and the employee list that
    /// every slot computation below depends on.
    /// </summary>
    public class VariableSlotsPageViewModel : BaseViewModel, INavigationAware
    {
        #region === Variables ===  
        public CompanyEmployeeModel activeEmployee;
        /// <summary>
        /// Treatment whose slots are computed. Set from the navigation parameters and used to pick
        /// matching user treatments in OnNavigatedTo, LoadUsers, GetUserOpenSlotsOfDate and the
        /// reload path; when it is null, the navigation and reload paths skip all slot work.
        /// </summary>
        public string treatmentId;
        private bool isRefreshing = false;
        /// <summary>
        /// Company id exactly as received from navigation; every reload passes it as a string to
        /// GetCompanyDetail.
        /// </summary>
        public string companyId { get; private set; }
        public int companyID;
        private ObservableCollection<TurnUp.Models.Treatments.GetAllNewTreatment.Result> treatmentEvenList;
        private ObservableCollection<TurnUp.Models.Treatments.GetAllNewTreatment.Result> treatmentOddList;
        private DateTime selectedDate;
        private string selectedDateOnView;
        private ObservableCollection<DateTime> blackoutDates;
        private ObservableCollection<DateTime> tempBlackoutDates;
        private CalendarEventCollection appointments;
        private ObservableCollection<GetAllOpenSlotsModel.Result> openSlots;
        private ObservableCollection<VariableSlotsListData> companyopenSlots;
        private ObservableCollection<VariableSlotsListData> employeeFilterResultList;
        private ObservableCollection<TurnUp.Models.Slots.VariableSlotsListData> lastMinute;
        private ObservableCollection<TurnUp.Models.Slots.VariableSlotsListData> tempLastMinuteList;
        private CompanyEmployeeModel selectedItem;
        public GetCompanyByIdOutput.Company CompanyModel;

        #region Properties

        private ObservableCollection<DateTime> calendarVisibelDate;
        private string selectedEmployeeId;
        /// <summary>
        /// Public flag raised from outside the view model; while it is true,
        /// onCalendarDateSelectionAsync ignores date taps so that no day list is built from a month
        /// that is still loading.
        /// </summary>
        public bool isMonthChangeInProgress = false;
        private string companyCategory;

        private ObservableCollection<CompanyEmployeeModel> employeeList;
        private ObservableCollection<CompanyEmployeeModel> selectedEmployeeList;
        private LocationModel locationModel;

        /// <summary>
        /// Upper bound for paging: LoadMoreLastMinutes returns early once LastMinuteList holds at
        /// least this many items.
        /// </summary>
        private int TotalCount;
        private ObservableCollection<TurnUp.Models.Slots.VariableSlotsListData> nextDaySlotList;
        private ObservableCollection<TurnUp.Models.Slots.VariableSlotsListData> currentDaySlotList;
        private ObservableCollection<TurnUp.Models.Treatments.GetVariableTreatmentDetail.BusinessHour> tempBusinessHourList;
        private ObservableCollection<TurnUp.Models.Treatments.GetVariableTreatmentDetail.BusinessHourException> tempBusinessHourExceptionList;
        private List<CompaniesWithDetails.Holiday> holidayList;
        private List<BusinessHour> businessHourList;
        private List<BusinessHourException> businessHourExceptionList;
        private ObservableCollection<TurnUp.Models.Treatments.GetVariableTreatmentDetail.Result> existingReservationList;
        private TurnUp.Models.Treatments.GetTreatmentsModel.Result selectedTreatMent;
        /// <summary>
        /// Company id passed to GetSlotsCompany when paging last-minute slots.
        /// </summary>
        private int CompanyID;
        /// <summary>
        /// Company-detail payload that all slot computations read: userTreatments, holidays,
        /// businessHours, businessHourExceptions and reservations. Each reload replaces it as a
        /// whole. ResetDataOnNewSlots and GetAllUserOpenSlotsInDateRange do nothing while it is
        /// null.
        /// </summary>
        private CompaniesWithDetails variableSlotResponse;
        private List<DateTime> closeDates;
        /// <summary>
        /// GetCompanyDetailsWithDetailsFromService only sets this on its first call and fetches
        /// nothing; every later call performs the request.
        /// </summary>
        private bool firstCallSkipped;
        /// <summary>
        /// Inclusive date range of the visible month. LoadData walks it and GetCompanyDetail
        /// receives it as yyyy-MM-dd. Both bounds must hold the range before LoadData runs: at
        /// their default values the range is the single day DateTime.MinValue, which lies before
        /// today, so no slots are produced and that one day is blacked out.
        /// </summary>
        public DateTime selectedmonthStartDate;
        public DateTime selectedmonthEndDate;
        private INavigationService _navigation;
        private bool isNotificationOn = false;
        public int SlotsId = 0;
        public bool MonthFlag = true;
        public bool SelectChange = false;
        public bool FirstSelectChange = false;
        private List<DateTime> MissingBusinessDaysDateList = new List<DateTime>();

        /// <summary>
        /// Every property below raises NotifyPropertyChanged with its own name on each set, even
        /// when the value does not change, so reassigning the same value still refreshes the
        /// bindings.
        /// </summary>
        public bool IsRefreshing { get => isRefreshing; set { isRefreshing = value; NotifyPropertyChanged("IsRefreshing"); } }
        public ObservableCollection<TurnUp.Models.Treatments.GetAllNewTreatment.Result> TreatmentEvenList { get => treatmentEvenList; set { treatmentEvenList = value; NotifyPropertyChanged("TreatmentEvenList"); } }
        public ObservableCollection<TurnUp.Models.Treatments.GetAllNewTreatment.Result> TreatmentOddList { get => treatmentOddList; set { treatmentOddList = value; NotifyPropertyChanged("TreatmentOddList"); } }
        public ObservableCollection<DateTime> CalendarVisibelDate { get => calendarVisibelDate; set { calendarVisibelDate = value; NotifyPropertyChanged("CalendarVisibelDate"); } }
        public bool IsNotificationOn { get => isNotificationOn; set { isNotificationOn = value; NotifyPropertyChanged("IsNotificationOn"); } }

        #region Login
        private bool textVisible = false;
        private bool loadMoreIsBusy = false;

        public bool LoadMoreIsBusy { get => loadMoreIsBusy; set { loadMoreIsBusy = value; NotifyPropertyChanged("LoadMoreIsBusy"); } }
        #endregion
        /// <summary>
        /// Bound to pull-to-refresh, going-back and last-minute paging actions; each one is wired
        /// to its handler in the constructor.
        /// </summary>
        public Command RefreshSlotsCommand { get; set; }
        public Command GoBackCommand { get; set; }
        public Command LoadMoreCommand { get; set; }
        public ObservableCollection<CompanyEmployeeModel> EmployeeList { get => employeeList; set { employeeList = value; NotifyPropertyChanged("EmployeeList"); } }
        public ObservableCollection<CompanyEmployeeModel> SelectedEmployeeList { get => selectedEmployeeList; set { selectedEmployeeList = value; NotifyPropertyChanged("SelectedEmployeeList"); } }
        /// <summary>
        /// Sent back to the previous page as SetFlagReservationTab by goBack; no code in this class
        /// assigns it, so it stays false.
        /// </summary>
        private bool openReservationTab = false;

        #region CreateSlotDetalPage
        private bool submitBtnEnabled = false;
        public bool SubmitBtnEnabled { get => submitBtnEnabled; set { submitBtnEnabled = value; NotifyPropertyChanged("SubmitBtnEnabled"); } }
        public TurnUp.Models.Treatments.GetTreatmentsModel.Result SelectedTreatMent
        {
            get { return selectedTreatMent; }
            // Submit is enabled exactly while a treatment is selected; assigning null disables it
            // again.
            set { selectedTreatMent = value; SubmitBtnEnabled = (selectedTreatMent != null) ? true : false; NotifyPropertyChanged("SelectedTreatMent"); }
        }
        public List<BusinessHour> BusinessHourList { get => businessHourList; set { businessHourList = value; NotifyPropertyChanged("BusinessHourList"); } }
        public List<CompaniesWithDetails.Holiday> HolidayList { get => holidayList; set { holidayList = value; NotifyPropertyChanged("HolidayList"); } }
        public ObservableCollection<TurnUp.Models.Slots.VariableSlotsListData> CurrentDaySlotList { get => currentDaySlotList; set { currentDaySlotList = value; NotifyPropertyChanged("CurrentDaySlotList"); } }
        public ObservableCollection<TurnUp.Models.Slots.VariableSlotsListData> NextDaySlotList { get => nextDaySlotList; set { nextDaySlotList = value; NotifyPropertyChanged("NextDaySlotList"); } }
        public ObservableCollection<TurnUp.Models.Treatments.GetVariableTreatmentDetail.BusinessHour> TempBusinessHourList { get => tempBusinessHourList; set { tempBusinessHourList = value; NotifyPropertyChanged("TempBusinessHourList"); } }
        public ObservableCollection<TurnUp.Models.Treatments.GetVariableTreatmentDetail.BusinessHourException> TempBusinessHourExceptionList { get => tempBusinessHourExceptionList; set { tempBusinessHourExceptionList = value; NotifyPropertyChanged("TempBusinessHourExceptionList"); } }
        public List<BusinessHourException> BusinessHourExceptionList { get => businessHourExceptionList; set { businessHourExceptionList = value; NotifyPropertyChanged("BusinessHourExceptionList"); } }
        public ObservableCollection<TurnUp.Models.Treatments.GetVariableTreatmentDetail.Result> ExistingReservationList { get => existingReservationList; set { existingReservationList = value; NotifyPropertyChanged("ExistingReservationList"); } }
        public string SelectedEmployeeId { get => selectedEmployeeId; set { selectedEmployeeId = value; NotifyPropertyChanged("SelectedEmployeeId"); } }
        private string companyName = "";
        public string CompanyName { get => companyName; set { companyName = value; NotifyPropertyChanged("CompanyName"); } }
        public string CompanyCategory { get => companyCategory; set { companyCategory = value; NotifyPropertyChanged("CompanyCategory"); } }
        private string employeeName = "";
        public string EmployeeName { get => employeeName; set { employeeName = value; NotifyPropertyChanged("EmployeeName"); } }
        private string companyLocation = "";
        public string CompanyLocation { get => companyLocation; set { companyLocation = value; NotifyPropertyChanged("CompanyLocation"); } }
        private string companyPhone = "";
        public string CompanyPhone { get => companyPhone; set { companyPhone = value; NotifyPropertyChanged("CompanyPhone"); } }

        #endregion

        #region Calendar and Slots
        public int Current_month = DateTime.Now.Month;
        /// <summary>
        /// Re-entrancy guard: LoadMoreLastMinutes returns at once while a page request is in
        /// flight, so overlapping LoadMore commands do not send parallel requests with the same
        /// skip count.
        /// </summary>
        private bool isLoadingMoreLastMinutes = false;
        private bool calenderIsBusy = false;
        public bool CalenderIsBusy { get => calenderIsBusy; set { calenderIsBusy = value; NotifyPropertyChanged("CalenderIsBusy"); } }
        public CompanyEmployeeModel SelectedItem { get => selectedItem; set { selectedItem = value; NotifyPropertyChanged("SelectedItem"); } }
        public ObservableCollection<TurnUp.Models.Slots.VariableSlotsListData> LastMinuteList { get => lastMinute; set { lastMinute = value; NotifyPropertyChanged("LastMinuteList"); } }

        /// <summary>
        /// Every computed slot for the checked employees across the month range, with startsAt and
        /// expiresAt as times of day on the slot's date. LoadData rebuilds it, and the last-minute
        /// and day lists filter it. It stays null until LoadData first runs.
        /// </summary>
        public List<VariableSlotsListData> AllOpenCompanyOpenSlots { get; set; }
        public ObservableCollection<TurnUp.Models.Slots.VariableSlotsListData> TempLastMinuteList { get => tempLastMinuteList; set { tempLastMinuteList = value; NotifyPropertyChanged("TempLastMinuteList"); } }

        /// <summary>
        /// When true, the list of slots for the selected day is shown in place of the calendar;
        /// LoadComapnyOpenSlots switches between the two and falls back to the calendar when the
        /// day has no slots.
        /// </summary>
        private bool openSlotFrame = false;
        private bool calendarVisibility = true;
        private bool noOpenSlotsTextVisible = false;
        private bool allCompanyEmployeeDatesVisible = true;

        public bool OpenSlotFrame { get => openSlotFrame; set { openSlotFrame = value; NotifyPropertyChanged("OpenSlotFrame"); } }
        public bool CalendarVisibility { get => calendarVisibility; set { calendarVisibility = value; NotifyPropertyChanged("CalendarVisibility"); } }
        public bool AllCompanyEmployeeDatesVisible { get => allCompanyEmployeeDatesVisible; set { allCompanyEmployeeDatesVisible = value; NotifyPropertyChanged("AllCompanyEmployeeDatesVisible"); } }

        public DateTime SelectedDate { get => selectedDate; set { selectedDate = value; NotifyPropertyChanged("SelectedDate"); } }
        public string SelectedDateOnView { get => selectedDateOnView; set { selectedDateOnView = value; NotifyPropertyChanged("SelectedDateOnView"); } }

        public ObservableCollection<VariableSlotsListData> CompanyOpenSlots { get => companyopenSlots; set { companyopenSlots = value; NotifyPropertyChanged("CompanyOpenSlots"); } }
        public ObservableCollection<VariableSlotsListData> EmployeeFilterResultList { get => employeeFilterResultList; set { employeeFilterResultList = value; NotifyPropertyChanged("EmployeeFilterResultList"); } }
        public bool TextVisible { get => textVisible; set { textVisible = value; NotifyPropertyChanged("TextVisible"); } }
        public bool NoOpenSlotsTextVisible { get => noOpenSlotsTextVisible; set { noOpenSlotsTextVisible = value; NotifyPropertyChanged("NoOpenSlotsTextVisible"); } }
        public ObservableCollection<GetAllOpenSlotsModel.Result> OpenSlots { get => openSlots; set { openSlots = value; NotifyPropertyChanged("OpenSlots"); } }
        public CalendarEventCollection Appointments { get => appointments; set { appointments = value; NotifyPropertyChanged("Appointments"); } }
        public ObservableCollection<DateTime> TempBlackoutDates { get => tempBlackoutDates; set { tempBlackoutDates = value; NotifyPropertyChanged("TempBlackoutDates"); } }
        /// <summary>
        /// Dates in the month range that have no computed slot, including every past day; LoadData
        /// replaces it as a whole after each recomputation, and RefreshCalander messages ask the
        /// page to redraw it.
        /// </summary>
        public ObservableCollection<DateTime> BlackoutDates { get => blackoutDates; set { blackoutDates = value; NotifyPropertyChanged("BlackoutDates"); } }
        #endregion



        /// <summary>
        /// One entry per treatment id across all of the payload's user treatments.
        /// </summary>
        public List<UserTreatment> distinctTreatments { get; private set; }
        /// <summary>
        /// One user treatment per companyUserId for the current treatmentId. GetUserOpenSlotsOfDate
        /// reads only from this list, so each employee contributes at most one treatment, and with
        /// it a single duration, to the slot walk.
        /// </summary>
        public List<UserTreatment> users { get; private set; }
        #endregion
        #endregion

        #region === Services ===
        /// <summary>
        /// Service wrappers injected through the constructor; the get-only properties cannot be
        /// reassigned after construction.
        /// </summary>
        private ICompany _company { get; }
        private IOpenSlots _openSlots { get; }
        private IReservations _reservations { get; }
        #endregion

        #region === Constructor ===
        public VariableSlotsPageViewModel(INavigationService navigationService, ICompany company, IOpenSlots openSlots, IReservations reservations)
        {
            // The collections are created here, so the page binds to empty lists at first and
            // LoadUsers, LoadData and LoadComapnyLastMinutesSlots can Clear or Add to them without
            // null checks. AllOpenCompanyOpenSlots is the exception and stays null until LoadData
            // runs.
            RefreshSlotsCommand = new Command(RefreshSlots);
            closeDates = new List<DateTime>();
            EmployeeFilterResultList = new ObservableCollection<VariableSlotsListData>();
            CurrentDaySlotList = new ObservableCollection<TurnUp.Models.Slots.VariableSlotsListData>();
            NextDaySlotList = new ObservableCollection<TurnUp.Models.Slots.VariableSlotsListData>();
            CompanyOpenSlots = new ObservableCollection<VariableSlotsListData>();
            HolidayList = new List<CompaniesWithDetails.Holiday>();
            BusinessHourList = new List<BusinessHour>();
            BusinessHourExceptionList = new List<BusinessHourException>();
            ExistingReservationList = new ObservableCollection<TurnUp.Models.Treatments.GetVariableTreatmentDetail.Result>();
            LastMinuteList = new ObservableCollection<TurnUp.Models.Slots.VariableSlotsListData>();
            EmployeeList = new ObservableCollection<CompanyEmployeeModel>();
            SelectedEmployeeList = new ObservableCollection<CompanyEmployeeModel>();
            _navigation = navigationService;
            _company = company;
            _openSlots = openSlots;
            _reservations = reservations;
            Appointments = new CalendarEventCollection();
            GoBackCommand = new Command(goBack);
            LoadMoreCommand = new Command(LoadMoreLastMinutes);
            BlackoutDates = new ObservableCollection<DateTime>();
        }
        #endregion

        #region === Init ===  
        /// <summary>
        /// Refresh the Available Slots for The Calendar
        /// </summary>
        async void RefreshSlots(object obj)
        {
            // Runs the full reload first, so the refresh spinner clears only after the slots have
            // been recomputed.
            await ResetDataOnNewSlots();
            IsRefreshing = false;
        }

        /// <summary>
        /// Refresh the Available Slots for The Calendar
        /// </summary>
        private async Task ResetDataOnNewSlots()
        {
            // Without a loaded payload there is nothing to recompute, so a refresh that arrives
            // before the navigation data has been stored does nothing.
            if (variableSlotResponse != null)
            {
                // Fetches the month's details again and rebuilds AllOpenCompanyOpenSlots and the
                // blackout dates, except on the very first call to that method, which only sets
                // its skip flag. The last-minute list below filters the rebuilt slot list, so it
                // has to run after this step.
                await GetCompanyDetailsWithDetailsFromService();
                await LoadComapnyLastMinutesSlots();
                // The day list is rebuilt only while it is on screen; otherwise the calendar's
                // blackout dates are already up to date.
                if (openSlotFrame)
                {
                    await LoadComapnyOpenSlots();
                }
            }
        }

        /// <summary>
        /// Fetches company details for the current month range using the companyId field and, when
        /// a result arrives, rebuilds the slots and the calendar through LoadData. Any exception is
        /// reported to App Center Crashes, and IsBusy is cleared once the try block has finished.
        /// </summary>
        public async Task GetVariableTreatmentDetail(int CompanyID, string treatmentId)
        {
            IsBusy = true;
            try
            {
                DateTime currentDate = DateTime.Now;
                var companiesDetails = await _company.GetCompanyDetail(selectedmonthStartDate.ToString("yyyy-MM-dd"), selectedmonthEndDate.ToString("yyyy-MM-dd"), companyId.ToString());
                variableSlotResponse = companiesDetails.result;
                if (variableSlotResponse != null)
                    LoadData();
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
            IsBusy = false;
        }
        #endregion

        #region Functions
        /// <summary>
        /// Count Down Timers for next 24hrs in Last Minute Slots
        /// </summary>
        private void StartTimer()
        {
            // Device.StartTimer runs this callback on the UI thread about once per second for as
            // long as it returns true. Returning false for a null or empty list stops the timer
            // for good, which is why LoadComapnyLastMinutesSlots calls StartTimer again each time
            // it refills the list.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (LastMinuteList == null)
                {
                    return false;
                }
                else if (LastMinuteList.Count == 0)
                {
                    return false;
                }
                else
                {
                    foreach (var item in LastMinuteList)
                    {
                        var date = item.date;
                        // A slot begins at its date plus its start time of day; a compare result
                        // of zero or less means that moment has already passed.
                        int compare = DateTime.Compare(date.Add(item.startTime), DateTime.Now);
                        if (compare <= 0)
                        {
                            // A slot that has already started shows zeros instead of a negative
                            // countdown.
                            item.Timer = "00:00:00";
                       }
                        else if (compare > 0)
                        {
                           date = item.date;
                           date = date.Add(item.startTime);
                           TimeSpan ts = date.Subtract(DateTime.Now);
                            // Only the hours, minutes and seconds are formatted. The last-minute
                            // window ends less than 24 hours ahead, so no whole days are lost; for
                            // example, 2 h 5 min 9 s remaining shows as 02:05:09.
                            item.Timer = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
                        }
                    }
                    // Returning true keeps the timer firing while the list has items.
                    return true;
                }               
            });
        }

        /// <summary>
        /// Functionality for Load More in Last Minute Slots
        /// </summary>
        /// <param name="obj"></param>
        private async void LoadMoreLastMinutes(object obj)
        {
            if (LastMinuteList == null)
                return;
            // Paging stops once as many items are shown as TotalCount reports.
            if (LastMinuteList.Count >= TotalCount)
            {
                return;
            }
            if (isLoadingMoreLastMinutes)
            {
                return;
            }
            isLoadingMoreLastMinutes = true;
            LoadMoreIsBusy = true;
            try
            {
                // The paging offset is the number of items already listed, and each request asks
                // for up to 10 more.
                int skipcount = LastMinuteList.Count;
                int maxcount = 10;
                // The query window runs from now to 24 hours ahead, both times formatted with the
                // universal sortable "u" pattern.
                var today = DateTime.Now.ToString("u");
                var next24hours = DateTime.Now.AddHours(24).ToString("u");
                // Without a stored location the query uses coordinates 0,0. The radius falls back
                // to 10 when the location is missing or its radius is 0.
                double latitude = locationModel == null ? 0 : locationModel.latitude;
                double longitude = locationModel == null ? 0 : locationModel.longitude;
                int radius = locationModel == null ? 10 : locationModel.radius == 0 ? 10 : locationModel.radius;
                var getlastMinutes = await _openSlots.GetSlotsCompany(today, next24hours, skipcount, maxcount, CompanyID, latitude, longitude, radius);
                isLoadingMoreLastMinutes = false;
                LoadMoreIsBusy = false;
            }
            catch (Exception ex)
            {
                isLoadingMoreLastMinutes = false;
                LoadMoreIsBusy = false;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }
            LoadMoreIsBusy = false;
        }

        /// <summary>
        /// Deletes the locally cached GetAllOpenSlotsModel rows from the app's SQLite connection
        /// before leaving, then hands the reservation-tab flag back to the previous page through
        /// the navigation parameters.
        /// </summary>
        private async void goBack(object obj)
        {
            (Xamarin.Forms.Application.Current as App).SQLiteConnection.DeleteAll<GetAllOpenSlotsModel.Result>();
            NavigationParameters param = new NavigationParameters();
            param.Add("SetFlagReservationTab", openReservationTab);
            await _navigation.GoBackAsync(param);

        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        /// <summary>
        /// Gets the parameters passed from the previous page
        /// </summary>
        /// <param name="parameters"></param>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters != null)
            {
                // Reads the keys variableSlot, treatmentId and companyId; the payload carries
                // every schedule and reservation needed to compute slots without any further
                // request.
                variableSlotResponse = parameters.GetValue<CompaniesWithDetails>("variableSlot");
                treatmentId = parameters.GetValue<string>("treatmentId");
                    companyId = parameters.GetValue<string>("companyId");
                    // Both the payload and the treatment are needed; without either one, no
                    // employees or slots are built and the page stays empty.
                    if (variableSlotResponse != null && treatmentId != null)
                    {
                        distinctTreatments = variableSlotResponse.userTreatments.DistinctBy(tr => tr.treatmentId).ToList();
                        users = variableSlotResponse.userTreatments.Where(tr => tr.treatmentId == treatmentId).DistinctBy(utret => utret.companyUserId).ToList();
                        // LoadUsers must fill EmployeeList before LoadData runs, because slots are
                        // computed only for checked employees in that list. LoadUsers, LoadData
                        // and LoadComapnyLastMinutesSlots never await anything that yields, so
                        // even without await they run to completion in this order, and the
                        // last-minute filter sees the freshly built AllOpenCompanyOpenSlots.
                        LoadUsers();

                        LoadData();
                        LoadComapnyLastMinutesSlots();
                    }
            }
        }
        #endregion
        #region Reservation
        /// <summary>
        /// Books one slot for App.Customer_ID by posting a CreateReservationInput. On success it
        /// recomputes the slots, shows a confirmation, navigates to MainTabPage and broadcasts
        /// ReservationSuccessful. A null response shows the generic error alert; a non-null
        /// response with success set to false shows nothing and stays on the page.
        /// </summary>
        public async Task SetReservations(DateTime date, DateTime slotStartTime, DateTime endTime, string companyUserTreatmentId)
        {
            IsBusy = true;

            try
            {
                var reservationInput = new CreateReservationInput();
                // A new reservation starts out not cancelled, with cancellation notifications
                // turned on.
                reservationInput.isCancelled = false;
                reservationInput.isCancelNotificationEnabled = true;
                reservationInput.date = date;
                reservationInput.startTime = slotStartTime;
                reservationInput.endTime = endTime;
                reservationInput.companyUserTreatmentId = companyUserTreatmentId;
                reservationInput.customerId = App.Customer_ID;

                CreateReservationOutput reservationResponse = await _reservations.SetNewReservations(reservationInput);

                if (reservationResponse != null)
                {
                    if (reservationResponse.success)
                    {
                        // The slots are recomputed before the alert appears, so the booked slot is
                        // already gone from the lists while the user reads the confirmation.
                        await ResetDataOnNewSlots();
                        await (Xamarin.Forms.Application.Current as App).MainPage.DisplayAlert(Resources["ReservationAlert_Heading"], Resources["ReservationAlert_Text"], "Ok");
                        // If the day list has just lost its last slot, the view switches back to
                        // the calendar and asks it to redraw the blackout dates before navigating
                        // away.
                        if (OpenSlotFrame && CompanyOpenSlots.Count == 0)
                        {
                            OpenSlotFrame = false;
                            CalendarVisibility = true;
                            // RefreshCalander is sent only when there is at least one blackout
                            // date to redraw.
                            if (BlackoutDates.Count() > 0)
                                MessagingCenter.Send<Xamarin.Forms.Application>(Xamarin.Forms.Application.Current, "RefreshCalander");

                            // In each branch the navigation to MainTabPage completes before
                            // ReservationSuccessful is sent.
                            await _navigation.NavigateAsync("MainTabPage");
                            MessagingCenter.Send<VariableSlotsPageViewModel>(this, "ReservationSuccessful");
                        }
                        else if (CalendarVisibility)
                        {
                            if (BlackoutDates.Count() > 0)
                                MessagingCenter.Send<Xamarin.Forms.Application>(Xamarin.Forms.Application.Current, "RefreshCalander");
                            await _navigation.NavigateAsync("MainTabPage");
                            MessagingCenter.Send<VariableSlotsPageViewModel>(this, "ReservationSuccessful");
                        }
                        else
                        {
                            await _navigation.NavigateAsync("MainTabPage");
                            MessagingCenter.Send<VariableSlotsPageViewModel>(this, "ReservationSuccessful");

                        }
                    }
                }
                else
                {
                    await (Xamarin.Forms.Application.Current as App).MainPage.DisplayAlert(Resources["AlertTxt"], Resources["ErrorAlert_Text"], "Ok");
                }

            }
            catch (Exception ex)
            {
                // Matches the service's exception message exactly. This text means the slot is
                // already booked, so the view is recomputed to drop it and the user is told, but
                // the method stays on the page instead of navigating.
                if (ex.Message == "Reservation already Reserved")
                {
                    await ResetDataOnNewSlots();
                    await (Xamarin.Forms.Application.Current as App).MainPage.DisplayAlert(Resources["AlertTxt"], Resources["ErrorAlert_SlotReserved"], "Ok");
                    // The same fallback as after a successful booking: an emptied day list returns
                    // to the calendar, and blackout dates are redrawn when there are any.
                    if (OpenSlotFrame && CompanyOpenSlots.Count == 0)
                    {
                        OpenSlotFrame = false;
                        CalendarVisibility = true;
                        if (BlackoutDates.Count() > 0)
                            Xamarin.Forms.MessagingCenter.Send<Xamarin.Forms.Application>(Xamarin.Forms.Application.Current, "RefreshCalander");
                    }
                    else if (CalendarVisibility)
                    {
                        if (BlackoutDates.Count() > 0)
                            Xamarin.Forms.MessagingCenter.Send<Xamarin.Forms.Application>(Xamarin.Forms.Application.Current, "RefreshCalander");
                    }
                }
                else
                {
                    await (Xamarin.Forms.Application.Current as App).MainPage.DisplayAlert(Resources["AlertTxt"], Resources["ErrorAlert_Text"], "Ok");
                }
                // Every failure, including the already-booked case, is reported to App Center
                // together with its message.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
                IsBusy = false;
            }
            IsBusy = false;
        }
        #endregion

        /// <summary>
        /// Loading Last Minutes and Open Slots when Employee is Selected
        /// </summary>
        /// <param name="companyEmployeeList"></param>
        /// <returns></returns>
        public async Task CompanyEmployeeSelectedFilter(List<CompanyEmployeeModel> companyEmployeeList)
        {
            // The awaited delay hands control back to the UI for 200 ms, so the busy indicator can
            // appear before the recomputation below, which does not yield.
            IsBusy = true;
            await Task.Delay(200);

            // LoadData reads the isChecked flags on EmployeeList, so employee filtering depends on
            // the state of that list when this runs.
            await LoadData();

            // The last-minute list is rebuilt from the newly filtered slots; the day list is
            // rebuilt only while it is shown.
            await LoadComapnyLastMinutesSlots();
            if (OpenSlotFrame)
            {
                await LoadComapnyOpenSlots();
            }

            IsBusy = false;
        }

        /// <summary>
        /// Updates the calender view with new data on calendar month change
        /// </summary>
        /// <returns></returns>
        public async Task monthChangedAsync()
        {
            // Fetches the company details again and recomputes the slots for whatever
            // selectedmonthStartDate and selectedmonthEndDate hold at call time.
            await GetCompanyDetailsWithDetailsFromService(false);
        }

        /// <summary>
        /// Loads the employees offering the selected treatment
        /// </summary>
        private async Task LoadUsers()
        {


            // Rebuilds the employee list from scratch: one entry per companyUserId that offers
            // treatmentId, each one checked, so every employee's slots count until that employee
            // is unticked.
            EmployeeList.Clear();
            // Recomputed here so that EmployeeList and users are built from the same filtered set.
            users = variableSlotResponse.userTreatments.Where(tr => tr.treatmentId == treatmentId).DistinctBy(utret => utret.companyUserId).ToList();
            foreach (var companyUserTreatment in users)
            {
                CompanyEmployeeModel model = new CompanyEmployeeModel()
                {
                    id = companyUserTreatment.userId,
                    companyUserId = companyUserTreatment.companyUserId,
                    guid = companyUserTreatment.companyUserId,
                    name = companyUserTreatment.userName,
                    isChecked = true
                };
                EmployeeList.Add(model);
            }
        }

        public async Task LoadData()
        {
            IsBusy = true;
            // Computes every slot for the checked employees over the inclusive month range; past
            // days yield nothing.
            AllOpenCompanyOpenSlots = await GetAllUserOpenSlotsInDateRange(selectedmonthStartDate, selectedmonthEndDate);
            var matchingSlots = AllOpenCompanyOpenSlots.AsParallel().Where(slot => slot.date.Date == DateTime.Today.AddDays(3).Date).ToList();
            // The range holds its whole number of days plus one, so the 1st to the 30th gives
            // offsets 0 to 29. A day counts as missing when no slot's date equals it exactly. That
            // works because both sides are built from selectedmonthStartDate plus whole days, even
            // if that date carries a time. With today being the 10th, the 1st to the 9th are
            // always missing.
            var missingDates = Enumerable.Range(0, (selectedmonthEndDate - selectedmonthStartDate).Days + 1)
                .Select(offset => selectedmonthStartDate.AddDays(offset)).
                Where(date => AllOpenCompanyOpenSlots?.Any(slot => slot.date == date) != true).
                ToList(); // One liner process to get all misssing dates from given range period;


            // Convert missing dates to BlackoutDates
            BlackoutDates.Clear();
            BlackoutDates = new ObservableCollection<DateTime>(missingDates);

            // Setting the flag to false and then true raises two change notifications, so anything
            // bound to CalendarVisibility sees a hide and a show after the blackout dates have
            // been replaced.
            CalendarVisibility = false;
            CalendarVisibility = true;
            MessagingCenter.Send<Xamarin.Forms.Application>(Xamarin.Forms.Application.Current, "RefreshCalander");
            IsBusy = false;
        }

        /// <summary>
        /// get All User Open Slots In Date Range
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        private async Task<List<VariableSlotsListData>> GetAllUserOpenSlotsInDateRange(DateTime startDate, DateTime endDate)
        {
            // Returns an empty list when no payload has been loaded, so callers never receive
            // null.
            List<VariableSlotsListData> allUsersOpenSlotsWinthinDateRange = new List<VariableSlotsListData>();

            if (variableSlotResponse != null)
            {
                // Only employees that are still checked in EmployeeList contribute slots.
                var selectedEmployees = EmployeeList.Where(emp => emp.isChecked);
                foreach (var user in selectedEmployees)
                {
                    // Inclusive day loop; each date keeps the time of day of startDate, and the
                    // generated slots carry that exact date value.
                    for (DateTime date = startDate; date <= endDate; date = date.AddDays(1))
                    {
                        // Past days are skipped. Today is kept, and GetUserOpenSlotsOfDate trims
                        // the part of today that has already passed.
                        if (date.Date >= DateTime.Now.Date)
                        {
                            // A day closed by a holiday or a full-close exception contributes no
                            // slots for this employee.
                            if (!isClosed(user, date))
                            {
                                var userOpenSlots = GetUserOpenSlotsOfDate(user, date);
                                allUsersOpenSlotsWinthinDateRange.AddRange(userOpenSlots);
                            }

                            int dateDayOfWeek = date.GetDayOfWeekAsInt();
                        }
                    }
                }
            }
            return allUsersOpenSlotsWinthinDateRange;
        }

        /// <summary>
        /// Checks if any holiday or business hour is there
        /// </summary>
        /// <param name="user"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        private bool isClosed(CompanyEmployeeModel user, DateTime date)
        {
            // The weekday number comes from the GetDayOfWeekAsInt extension and has to use the
            // same numbering as bHoursExpDayOfWeek and bHoursDayOfWeek in the payload.
            int dateDayOfWeek = date.GetDayOfWeekAsInt();
            // A holiday applies when the date lies between holidaysStartAt and holidaysExpireAt,
            // both ends inclusive. The comparison uses full DateTime values rather than only their
            // date parts.
            var isHolidayForUser = variableSlotResponse.holidays.Any(group =>
               group.companyUserId == user.companyUserId &&
               date >= group.holidaysStartAt && date <= group.holidaysExpireAt);
            if (isHolidayForUser)
            {
                return true;
            }

            // A full-close exception closes the date only when the date falls inside the
            // exception's date range and also matches its weekday; for example, a two-week range
            // set for Mondays closes just those two Mondays.
            var isClosedByException = variableSlotResponse.businessHourExceptions.Any(bhe =>
                        bhe.companyUserId == user.companyUserId &&
                        bhe.bHoursExpIsClose == true &&
                        bhe.bHoursExpStartDate <= date &&
                        bhe.bHoursExpEndDate >= date &&
                        bhe.bHoursExpDayOfWeek == dateDayOfWeek);

            if (isClosedByException)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets all the Open Slots of respective date
        /// </summary>
        /// <param name="user"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        private List<VariableSlotsListData> GetUserOpenSlotsOfDate(CompanyEmployeeModel user, DateTime date)
        {
            // Walks each opening window from its start in steps of the treatment duration. Each
            // candidate either becomes a free slot, jumps to the end of an overlapping partial
            // closure, or jumps to the end of an overlapping reservation. Open exceptions for the
            // date replace the regular business hours.
            List<VariableSlotsListData> openSlotsOfUser = new List<VariableSlotsListData>();
            // Because users holds at most one entry per companyUserId, this list has zero or one
            // item.
            List<UserTreatment> userTreatmentsForTheUser = users.Where(compUsrTret => compUsrTret.companyUserId == user.companyUserId && compUsrTret.treatmentId == treatmentId).ToList();
            int dateDayOfWeek = date.GetDayOfWeekAsInt();

            foreach (var userTreatment in userTreatmentsForTheUser)
            {
                // The slot length, and the normal step between slots, is the treatment's duration
                // in minutes.
                TimeSpan userTreatmentDuration = TimeSpan.FromMinutes(userTreatment.userTreatmentDuration);

                // Open exceptions, which are neither closures nor partial closures, whose date
                // range and weekday match this date; when any exist they define the opening
                // windows in place of the regular hours.
                List<BusinessHourException> openExceptions = variableSlotResponse.businessHourExceptions.Where(bhe =>
                bhe.companyUserId == user.companyUserId &&
                        date.Date <= bhe.bHoursExpEndDate.Date &&
                        date.Date >= bhe.bHoursExpStartDate.Date &&
                        bhe.bHoursExpIsPartialClose == false &&
                        bhe.bHoursExpIsClose == false &&
                        bhe.bHoursExpDayOfWeek == dateDayOfWeek).ToList();

                // The regular opening windows for this weekday, used only when no open exception
                // applies.
                List<BusinessHour> bHoursOfUserTreatment = variableSlotResponse.businessHours.Where(bh =>
                            bh.companyUserId == user.companyUserId
                            && bh.bHoursDayOfWeek == dateDayOfWeek).ToList();

                if (openExceptions.Count > 0)
                {
                    foreach (var openException in openExceptions)
                    {
                        TimeSpan slotStartTime = openException.bHoursExpStartTime.TimeOfDay;
                        // For today, slots start at the current time rounded up to the next quarter
                        // hour instead of the opening time, so no slot lies in the past and the
                        // rounded slots are checked against closing time and reservations below.
                        if (DateTime.Now.Date == date.Date && DateTime.Now.TimeOfDay > slotStartTime)
                        {
                            // For example, at 10:07 the current time is 607 minutes, and 607 / 15
                            // rounded up is 41, so slots start at 615 minutes, that is 10:15; at
                            // exactly 10:15 they start at 10:15.
                            slotStartTime = TimeSpan.FromMinutes(Math.Ceiling(DateTime.Now.TimeOfDay.TotalMinutes / 15.0) * 15);
                        }
                        // Each pass either records a slot or moves slotStartTime forward by a
                        // duration, the end of a closure or the end of a reservation, so the walk
                        // heads toward closing time.
                        while (slotStartTime < openException.bHoursExpEndTime.TimeOfDay)
                        {
                            TimeSpan slotExpireTime = slotStartTime + userTreatmentDuration;

                            // A slot must finish by closing time. One that would run past it is
                            // skipped by a full duration, which ends the loop. With hours of 9:00
                            // to 12:00 and 50 minutes, the slots are 9:00, 9:50 and 10:40; 11:30
                            // would end at 12:20, so it is dropped.
                            if (slotExpireTime <= openException.bHoursExpEndTime.TimeOfDay)
                            {
                                // Partial closures overlap the slot when each starts before the
                                // other ends. Sorting by end time puts the latest-ending closure
                                // first.
                                List<BusinessHourException> partialClosedBHEsForDateTime = variableSlotResponse.businessHourExceptions.Where(bhe =>
                                     bhe.companyUserId == user.companyUserId &&
                                        bhe.bHoursExpIsPartialClose == true &&
                                        bhe.bHoursExpIsClose == false &&
                                        bhe.bHoursExpDayOfWeek == dateDayOfWeek &&
                                        date.Date <= bhe.bHoursExpEndDate.Date &&
                                        date.Date >= bhe.bHoursExpStartDate.Date &&
                                        slotStartTime < bhe.bHoursExpEndTime.TimeOfDay &&
                                        slotExpireTime > bhe.bHoursExpStartTime.TimeOfDay).OrderByDescending(bhe => bhe.bHoursExpEndTime).ToList();


                                if (partialClosedBHEsForDateTime.Count > 0)
                                {
                                    // The walk jumps past the latest-ending overlapping closure
                                    // and tries again from there; a 12:00 to 12:45 slot that
                                    // overlaps a 12:30 to 13:00 break restarts at 13:00.
                                    slotStartTime = partialClosedBHEsForDateTime.First().bHoursExpEndTime.TimeOfDay;
                                }
                                else
                                {
                                    // A reservation blocks the slot when the two overlap: each
                                    // starts before the other ends. Cancelled and deleted
                                    // reservations are ignored. The latest-ending match comes
                                    // first.
                                    List<Reservation> reservationsDuringSlot = variableSlotResponse.reservations.Where(res =>
                                    res.companyUserId == user.companyUserId
                                    && res.reservationDate.Date == date.Date
                                    && res.reservationIsCancelled == false
                                    && res.reservationIsDeleted == false
                                    && (
                                        slotExpireTime > res.reservationStartTime.TimeOfDay && slotStartTime < res.reservationEndTime.TimeOfDay
                                        )).OrderByDescending(res => res.reservationEndTime).ToList();

                                    if (reservationsDuringSlot.Count > 0)
                                    {
                                        // The walk restarts right after the latest-ending
                                        // reservation, so later slots follow the reservation's end
                                        // rather than the original grid. With 30-minute slots from
                                        // 9:00 and a 9:10 to 9:40 booking, the slots become 9:40,
                                        // 10:10, and so on.
                                        slotStartTime = reservationsDuringSlot.First().reservationEndTime.TimeOfDay;
                                    }
                                    else
                                    {
                                        // startsAt and expiresAt are times of day, and date is the
                                        // loop date; the address, names and ids are copied from
                                        // the employee's user treatment.
                                        VariableSlotsListData availableSlot = new VariableSlotsListData()
                                        {
                                            city = userTreatment.CompanyAddressCity,
                                            companyUserId = userTreatment.companyUserId,
                                            expiresAt = slotExpireTime,
                                            lat = userTreatment.CompanyAddressLat,
                                            @long = userTreatment.CompanyAddressLong,
                                            name = userTreatment.userName,
                                            number = userTreatment.CompanyAddressNumber,
                                            startsAt = slotStartTime,
                                            street = userTreatment.CompanyAddressStreet,
                                            title = userTreatment.treatmentTitle,
                                            zipcode = userTreatment.CompanyAddressZipcode,
                                            userId = userTreatment.userId,
                                            userName = userTreatment.userName,
                                            companyName = userTreatment.companyName,
                                            date = date,
                                            companyUserTreatmentId = userTreatment.userTreatmentId,
                                            companyId = userTreatment.companyId,
                                            treatmentId = userTreatment.treatmentId
                                        };
                                        openSlotsOfUser.Add(availableSlot);

                                        // Free slots are placed back to back, each one starting
                                        // where the previous one ends.
                                        slotStartTime = slotStartTime.Add(userTreatmentDuration);
                                    }
                                }
                            }
                            else
                            {
                                slotStartTime = slotStartTime.Add(userTreatmentDuration);
                            }
                        }
                    }
                }
                else if (bHoursOfUserTreatment.Count > 0)
                {
                    // Each business-hour row for the weekday, such as a morning block and an
                    // afternoon block, is walked on its own, using the same rounding, closure and
                    // reservation rules as the exception branch.
                    foreach (var bh in bHoursOfUserTreatment)
                    {
                        TimeSpan slotStartTime = bh.bHoursStartTime.TimeOfDay;
                        if (DateTime.Now.Date == date.Date && DateTime.Now.TimeOfDay > slotStartTime)
                        {
                            slotStartTime = TimeSpan.FromMinutes(Math.Ceiling(DateTime.Now.TimeOfDay.TotalMinutes / 15.0) * 15);
                        }
                        // The walk is bounded by this row's end time.
                        while (slotStartTime < bh.bHoursEndTime.TimeOfDay)
                        {

                            TimeSpan slotExpireTime = slotStartTime + userTreatmentDuration;
                            if (slotExpireTime <= bh.bHoursEndTime.TimeOfDay)
                            {
                                List<BusinessHourException> partialClosedBHEsForDateTime = variableSlotResponse.businessHourExceptions.Where(bhe =>
                                       bhe.companyUserId == user.companyUserId &&
                                        bhe.bHoursExpIsPartialClose == true &&
                                        bhe.bHoursExpIsClose == false &&
                                        bhe.bHoursExpDayOfWeek == dateDayOfWeek &&
                                        date.Date <= bhe.bHoursExpEndDate.Date &&
                                        date.Date >= bhe.bHoursExpStartDate.Date &&
                                        slotStartTime < bhe.bHoursExpEndTime.TimeOfDay &&
                                        slotExpireTime > bhe.bHoursExpStartTime.TimeOfDay).OrderByDescending(bhe => bhe.bHoursExpEndTime).ToList();
                                if (partialClosedBHEsForDateTime.Count > 0)
                                {
                                    slotStartTime = partialClosedBHEsForDateTime.First().bHoursExpEndTime.TimeOfDay;
                                }
                                else
                                {
                                    List<Reservation> reservationsDuringSlot = variableSlotResponse.reservations.Where(res =>
                                                       res.companyUserId == user.companyUserId
                                                       && res.reservationDate.Date == date.Date
                                                       && res.reservationIsCancelled == false
                                                       && res.reservationIsDeleted == false
                                                       && (
                                                            slotExpireTime > res.reservationStartTime.TimeOfDay && slotStartTime < res.reservationEndTime.TimeOfDay
                                                           )).OrderByDescending(res => res.reservationEndTime).ToList();

                                    if (reservationsDuringSlot.Count > 0)
                                    {
                                        slotStartTime = reservationsDuringSlot.First().reservationEndTime.TimeOfDay;
                                    }
                                    else
                                    {
                                        VariableSlotsListData availableSlot = new VariableSlotsListData()
                                        {
                                            city = userTreatment.CompanyAddressCity,
                                            companyUserId = userTreatment.companyUserId,
                                            expiresAt = slotExpireTime,
                                            lat = userTreatment.CompanyAddressLat,
                                            @long = userTreatment.CompanyAddressLong,
                                            name = userTreatment.userName,
                                            number = userTreatment.CompanyAddressNumber,
                                            startsAt = slotStartTime,
                                            street = userTreatment.CompanyAddressStreet,
                                            title = userTreatment.treatmentTitle,
                                            zipcode = userTreatment.CompanyAddressZipcode,
                                            userId = userTreatment.userId,
                                            userName = userTreatment.userName,
                                            companyName = userTreatment.companyName,
                                            date = date,
                                            companyUserTreatmentId = userTreatment.userTreatmentId,
                                            companyId = userTreatment.companyId,
                                            treatmentId = userTreatment.treatmentId
                                        };
                                        openSlotsOfUser.Add(availableSlot);
                                        slotStartTime = slotStartTime.Add(userTreatmentDuration);
                                    }
                                }
                            }
                            else
                            {
                                slotStartTime = slotStartTime.Add(userTreatmentDuration);
                            }
                        }
                    }
                }
            }
            // Slots are in time order within each window but are not sorted across windows.
            return openSlotsOfUser;
        }

        /// <summary>
        /// Loading Last Minute List
        /// </summary>
        /// <returns></returns>
        public async Task LoadComapnyLastMinutesSlots()
        {
            // Rebuilds the list from AllOpenCompanyOpenSlots without any request, so LoadData must
            // have run for the current payload first.
            LastMinuteList.Clear();
            // The no-slots text stays visible unless a non-empty list is built below.
            TextVisible = true;
            // The window starts 2 seconds in the past, so a slot that is just starting still
            // counts, and it ends 24 hours later; both ends are inclusive.
            var startDate = DateTime.Now.AddSeconds(-2);
            var endDate = startDate.AddHours(24);
            var filteredRecords = AllOpenCompanyOpenSlots?.Where(x => x.date.Date + x.startsAt >= startDate && x.date.Date + x.startsAt <= endDate).OrderBy(x => x.date).ToList();
            // If AllOpenCompanyOpenSlots is null, filteredRecords is null here as well. With no
            // slots in the window, the list stays cleared and TextVisible stays true.
            if (filteredRecords?.Count > 0)
            {
                // The duration is taken from the user treatment of the first filtered slot and is
                // applied to every item in the list.
                var firstSlotTreatment = variableSlotResponse.userTreatments.Where(utret => utret.userTreatmentId == filteredRecords.First().companyUserTreatmentId).FirstOrDefault();
                int durationInMinutes = int.Parse(firstSlotTreatment?.userTreatmentDuration.ToString());


                if (((filteredRecords.First().date.Date + filteredRecords.First().startsAt) - startDate).TotalSeconds <= (durationInMinutes * 0.2))
                {
                    TimeSpan originalStartsAt = new TimeSpan(filteredRecords.First().startsAt.Ticks);
                    // Keeps slots on the same grid as the first slot, meaning start offsets that
                    // are whole multiples of the duration. With 30 minutes and a first start of
                    // 10:07, the slots at 10:37 and 11:07 qualify but 10:50 does not.
                    var slotsToUpdate = filteredRecords.Where(x => (x.startsAt - originalStartsAt).TotalMinutes % durationInMinutes == 0).ToList();
                    foreach (var slot in slotsToUpdate)
                    {
                        // Calculate the time until the end of the 15-minute slot
                        DateTime slotStartTime = slot.date.Add(slot.startsAt);
                        // For example, a 10:07 start gives (15 - 7) % 15 = 8 and moves to 10:15,
                        // while a 10:30 start gives 0 and stays where it is.
                        int minutesUntilNextSlot = (15 - (slotStartTime.Minute % 15)) % 15;

                        // Calculate the new starting time
                        DateTime newStartTime = slotStartTime.AddMinutes(minutesUntilNextSlot);

                        // The new start already sits on a quarter hour, so the floor leaves it
                        // unchanged; only its time of day is kept.
                        TimeSpan slotStartsAt = TimeSpan.FromMinutes(Math.Floor(newStartTime.TimeOfDay.TotalMinutes / 15.0) * 15);
                        // The end keeps the slot's length: the old span from start to end is added
                        // to the new start.
                        slot.expiresAt = slotStartsAt.Add(slot.expiresAt - slot.startsAt);
                        slot.startsAt = slotStartsAt;
                    }
                }

                // Keeps one entry per employee name and start time, taking the first one found.
                var uniqueSlots = filteredRecords.GroupBy(x => new { x.userName, x.startsAt }).Select(g => g.First()).ToList();
                // Projects each slot into the list item shape, mapping expiresAt to endTime and
                // startsAt to startTime and giving every item the duration read above, ordered by
                // date and then by start time.
                LastMinuteList = new ObservableCollection<TurnUp.Models.Slots.VariableSlotsListData>(uniqueSlots.OrderBy(x => x.date).ThenBy(x => x.startsAt).Select(slot => new TurnUp.Models.Slots.VariableSlotsListData()
                {
                    companyId = slot.companyId,
                    CompanyName = slot.companyName,
                    companyUserTreatmentId = slot.companyUserTreatmentId,
                    date = slot.date,
                    endTime = slot.expiresAt,
                    startTime = slot.startsAt,
                    treatmentId = slot.treatmentId,
                    userName = slot.userName,
                    treatmentduration = durationInMinutes
                }));
                // The countdown timer is started again because it stops by itself whenever the
                // list is empty.
                StartTimer();
                TextVisible = false;
            }

            IsBusy = false;
        }

        #region com code
        /// <summary>
        /// Loading Open Slot List
        /// </summary>
        /// <returns></returns>
        private async Task LoadComapnyOpenSlots()
        {
            IsBusy = true;
            // The short delay yields once, so the IsBusy change can reach the UI before the
            // filtering below.
            await Task.Delay(1);
            try
            {
                CalendarVisibility = false;
                OpenSlotFrame = true;
                // The filter uses SelectedEmployeeList, which is a different collection from the
                // EmployeeList used to compute slots; if nothing in it is checked, the day list
                // comes out empty and the view falls back to the calendar.
                List<string> selectedCompanyUsersIds = SelectedEmployeeList.Where(emp => emp.isChecked).Select(emp => emp.companyUserId).ToList();

                // Keeps the selected date's slots for those employees, one per employee name and
                // start time, ordered by start time.
                CompanyOpenSlots = AllOpenCompanyOpenSlots.AsParallel().Where(slot => selectedCompanyUsersIds.Contains(slot.companyUserId) && slot.date.Date == SelectedDate.Date)
                         .GroupBy(x => new { x.userName, x.startsAt })
                         .Select(g => g.First())
                         .OrderBy(slot => slot.startsAt).ToObservableCollection();
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                IsBusy = false;
            }
            // A day without slots returns to the calendar view instead of showing an empty list.
            if (OpenSlotFrame && CompanyOpenSlots.Count == 0)
            {
                OpenSlotFrame = false;
                CalendarVisibility = true;
                if (BlackoutDates.Count() > 0)
                    MessagingCenter.Send<Xamarin.Forms.Application>(Xamarin.Forms.Application.Current, "RefreshCalander");

            }
            IsBusy = false;
        }
        #endregion


        #region Get API For new Call old VM
        /// <summary>
        /// Reloads the company details for the selected month and recalculates the open slots
        /// </summary>
        /// <param name="isMonthChanged"></param>
        /// <returns></returns>
        public async Task GetCompanyDetailsWithDetailsFromService(bool isMonthChanged = false)
        {
            IsBusy = true;
            await Task.Delay(1);
            // The first call only sets firstCallSkipped and fetches nothing; each later call
            // requests the current month range.
            if (firstCallSkipped)
            {
                try
                {
                    var response = await _company.GetCompanyDetail(selectedmonthStartDate.ToString("yyyy-MM-dd"), selectedmonthEndDate.ToString("yyyy-MM-dd"), companyId);

                    variableSlotResponse = response.result;
                    // The same preconditions and derivations as in OnNavigatedTo, except that
                    // LoadUsers is not run again, so EmployeeList and its check states carry over
                    // into the recomputation.
                    if (variableSlotResponse != null && treatmentId != null)
                    {
                        distinctTreatments = variableSlotResponse.userTreatments.DistinctBy(tr => tr.treatmentId).ToList();
                        users = variableSlotResponse.userTreatments.Where(tr => tr.treatmentId == treatmentId).DistinctBy(utret => utret.companyUserId).ToList();

                       await LoadData();

                        // On a month change, IsBusy is set again after LoadData cleared it, so the
                        // busy indicator stays on when this method returns.
                        if (isMonthChanged)
                            IsBusy = true;
                    }
                }
                catch (Exception ex)
                {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    IsBusy = false;
                }
            }
            else
            {
                firstCallSkipped = true;
            }
        }



        /// <summary>
        /// Method is called when date is selected from calender
        /// </summary>
        /// <param name="SelectedEmployeeList"></param>
        /// <returns></returns>
        public async Task onCalendarDateSelectionAsync(List<CompanyEmployeeModel> SelectedEmployeeList)
        {

            // Date taps are ignored while a month change is in progress.
            if (isMonthChangeInProgress)
                return;
            // Not awaited. LoadComapnyOpenSlots filters by SelectedDate, so that property must
            // already hold the tapped date, and its one-millisecond delay lets this method return
            // before the filtering has finished.
            LoadComapnyOpenSlots();
        }
        #endregion

    }
}
