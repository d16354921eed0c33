/*
 * Drives a booking calendar for one company and one service. OnNavigatedTo reads serviceId and
 * companyId, and LoadPage fetches open slot suggestions, company name, user name and calendar id
 * through _progenda. The other loaders derive every view from that one openSlotsData list.
 * LoadData and monthChangedAsync turn it into blackout dates, which are days in the
 * selectedmonthStartDate to selectedmonthEndDate range with no slot. LoadComapnyLastMinutesSlots
 * builds slots starting within the next 24 hours with a per-second countdown, and
 * LoadComapnyOpenSlots builds the slots of SelectedDate. SetReservations books a slot with the
 * calendarId, companyId and serviceId stored earlier, so LoadPage must have succeeded first.
 */
using MoreLinq;
using Prism;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using Progenda.Net.Api.Models;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.DataSource.Extensions;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Linq;
using System.Threading;

using TurnUp.Models;
using TurnUp.Models.CategoryModel;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.LocalModels;
using TurnUp.Models.OpenSlotsModel;
using TurnUp.Models.ProgendaModels;
using TurnUp.Models.Slots;
using static TurnUp.Models.Treatments.GetAllNewTreatment;
using static TurnUp.Models.Treatments.GetTreatmentsModel;
using static TurnUp.Models.Treatments.GetVariableTreatmentDetail;
using TurnUp.Services;
using TurnUp.Services.Interfaces;
using VariableSlotsListData = TurnUp.Models.LocalModels.VariableSlotsListData;
using Xamarin.Forms;
using Prism.Navigation.Xaml;
using Prism.Services;
using Newtonsoft.Json;
using System.Net.NetworkInformation;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json.Linq;
using System.Net.Http;

namespace TurnUp.ViewModels.Slots
{
    /// <summary>
    /// Prism calls OnNavigatedTo with the page's navigation parameters, and every load starts
    /// there. The public async methods are entry points for the page and share state through the
    /// fields below, raising IsBusy while they run.
    /// </summary>
    public class CalendarPageViewModel : BaseViewModel, INavigationAware, INavigatedAware
    {
        /// <summary>
        /// Used for InitCalendarPage in LoadPage and CreateReservation in SetReservations.
        /// </summary>
        IProgenda _progenda;
        /// <summary>
        /// Set by LoadPage from a successful InitCalendarPage result and sent with every
        /// reservation; it stays 0 until then.
        /// </summary>
        int calendarId;
        /// <summary>
        /// Single source of slot suggestions for every derived list, null until LoadPage succeeds.
        /// LoadData reads it without a null check and monthChangedAsync skips work when it is null
        /// or empty. LoadComapnyLastMinutesSlots treats null as no slots, and in
        /// LoadComapnyOpenSlots the resulting exception reaches its catch.
        /// </summary>
        List<Suggestion> openSlotsData;

        #region Public Properties
        /// <summary>
        /// Comes from the companyId navigation parameter as a string and goes through int.Parse for
        /// InitCalendarPage, the reservation input and every slot item, so a missing or non-numeric
        /// value throws at those points.
        /// </summary>
        public string companyId { get; private set; }
        public CompanyEmployeeModel activeEmployee;
        /// <summary>
        /// GetCompanyDetailsWithDetailsFromService rebuilds distinctTreatments and users only while
        /// this is non-null.
        /// </summary>
        public string treatmentId;
        /// <summary>
        /// LoadPage writes straight into the field behind CompanyName, so that assignment raises no
        /// CompanyName change notice; the value is copied into each last-minute and open slot item.
        /// </summary>
        public string companyName;
        /// <summary>
        /// Also set by LoadPage and copied into each slot item built from openSlotsData.
        /// </summary>
        public string userName;
        public int companyID;
        ObservableCollection<Models.Treatments.GetAllNewTreatment.Result> treatmentEvenList;
        ObservableCollection<Models.Treatments.GetAllNewTreatment.Result> treatmentOddList;

        /// <summary>
        /// RefreshSlots sets this back to false once ResetDataOnNewSlots has finished; nothing in
        /// this class sets it to true.
        /// </summary>
        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                isRefreshing = value;
                NotifyPropertyChanged("IsRefreshing");
            }
        }

        public ObservableCollection<Models.Treatments.GetAllNewTreatment.Result> TreatmentEvenList
        {
            get => treatmentEvenList;
            set 
            { 
                treatmentEvenList = value;
                NotifyPropertyChanged("TreatmentEvenList");
            }
        }
        public ObservableCollection<Models.Treatments.GetAllNewTreatment.Result> TreatmentOddList
        {
            get => treatmentOddList;
            set 
            { 
                treatmentOddList = value;
                NotifyPropertyChanged("TreatmentOddList");
            }
        }
        /// <summary>
        /// Last day of the month window used by LoadData, computed once in the constructor as
        /// selectedDate plus one month minus one day. With selectedDate on day 1 of a 30-day month
        /// it lands on day 30. Changing SelectedDate later does not move it.
        /// </summary>
        DateTime endSelectedDate;
        string selectedDateOnView;
        /// <summary>
        /// Days the calendar greys out. LoadData and monthChangedAsync replace the whole collection
        /// rather than editing it, so holders of the old instance only see the Clear.
        /// </summary>
        ObservableCollection<DateTime> blackoutDates;
        ObservableCollection<DateTime> tempBlackoutDates;
        CalendarEventCollection appointments;
        ObservableCollection<Models.OpenSlotsModel.GetAllOpenSlotsModel.Result> openSlots;
        ObservableCollection<VariableSlotsListData> companyopenSlots;
        ObservableCollection<VariableSlotsListData> employeeFilterResultList;
        ObservableCollection<Models.Slots.VariableSlotsListData> lastMinute;
        ObservableCollection<Models.Slots.VariableSlotsListData> tempLastMinuteList;
        CompanyEmployeeModel selectedItem;
        public GetCompanyByIdOutput.Company CompanyModel;
        ObservableCollection<DateTime> calendarVisibelDate;
        string selectedEmployeeId;
        string companyCategory;
        ObservableCollection<CompanyEmployeeModel> employeeList;
        ObservableCollection<CompanyEmployeeModel> selectedEmployeeList;
        LocationModel locationModel;
        /// <summary>
        /// Upper bound for LoadMoreLastMinutes, which returns without a request once
        /// LastMinuteList.Count is at least this value.
        /// </summary>
        int TotalCount;
        /// <summary>
        /// Handed back to the previous page as SetFlagReservationTab by goBack.
        /// </summary>
        bool openReservationTab = false;
        ObservableCollection<Models.Slots.VariableSlotsListData> nextDaySlotList;
        ObservableCollection<Models.Slots.VariableSlotsListData> currentDaySlotList;

        ObservableCollection<Models.Treatments.GetVariableTreatmentDetail.BusinessHour> tempBusinessHourList;
        ObservableCollection<Models.Treatments.GetVariableTreatmentDetail.BusinessHourException> tempBusinessHourExceptionList;

        List<CompaniesWithDetails.Holiday> holidayList;
        List<CompaniesWithDetails.BusinessHour> businessHourList;
        List<CompaniesWithDetails.BusinessHourException> businessHourExceptionList;
        ObservableCollection<Models.Treatments.GetVariableTreatmentDetail.Result> existingReservationList;
        Models.Treatments.GetTreatmentsModel.Result selectedTreatMent;
        int CompanyID;
        /// <summary>
        /// Result of the last GetCompanyDetail call; while it is null, ResetDataOnNewSlots does
        /// nothing at all, not even the last-minute reload.
        /// </summary>
        CompaniesWithDetails variableSlotResponse;
        List<DateTime> closeDates;
        /// <summary>
        /// Makes the first call to GetCompanyDetailsWithDetailsFromService skip the fetch; from the
        /// second call on, that method calls the service.
        /// </summary>
        private bool firstCallSkipped = false;
        /// <summary>
        /// Together with selectedmonthEndDate, this is the inclusive day range that LoadData and
        /// monthChangedAsync walk for blackout dates, and the range sent to GetCompanyDetail. With
        /// start on day 1 and end on day 30 the walk covers 30 days; if both still hold the default
        /// DateTime it covers that single day.
        /// </summary>
        public DateTime selectedmonthStartDate;
        public DateTime selectedmonthEndDate;
        private INavigationService _navigation;

        public bool IsNotificationOn { get => isNotificationOn; set { isNotificationOn = value; NotifyPropertyChanged("IsNotificationOn"); } }

        public bool CalenderIsBusy
        {
            get { return calenderIsBusy; }
            set
            {
                calenderIsBusy = value;
                NotifyPropertyChanged("CalenderIsBusy");
            }
        }

        /// <summary>
        /// check employee slots or company slots.
        /// </summary>
        public bool AllCompanyEmployeeDatesVisible
        {
            get => allCompanyEmployeeDatesVisible;
            set
            {
                allCompanyEmployeeDatesVisible = value;
                NotifyPropertyChanged("AllCompanyEmployeeDatesVisible");
            }
        }

        //true if user perfomed any slot selection action
        public bool SubmitBtnEnabled
        {
            get => submitBtnEnabled;
            set { submitBtnEnabled = value; NotifyPropertyChanged("SubmitBtnEnabled"); }
        }

        /// <summary>
        /// Setting a treatment enables submit and setting null disables it, so SubmitBtnEnabled
        /// follows this property unless it is set directly.
        /// </summary>
        public Models.Treatments.GetTreatmentsModel.Result SelectedTreatMent
        {
            get => selectedTreatMent;
            set
            {
                selectedTreatMent = value;
                SubmitBtnEnabled = selectedTreatMent == null ? false : true;
                NotifyPropertyChanged("SelectedTreatMent");
            }
        }

        public List<Models.CompanyModel.CompaniesWithDetails.BusinessHour> BusinessHourList
        {
            get { return businessHourList; }
            set { businessHourList = value; NotifyPropertyChanged("BusinessHourList"); }
        }

        public List<Models.CompanyModel.CompaniesWithDetails.Holiday> HolidayList
        {
            get { return holidayList; }
            set { holidayList = value; NotifyPropertyChanged("HolidayList"); }
        }

        public ObservableCollection<Models.Slots.VariableSlotsListData> CurrentDaySlotList
        {
            get => currentDaySlotList;
            set
            {
                currentDaySlotList = value;
                NotifyPropertyChanged("CurrentDaySlotList");
            }
        }

        public ObservableCollection<Models.Slots.VariableSlotsListData> NextDaySlotList
        {
            get => nextDaySlotList;
            set
            {
                nextDaySlotList = value;
                NotifyPropertyChanged("NextDaySlotList");
            }
        }

        public ObservableCollection<Models.Treatments.GetVariableTreatmentDetail.BusinessHour> TempBusinessHourList
        {
            get { return tempBusinessHourList; }
            set { tempBusinessHourList = value; NotifyPropertyChanged("TempBusinessHourList"); }
        }

        public ObservableCollection<Models.Treatments.GetVariableTreatmentDetail.BusinessHourException> TempBusinessHourExceptionList
        {
            get { return tempBusinessHourExceptionList; }
            set { tempBusinessHourExceptionList = value; NotifyPropertyChanged("TempBusinessHourExceptionList"); }
        }

        public List<Models.CompanyModel.CompaniesWithDetails.BusinessHourException> BusinessHourExceptionList
        {
            get { return businessHourExceptionList; }
            set { businessHourExceptionList = value; NotifyPropertyChanged("BusinessHourExceptionList"); }
        }

        public ObservableCollection<Models.Treatments.GetVariableTreatmentDetail.Result> ExistingReservationList
        {
            get { return existingReservationList; }
            set { 
                existingReservationList = value; 
                NotifyPropertyChanged("ExistingReservationList"); }
        }

        public bool LoadMoreIsBusy
        {
            get { return loadMoreIsBusy; }
            set
            {
                loadMoreIsBusy = value;
                NotifyPropertyChanged("LoadMoreIsBusy");
            }
        }

        public ObservableCollection<CompanyEmployeeModel> EmployeeList
        {
            get { return employeeList; }
            set { employeeList = value; NotifyPropertyChanged("EmployeeList"); }
        }

        public ObservableCollection<CompanyEmployeeModel> SelectedEmployeeList
        {
            get { return selectedEmployeeList; }
            set { selectedEmployeeList = value; NotifyPropertyChanged("SelectedEmployeeList"); }
        }

        /// <summary>
        /// check slots is avaiable or not.
        /// </summary>
        /// <value></value>
        public bool TextVisible
        {
            get => textVisible;
            set { textVisible = value; NotifyPropertyChanged("TextVisible"); }
        }
        /// <summary>
        /// check slots is avaiable or not.
        /// </summary>
        /// <value></value>
        public bool NoOpenSlotsTextVisible
        {
            get => noOpenSlotsTextVisible;
            set { noOpenSlotsTextVisible = value; NotifyPropertyChanged("NoOpenSlotsTextVisible"); }
        }

        public string SelectedEmployeeId
        {
            get => selectedEmployeeId;
            set { selectedEmployeeId = value; NotifyPropertyChanged("SelectedEmployeeId"); }
        }

        public string CompanyName
        {
            get => companyName;
            set { companyName = value; NotifyPropertyChanged("CompanyName"); }
        }

        public string CompanyCategory
        {
            get => companyCategory;
            set { companyCategory = value; NotifyPropertyChanged("CompanyCategory"); }
        }

        public string EmployeeName
        {
            get => employeeName;
            set { employeeName = value; NotifyPropertyChanged("EmployeeName"); }
        }

        public string CompanyLocation
        {
            get => companyLocation;
            set { companyLocation = value; NotifyPropertyChanged("CompanyLocation"); }
        }

        public string CompanyPhone
        {
            get => companyPhone;
            set { companyPhone = value; NotifyPropertyChanged("CompanyPhone"); }
        }

        public CompanyEmployeeModel SelectedItem
        {
            get => selectedItem;
            set { selectedItem = value; NotifyPropertyChanged("SelectedItem"); }
        }

        /// <summary>
        /// last minut slots bind to the view.
        /// </summary>
        /// <value></value>
        public ObservableCollection<Models.Slots.VariableSlotsListData> LastMinuteList
        {
            get => lastMinute;
            set
            {
                lastMinute = value;
                NotifyPropertyChanged("LastMinuteList");
            }
        }

        /// <summary>
        /// Store all open slots data which is to be bind in view.
        /// </summary>
        /// <value></value>
        public List<VariableSlotsListData> AllOpenCompanyOpenSlots { get; set; }

        /// <summary>
        /// last minut slots in a tempory list.
        /// </summary>
        /// <value></value>
        public ObservableCollection<Models.Slots.VariableSlotsListData> TempLastMinuteList
        {
            get => tempLastMinuteList;
            set
            {
                tempLastMinuteList = value;
                NotifyPropertyChanged("TempLastMinuteList");
            }
        }

        /// <summary>
        /// controll open slot frame visibility.
        /// </summary>
        /// <value></value>
        public bool OpenSlotFrame
        {
            get => openSlotFrame;
            set
            {
                openSlotFrame = value;
                NotifyPropertyChanged("OpenSlotFrame");
            }
        }

        public bool CalendarVisibility
        {
            get => calendarVisibility;
            set
            {
                calendarVisibility = value;
                NotifyPropertyChanged("CalendarVisibility");
            }
        }

        public DateTime SelectedDate
        {
            // Shares selectedDate with LoadData's window start, and LoadComapnyOpenSlots lists the
            // slots on this date, so choosing a day also moves that window start.
            get => selectedDate;
            set
            {
                selectedDate = value;
                NotifyPropertyChanged("SelectedDate");
            }
        }

        public string SelectedDateOnView
        {
            get => selectedDateOnView;
            set
            {
                selectedDateOnView = value;
                NotifyPropertyChanged("SelectedDateOnView");
            }
        }

        /// <summary>
        /// bind company open slots to the view.
        /// </summary>
        /// <value></value>
        public ObservableCollection<VariableSlotsListData> CompanyOpenSlots
        {
            get => companyopenSlots;
            set
            {
                companyopenSlots = value;
                NotifyPropertyChanged("CompanyOpenSlots");
            }
        }

        /// <summary>
        /// bind employee open slots to the view.
        /// </summary>
        /// <value></value>
        public ObservableCollection<VariableSlotsListData> EmployeeFilterResultList
        {
            get => employeeFilterResultList;
            set
            {
                employeeFilterResultList = value;
                NotifyPropertyChanged("EmployeeFilterResultList");
            }
        }

        /// <summary>
        /// check current month slot aviaible or not
        /// </summary>
        /// <value></value>
        public ObservableCollection<Models.OpenSlotsModel.GetAllOpenSlotsModel.Result> OpenSlots
        {
            get { return openSlots; }
            set
            {
                openSlots = value;
                NotifyPropertyChanged("OpenSlots");
            }
        }

        public CalendarEventCollection Appointments
        {
            get { return appointments; }
            set
            {
                appointments = value;
                NotifyPropertyChanged("Appointments");
            }
        }

        public ObservableCollection<DateTime> TempBlackoutDates
        {
            get { return tempBlackoutDates; }
            set
            {
                tempBlackoutDates = value;
                NotifyPropertyChanged("TempBlackoutDates");
            }
        }

        /// <summary>
        /// backout dates are close dates and past monthes dates
        /// </summary>
        /// <value></value>
        public ObservableCollection<DateTime> BlackoutDates
        {
            get { return blackoutDates; }
            set
            {
                blackoutDates = value;
                NotifyPropertyChanged("BlackoutDates");
            }
        }

        public ObservableCollection<DateTime> CalendarVisibelDate
        {
            get => calendarVisibelDate;
            set
            {
                calendarVisibelDate = value;
                NotifyPropertyChanged("CalendarVisibelDate");
            }
        }
        #endregion

        #region Private Properties

        private ICompany _company { get; }
        private IOpenSlots _openSlots { get; }
        private IReservations _reservations { get; }
        /// <summary>
        /// From the serviceId navigation parameter; 0 means OnNavigatedTo loads nothing. Sent to
        /// InitCalendarPage and with each reservation.
        /// </summary>
        private int serviceId = 0;
        #endregion
        #region Constructor
        /// <summary>
        /// Every collection that the loaders Clear, Add to or Count is created here, so those calls
        /// do not meet null before the first load, and the three commands are bound to their
        /// private handlers.
        /// </summary>
        public CalendarPageViewModel(
            INavigationService navigationService,
            ICompany company,
            IOpenSlots openSlots,
            IReservations reservations,
            IProgenda progenda

        )
        {
            RefreshSlotsCommand = new Xamarin.Forms.Command(RefreshSlots);
            closeDates = new List<DateTime>();
            EmployeeFilterResultList = new ObservableCollection<VariableSlotsListData>();
            CurrentDaySlotList = new ObservableCollection<Models.Slots.VariableSlotsListData>();
            NextDaySlotList = new ObservableCollection<Models.Slots.VariableSlotsListData>();
            CompanyOpenSlots = new ObservableCollection<VariableSlotsListData>();
            HolidayList = new List<Models.CompanyModel.CompaniesWithDetails.Holiday>();
            BusinessHourList = new List<Models.CompanyModel.CompaniesWithDetails.BusinessHour>();
            BusinessHourExceptionList = new List<Models.CompanyModel.CompaniesWithDetails.BusinessHourException>();
            ExistingReservationList = new ObservableCollection<Models.Treatments.GetVariableTreatmentDetail.Result>();
            LastMinuteList = new ObservableCollection<Models.Slots.VariableSlotsListData>();
            EmployeeList = new ObservableCollection<CompanyEmployeeModel>();
            SelectedEmployeeList = new ObservableCollection<CompanyEmployeeModel>();
            _navigation = navigationService;
            _company = company;
            _openSlots = openSlots;
            _reservations = reservations;
            Appointments = new CalendarEventCollection();
            GoBackCommand = new Xamarin.Forms.Command(goBack);
            LoadMoreCommand = new Xamarin.Forms.Command(LoadMoreLastMinutes);
            BlackoutDates = new ObservableCollection<DateTime>();
            _progenda = progenda;
            // Field initializers run before this body, so selectedDate already holds day 1 of the
            // current month when the window end is derived.
            endSelectedDate = selectedDate.AddMonths(1).AddDays(-1);
        }
        #endregion

        #region Private Member Variable
        bool isRefreshing = false;
        /// <summary>
        /// Year and month come from UtcNow, so near a month boundary this can differ from the local
        /// month held in Current_month.
        /// </summary>
        DateTime selectedDate = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1);
        /// <summary>
        /// While true, onCalendarDateSelectionAsync returns at once without loading any slots.
        /// </summary>
        public bool isMonthChangeInProgress = false;
        public int Current_month = DateTime.Now.Month;
        bool openSlotFrame = false;
        bool calendarVisibility = true;
        bool textVisible = false;
        bool noOpenSlotsTextVisible = false;
        string employeeName = "";
        string companyLocation = "";
        string companyPhone = "";
        bool loadMoreIsBusy = false;
        bool isLoadingMoreLastMinutes = false;
        bool submitBtnEnabled = false;
        bool calenderIsBusy = false;
        bool allCompanyEmployeeDatesVisible = true;
        bool isNotificationOn = false;
        public bool MonthFlag = true;
        public bool SelectChange = false;
        public bool FirstSelectChange = false;
        public int SlotsId = 0;
        List<DateTime> MissingBusinessDaysDateList = new List<DateTime>();
        #endregion
        #region public RelayCommand Command Methods
        public Xamarin.Forms.Command RefreshSlotsCommand { get; set; }
        public Xamarin.Forms.Command GoBackCommand { get; set; }
        public Xamarin.Forms.Command LoadMoreCommand { get; set; }
        #endregion

        /// <summary>
        /// distinctTreatments keeps the first userTreatments entry for each treatmentId. users
        /// keeps the first entry per companyUserId, for the current treatmentId only. Both are
        /// filled by GetCompanyDetailsWithDetailsFromService.
        /// </summary>
        public List<CompaniesWithDetails.UserTreatment> distinctTreatments { get; private set; }
        public List<CompaniesWithDetails.UserTreatment> users { get; private set; }

        #region Refresh command
        /// <summary>
        /// pull to refresh the slots
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private async void RefreshSlots(object obj)
        {
            // RefreshSlotsCommand runs this as async void, so exceptions from the reset are not
            // caught here; IsRefreshing is cleared only after the reset completes.
            await ResetDataOnNewSlots();
            IsRefreshing = false;

        }

        /// <summary>
        /// Reset all data when new slot was added / deleted, because this affects to open slot calculation.
        /// </summary>
        /// <returns></returns>
        private async Task ResetDataOnNewSlots()
        {
            // Company details are fetched first, then the last-minute list is rebuilt. The day's
            // open slots are rebuilt only while that frame is showing, because
            // LoadComapnyOpenSlots sets OpenSlotFrame true and would otherwise open a hidden
            // frame.
            if (variableSlotResponse != null)
            {
                await GetCompanyDetailsWithDetailsFromService(false);

                //load last minute slots
                await LoadComapnyLastMinutesSlots();

                //check open slot frame is open , then refresh open slots
                if (openSlotFrame)
                {
                    await LoadComapnyOpenSlots();
                }
            }
        }
        #endregion


        /// <summary>
        /// Fetches company detail for the selectedmonth range using the companyId field and keeps
        /// it in variableSlotResponse. On a non-null result it calls LoadData, which contains no
        /// await and so finishes before IsBusy is cleared. Exceptions go to Crashes.TrackError, and
        /// IsBusy is cleared on both paths.
        /// </summary>
        public async Task GetVariableTreatmentDetail(int CompanyID, string treatmentId)
        {
            IsBusy = true;
            try {
                DateTime currentDate = DateTime.Now;
                var companiesDetails = await _company.GetCompanyDetail(selectedmonthStartDate.ToString("yyyy-MM-dd"), selectedmonthEndDate.ToString("yyyy-MM-dd"), companyId.ToString(),null,null,null);
                variableSlotResponse = companiesDetails.result;
                if (variableSlotResponse != null)
                    LoadData();
            } catch (Exception ex) { Crashes.TrackError(ex); }
           IsBusy = false;
            
        }
        /// <summary>
        /// do countdown timer for last minut timers.
        /// </summary>
        private void StartTimer()
        {
            // Device.StartTimer calls this callback every second until it returns false, so the
            // timer stops by itself once LastMinuteList is null or empty. Each call to StartTimer
            // adds a separate timer.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (LastMinuteList == null)
                    return false;
                if (LastMinuteList.Count == 0)
                    return false;
                foreach (var item in LastMinuteList)
                {
                    DateTime slotDate = item.date;
                    // CompareTo gives 0 or less once the slot's start moment has arrived, and
                    // those slots show 00:00:00 rather than a negative time.
                    var compare = slotDate.Add(item.startTime).CompareTo(DateTime.Now);
                    if (compare <= 0)
                        item.Timer = "00:00:00";
                    else if (compare > 0)
                    {
                        DateTime startTime = item.date;
                        startTime = startTime.Add(item.startTime);
                        TimeSpan time = startTime.Subtract(DateTime.Now);
                        // Slots in LastMinuteList start less than 24 hours ahead, so showing only
                        // hours, minutes and seconds loses no day part. Example: start 14:30:00
                        // with now 12:15:20 gives 02:14:40.
                        item.Timer = $"{time.Hours:D2}:{time.Minutes:D2}:{time.Seconds:D2}";
                    }
                }
                return true;
            });
        }

        #region private void LoadMoreLastMinutes(object obj)
        /// <summary>
        /// Load remaining last minute slots 
        /// </summary>
        /// <param name="obj"></param>
        private async void LoadMoreLastMinutes(object obj)
        {
            // Load-more stops once the list reaches TotalCount, and isLoadingMoreLastMinutes blocks
            // overlapping requests while one is in flight.
            if (LastMinuteList == null)
                return;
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
                // Skips the items already shown and asks for the next page of up to 10.
                int skipcount = LastMinuteList.Count;
                int maxcount = 10;
                // Both bounds use the "u" format, yyyy-MM-dd HH:mm:ssZ, and span the next 24
                // hours.
                var today = DateTime.Now.ToString("u");
                var next24hours = DateTime.Now.AddHours(24).ToString("u");
                var latitude = locationModel == null ? 0 : locationModel.latitude;
                var longitude = locationModel == null ? 0 : locationModel.longitude;
                // Without a location model the search centres on 0,0 with radius 10. A stored
                // radius of 0 also falls back to 10, while any other radius, such as 25, is sent
                // as it is.
                var radius = locationModel == null ? 10 : locationModel.radius == 0 ? 10 : locationModel.radius;

                var getlastMinutes = await _openSlots.GetSlotsCompany(today, next24hours, skipcount, maxcount, CompanyID, latitude, longitude, radius);
                // The busy flags are cleared on success and on failure, so the guard above does
                // not block later calls.
                isLoadingMoreLastMinutes = false;
                LoadMoreIsBusy = false;
            }
            catch (Exception ex)
            {
                isLoadingMoreLastMinutes = false;
                LoadMoreIsBusy = false;
                Crashes.TrackError(ex, new Dictionary<string, string>
                {
                    {"Message:" , ex.Message },
                });
            }
            // Cleared once more after the try/catch; isLoadingMoreLastMinutes is already false on
            // both paths.
            LoadMoreIsBusy = false;
        }
        #endregion

        #region private void goBack(object obj)
        /// <summary>
        /// go back to the previous page
        /// </summary>
        /// <param name="obj"></param>
        private async void goBack(object obj)
        {
            (Application.Current as App).SQLiteConnection.DeleteAll<Models.OpenSlotsModel.GetAllOpenSlotsModel.Result>();
            // Before this, all cached open slot rows are deleted from the app's SQLite connection;
            // the previous page then receives openReservationTab as SetFlagReservationTab.
            NavigationParameters param = new NavigationParameters();
            param.Add("SetFlagReservationTab", openReservationTab);
            await _navigation.GoBackAsync(param);
        }
        #endregion

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Loading happens only when a non-zero serviceId arrives. LoadPage is awaited because
            // LoadData needs openSlotsData, and the method stops if that is still null. LoadData
            // and LoadComapnyLastMinutesSlots contain no await, so they run to completion before
            // this method returns even though they are not awaited.
            if (parameters != null)
            {
                serviceId = parameters.GetValue<int>("serviceId");
                // companyId is replaced on every navigation that carries parameters, even when
                // serviceId is 0.
                companyId = parameters.GetValue<string>("companyId");
                if (serviceId != 0)
                {
                    await LoadPage();
                    if (openSlotsData == null)
                        return;
                    LoadData(); 
                    LoadComapnyLastMinutesSlots();
                }
            }
        }
        #region public async Task SetReservations(DateTime startTime, DateTime endTime, string treatmentId)
        /// <summary>
        /// After selecting time and confirm it will create reservation to the api.
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="treatmentId"></param>
        /// <returns></returns>
        public async Task SetReservations(DateTime startTime,DateTime endTime, string treatmentId)
        {
            // The reservation combines calendarId and serviceId stored earlier with companyId
            // parsed to int and App.Customer_ID; the times are sent as given.
            IsBusy = true;
            try
            {
                CreateProgendaReservationInput createReservationInput = new CreateProgendaReservationInput()
                {
                    CalendarId = calendarId,
                    CompanyId = int.Parse(companyId),
                    CustomerId = App.Customer_ID,
                    EndTime = endTime,
                    StartTime = startTime,
                    ServiceId = serviceId
                };
                CreateProgendaReservationOutput reservationResult = await _progenda.CreateReservation(createReservationInput);
                if (reservationResult != null)
                {
                    // Every successful branch ends by navigating to MainTabPage and then sending
                    // ReservationSuccessful from this view model; the branches differ only in
                    // whether the calendar is shown again and told to refresh.
                    if (reservationResult.IsSuccess)
                    {
                        await ((App)PrismApplicationBase.Current).MainPage.DisplayAlert(Resources["ReservationAlert_Heading"], Resources["ReservationAlert_Text"], "Ok");
                        // An open-slot frame left empty is swapped back for the calendar, and
                        // RefreshCalander is sent only when there are blackout dates to draw.
                        if (OpenSlotFrame && CompanyOpenSlots.Count == 0)
                        {
                            OpenSlotFrame = false;
                            CalendarVisibility = true;
                            if (BlackoutDates.Count() > 0)
                                Xamarin.Forms.MessagingCenter.Send(Application.Current, "RefreshCalander");
                            await _navigation.NavigateAsync("MainTabPage");
                            Xamarin.Forms.MessagingCenter.Send(this, "ReservationSuccessful");
                        }
                        else if (CalendarVisibility)
                        {
                            if (BlackoutDates.Count() > 0)
                                Xamarin.Forms.MessagingCenter.Send(Application.Current, "RefreshCalander");
                            await _navigation.NavigateAsync("MainTabPage");
                            Xamarin.Forms.MessagingCenter.Send(this, "ReservationSuccessful");
                        }
                        else
                        {
                            await _navigation.NavigateAsync("MainTabPage");
                            Xamarin.Forms.MessagingCenter.Send(this, "ReservationSuccessful");
                        }
                    }
                }
                else
                {
                    // A null result from CreateReservation shows the generic error alert.
                    await ((App)PrismApplicationBase.Current).MainPage.DisplayAlert(Resources["AlertTxt"], Resources["ErrorAlert_Text"], "Ok");
                }
            }
            catch (Exception ex)
            {
                // Only an exception whose message equals this exact text counts as a taken slot.
                // The views are rebuilt through ResetDataOnNewSlots before the alert, and the user
                // stays on this page. Any other exception shows the generic error.
                if (ex.Message == "Reservation already Reserved")
                {
                    await ResetDataOnNewSlots();
                    await ((App)PrismApplicationBase.Current).MainPage.DisplayAlert(Resources["AlertTxt"], Resources["ErrorAlert_SlotReserved"], "Ok");
                    if (OpenSlotFrame && CompanyOpenSlots.Count == 0)
                    {
                        OpenSlotFrame = false;
                        CalendarVisibility = true;
                        if (BlackoutDates.Count() > 0)
                            Xamarin.Forms.MessagingCenter.Send(Application.Current, "RefreshCalander");
                    }
                    else if (CalendarVisibility)
                    {
                        if (BlackoutDates.Count() > 0)
                            Xamarin.Forms.MessagingCenter.Send(Application.Current, "RefreshCalander");
                    }
                }
                else
                {
                    await ((App)PrismApplicationBase.Current).MainPage.DisplayAlert(Resources["AlertTxt"], Resources["ErrorAlert_Text"], "Ok");
                }
                // Every exception is logged with its message, whichever alert was shown.
                Crashes.TrackError(ex, new Dictionary<string, string>
                {
                    { "Message:" , ex.Message }
                });
                IsBusy = false;
            }
            IsBusy = false;
        }
        #endregion 

        #region public async Task CompanyEmployeeSelectedFilter(List<CompanyEmployeeModel> companyEmployeeList)
        /// <summary>
        /// Based on dropdown selection of employee , company slots and open slots are recalculate.
        /// </summary>
        /// <param name="companyEmployeeList"></param>
        /// <returns></returns>
        public async Task CompanyEmployeeSelectedFilter(List<CompanyEmployeeModel> companyEmployeeList)
        {
            // Blackout dates and the last-minute list are recomputed from the openSlotsData
            // already loaded, with no new request. The day's open slots are rebuilt only while
            // their frame is showing, since LoadComapnyOpenSlots would otherwise open it.
            IsBusy = true;
            await System.Threading.Tasks.Task.Delay(200);
            await LoadData();
            await LoadComapnyLastMinutesSlots();
            //check open slot frame is open , then refresh open slots
            if (OpenSlotFrame)
            {
                await LoadComapnyOpenSlots();
            }
            IsBusy = false;
        }
        #endregion
        #region public async Task monthChangedAsync(DateTime startTime, DateTime endTime)
        /// <summary>
        /// during page month changes, calendar blackout dates are recalculated.
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public async Task monthChangedAsync(DateTime startTime, DateTime endTime)
        {
            // Slots are kept if they start after startTime and stop before the midnight after
            // endTime, but the days checked come from selectedmonthStartDate to
            // selectedmonthEndDate, so those fields must already describe the new month. Example:
            // start on day 1 and end on day 30 check 30 days, and a day on which no kept slot
            // starts becomes a blackout date.
            IsBusy = true;
            if (openSlotsData != null)
            {
                if (openSlotsData.Count > 0)
                {
                    List<Suggestion> openSlotsMonth = openSlotsData.Where(cm => cm.Start > startTime && cm.Stop < endTime.AddDays(1)).ToList();
                    List<DateTime> missingDates = Enumerable
                       .Range(0, (selectedmonthEndDate - selectedmonthStartDate).Days + 1)
                       .Select(offset => selectedmonthStartDate.AddDays(offset))
                       .Where(date => !openSlotsMonth.Any(slot => slot.Start.Date == date))
                       .ToList();
                    // Clear notifies holders of the old collection; the new instance then replaces
                    // it and raises BlackoutDates.
                    BlackoutDates.Clear();
                    BlackoutDates = missingDates.ToObservableCollection();
                }
            }
            // Setting false then true raises two CalendarVisibility changes, so views bound to it
            // are laid out again and it ends true. Unlike LoadData, no RefreshCalander message is
            // sent here.
            CalendarVisibility = false;
            CalendarVisibility = true;
            IsBusy = false;
        }
        #endregion

        #region public async Task LoadPage()
        /// <summary>
        /// load the open slots and company details for the calendar page.
        /// </summary>
        /// <returns></returns>
        public async Task LoadPage()
        {
            try
            {
                IsBusy = true;
                // A failed or unsuccessful load leaves openSlotsData unchanged, which may still be
                // null.
                InitCalendarPageOutput loadPageResult = await _progenda.InitCalendarPage(int.Parse(companyId), serviceId);
                if (loadPageResult != null)
                {
                    if (loadPageResult.IsSuccess)
                    {
                        // Only a successful result replaces the stored slots, names and calendar
                        // id; companyName and userName are written to the fields, not through the
                        // notifying properties.
                        openSlotsData = loadPageResult.OpenSlots;
                        companyName = loadPageResult.CompanyName;
                        userName = loadPageResult.UserName;
                        calendarId = loadPageResult.CalendarId;
                    }
                }
                IsBusy = false;
            }
            catch (Exception)
            {
                // Any exception, including an int.Parse failure on companyId, ends in the generic
                // error alert and leaves the earlier state in place.
                IsBusy = false;
                await ((App)PrismApplicationBase.Current).MainPage.DisplayAlert(Resources["AlertTxt"], Resources["ErrorAlert_Text"], "Ok");
            }

        }
        #endregion

        #region public async Task LoadData()
        /// <summary>
        /// Load all data 
        /// </summary>
        /// <returns></returns>
        public async Task LoadData()
        {
            IsBusy = true;
            // Only slots lying entirely inside the month window count; the window ends at the
            // midnight after endSelectedDate, so the month's last day counts too. The comparisons
            // are strict, so a slot starting exactly at selectedDate is left out. A null
            // openSlotsData throws here.
            var currentMonthSlots = openSlotsData.Where(cm => cm.Start > selectedDate && cm.Stop < endSelectedDate.AddDays(1)).ToList();
            // Example: with the range on days 1 to 30 and slots starting on every day except days
            // 6 and 7, missingDates holds exactly those two days.
            List<DateTime> missingDates = Enumerable
               .Range(0, (selectedmonthEndDate - selectedmonthStartDate).Days + 1)
               .Select(offset => selectedmonthStartDate.AddDays(offset))
               .Where(date => !currentMonthSlots.Any(slot => slot.Start.Date == date))
               .ToList();
            BlackoutDates.Clear();
            // The calendar is built in code and binds nothing, so RefreshCalander hands it the new
            // collection.
            BlackoutDates = missingDates.ToObservableCollection();
            Xamarin.Forms.MessagingCenter.Send(Application.Current, "RefreshCalander");
            // Same two-step visibility toggle as in monthChangedAsync, ending with
            // CalendarVisibility true.
            CalendarVisibility = false;
            CalendarVisibility = true;
            IsBusy = false;
        }




        #endregion      
        
        /// <summary>
        /// Load Last minut slots from company open slots
        /// </summary>
        /// <returns></returns>
        public async Task LoadComapnyLastMinutesSlots()
        {
            // The list is emptied and TextVisible set first, so when no slot qualifies the old
            // entries are gone and the no-slots text stays shown.
            LastMinuteList.Clear();
            TextVisible = true;
            // The window opens 2 seconds in the past so a slot starting at this moment is still
            // kept, and closes 24 hours later; both ends are inclusive.
            DateTime startDate = DateTime.Now.AddSeconds(-2);
            DateTime endDate = startDate.AddHours(24);
            
            List<Suggestion> latestRecords = openSlotsData?.Where(x => x.Start >= startDate && x.Start <= endDate)
                                      .OrderBy(x => x.Start).ToList();

            if (latestRecords != null && latestRecords.Count > 0)
            {
                // A new collection replaces the cleared one and raises LastMinuteList.
                // treatmentduration is the whole minutes from start to stop, so 09:00 to 09:45
                // gives 45. A slot running past midnight gets an endTime earlier than its
                // startTime.
                LastMinuteList = new ObservableCollection<Models.Slots.VariableSlotsListData>(latestRecords
                     .OrderBy(x => x.Start)
                     .Select(suggestion => new Models.Slots.VariableSlotsListData
                     {
                         companyId = int.Parse(companyId),
                         CompanyName = companyName,
                         date = suggestion.Start.Date,
                         endTime = suggestion.Stop.TimeOfDay,
                         startTime = suggestion.Start.TimeOfDay,
                         treatmentId = suggestion.ServiceId.ToString(),
                         userName = userName,
                         treatmentduration = (int)(suggestion.Stop - suggestion.Start).TotalMinutes,

                     }));
                // Each rebuild that finds slots starts one more countdown timer.
                StartTimer();
                TextVisible = false;
            }
        }

        #region private async Task LoadComapnyOpenSlots()
        /// <summary>
        /// it will give the company open slots of the selected date
        /// </summary>
        /// <returns></returns>
        private async Task LoadComapnyOpenSlots()
        {
                // Shows the slot frame in place of the calendar while it fills. The 1 ms delay
                // makes the method yield to its caller before the query runs, so a call that is
                // not awaited returns early.
                IsBusy = true;
                CompanyOpenSlots.Clear();
                await System.Threading.Tasks.Task.Delay(1);
                try
                {
                    CalendarVisibility = false;
                    OpenSlotFrame = true;

                    // Keeps slots whose start falls on SelectedDate's date, one per distinct start
                    // time, in start order; a null openSlotsData throws here and lands in the
                    // catch below. Each item's expiresAt holds the slot's stop time of day.
                    List<Suggestion> slotsInRange = openSlotsData.AsParallel().Where(slot => slot.Start.Date == SelectedDate.Date)
                        .GroupBy(x => x.Start).Select(g => g.First()).OrderBy(c => c.Start).ToList();

                    foreach (var slot in slotsInRange)
                    {
                         CompanyOpenSlots.Add(new VariableSlotsListData
                        {
                            userName = userName,
                            date = slot.Start.Date,
                            expiresAt = slot.Stop.TimeOfDay,
                            companyName = companyName,
                            companyId = int.Parse(companyId),
                            startsAt = slot.Start.TimeOfDay,
                            treatmentId = slot.ServiceId.ToString(),
                        });
                    }
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                    IsBusy = false;
                }
                // Whether the query failed or found nothing, an empty result closes the frame and
                // returns to the calendar, asking it to refresh when it has blackout dates.
                if (OpenSlotFrame && CompanyOpenSlots.Count == 0)
                {
                    OpenSlotFrame = false;
                    CalendarVisibility = true;
                    if (BlackoutDates.Count() > 0)
                        Xamarin.Forms.MessagingCenter.Send(Application.Current, "RefreshCalander");
                }
                IsBusy = false;
            }
        #endregion

        public async Task GetCompanyDetailsWithDetailsFromService(bool isMonthChanged = false)
        {
            // With isMonthChanged true, IsBusy is not cleared at the end, so a month change
            // finishes with IsBusy still true.
            IsBusy = true;
            await System.Threading.Tasks.Task.Delay(1);

            // The first call only sets firstCallSkipped and fetches nothing. Only later calls, such as a
            // refresh, reload company details.
            if(firstCallSkipped)
            {
                var response = await _company.GetCompanyDetail(selectedmonthStartDate.ToString("yyyy-MM-dd"), selectedmonthEndDate.ToString("yyyy-MM-dd"), companyId, null, null, null);
                variableSlotResponse = response.result;
                if (variableSlotResponse != null && treatmentId != null)
                {
                    // DistinctBy from MoreLinq keeps the first entry seen for each key.
                    distinctTreatments = variableSlotResponse.userTreatments.DistinctBy(tr => tr.treatmentId).ToList();
                    users = variableSlotResponse.userTreatments.Where(tr => tr.treatmentId == treatmentId).DistinctBy(utret => utret.companyUserId).ToList();
                    await LoadData();
                    // LoadData sets IsBusy false at its end, so a month change turns it back on
                    // here.
                    if (isMonthChanged) IsBusy = true;
                }
            }
            else
            {
                firstCallSkipped = true;
            }
            if (!isMonthChanged) IsBusy = false;

        }

        public async Task onCalendarDateSelectionAsync(List<CompanyEmployeeModel> SelectedEmployeeList)
        {
            // LoadComapnyOpenSlots is called without await, so this method returns at that
            // method's first delay, before the day's slots are added.
            if (isMonthChangeInProgress)
                return;
            LoadComapnyOpenSlots();
        }
    }
}
