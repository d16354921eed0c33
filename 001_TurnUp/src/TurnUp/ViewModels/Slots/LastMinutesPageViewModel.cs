/*
 * Shows the last-minute openings of one company and lets the customer book one. OnNavigatedTo
 * takes a company id and calls LoadLastMinutesData, which fetches the company, its employees and
 * the openings. It joins each opening to its employee, builds the rows through MakeLastMinutes and
 * sorts them by start time. LastMinutesList is what the page shows, AllLastMinutes keeps the
 * unfiltered result of the last load, and EmployeeList holds the choices for the filter.
 * SlotFilter and SetReservations both depend on a load having filled these collections, and a
 * booking ends with a reload.
 */
using DryIoc;
using MoreLinq;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using TurnUp.Local;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.OpenSlotsModel;
using TurnUp.Models.Reservations;
using TurnUp.Models.Slots;
using TurnUp.Services.Interfaces;
using Xamarin.Forms;

namespace TurnUp.ViewModels.Slots
{
    /// <summary>
    /// Prism calls OnNavigatedTo and OnNavigatedFrom because the class implements its navigation
    /// interfaces; the page binds to the properties, which raise NotifyPropertyChanged with their
    /// own names.
    /// </summary>
    public class LastMinutesPageViewModel : BaseViewModel, INavigationAware, INavigatedAware
    {
        /// <summary>
        /// Backs IsRefreshing; RefreshSlots sets it back to false once the reload is done, which
        /// ends the pull-to-refresh indicator.
        /// </summary>
        bool isRefreshing = false;

        public Command RefreshSlotsCommand { get; set; }
        public Command GoBackCommand { get; set; }
        public Command LoadMoreCommand { get; set; }

        bool textVisible = false;
        public bool TextVisible
        {
            get { return textVisible; }
            set { textVisible = value; NotifyPropertyChanged("TextVisible"); }
        }


        string myInfo;

        public string MyInfo
        {
            get { return myInfo; }
            set { myInfo = value; NotifyPropertyChanged("MyInfo"); }
        }


        INavigationService _navigation;

        ObservableCollection<CompanyEmployeeModel> employeeList;
        private ICompany _company { get; }
        private IOpenSlots _openSlots { get; }


        /// <summary>
        /// The collections are created here, before any load, so the Clear calls at the start of
        /// LoadLastMinutesData and the filter in SlotFilter always have a collection to work on.
        /// </summary>
        public LastMinutesPageViewModel(INavigationService navigationService, ICompany company, IOpenSlots openSlots, IReservations reservations)
        {

            RefreshSlotsCommand = new Command(RefreshSlots);
            EmployeeList = new ObservableCollection<CompanyEmployeeModel>();
            LastMinutesList = new ObservableCollection<LastMinutesListData>();
            AllLastMinutes = new List<LastMinutesListData>();
            _navigation = navigationService;
            _company = company;
            _openSlots = openSlots;
            _reservations = reservations;
            GoBackCommand = new Command(goBack);
            MyInfo = Local.Local.MyInfo;

            Xamarin.Forms.MessagingCenter.Subscribe<object>(this, "Reload_Slots", async (sender) =>
            {
                IsBusy = true;
                IsBusy = false;
            });
        }
        public GetCompanyByIdOutput.Company CompanyModel;
        /// <summary>
        /// Set from the "companyId" navigation parameter; while it is 0, LoadLastMinutesData
        /// fetches nothing and the page shows the no-openings text.
        /// </summary>
        public int CompanyId { get; set; }
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { isRefreshing = value; NotifyPropertyChanged("IsRefreshing"); }
        }
        public ObservableCollection<CompanyEmployeeModel> EmployeeList
        {
            get
            {
                return employeeList;
            }
            set
            {
                employeeList = value;
                NotifyPropertyChanged("EmployeeList");
            }
        }

        bool noLastMinutesTextVisible = false;
        public bool NoLastMinutesTextVisible
        {
            get { return noLastMinutesTextVisible; }
            set { noLastMinutesTextVisible = value; NotifyPropertyChanged("NoLastMinutesTextVisible"); }
        }
        bool isNotificationOn = false;

        public bool IsNotificationOn
        {
            get { return isNotificationOn; }
            set { isNotificationOn = value; NotifyPropertyChanged("IsNotificationOn"); }
        }


        /// <summary>
        /// Because this is async void, callers cannot await it: the reload goes on in the
        /// background and IsRefreshing is cleared only after it finishes.
        /// </summary>
        private async void RefreshSlots(object obj)
        {
            await LoadLastMinutesData();
            IsRefreshing = false;
        }

        /// <summary>
        /// SelectedDate starts at the current moment, and SlotFilter uses only its day as the
        /// earliest day to show.
        /// </summary>
        DateTime selectedDate = DateTime.Now;
        string companyName = "";
        string companyCategory;
        string employeeName = "";
        string companyLocation = "";
        string companyPhone = "";
        bool submitBtnEnabled = false;
        bool calenderIsBusy = false;
        public int Current_month = DateTime.Now.Month;


        ObservableCollection<LastMinutesListData> lastMinutesList;


        public bool CalenderIsBusy
        {
            get { return calenderIsBusy; }
            set { calenderIsBusy = value; NotifyPropertyChanged("CalenderIsBusy"); }
        }
        public bool SubmitBtnEnabled
        {
            get { return submitBtnEnabled; }
            set { submitBtnEnabled = value; NotifyPropertyChanged("SubmitBtnEnabled"); }
        }
        public string CompanyName
        {
            get { return companyName; }
            set { companyName = value; NotifyPropertyChanged("CompanyName"); }
        }


        public string CompanyCategory
        {
            get { return companyCategory; }
            set { companyCategory = value; NotifyPropertyChanged("CompanyCategory"); }
        }
        public string EmployeeName
        {
            get { return employeeName; }
            set { employeeName = value; NotifyPropertyChanged("EmployeeName"); }
        }
        public string CompanyLocation
        {
            get { return companyLocation; }
            set { companyLocation = value; NotifyPropertyChanged("CompanyLocation"); }
        }
        public string CompanyPhone
        {
            get { return companyPhone; }
            set { companyPhone = value; NotifyPropertyChanged("CompanyPhone"); }
        }

        public ObservableCollection<LastMinutesListData> LastMinutesList
        {
            get { return lastMinutesList; }
            set
            {
                lastMinutesList = value;
                NotifyPropertyChanged("LastMinutesList");
            }
        }


        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set { selectedDate = value; NotifyPropertyChanged("SelectedDate"); }
        }

        /// <summary>
        /// Holds the sorted, unfiltered rows of the last load, so each SlotFilter call starts again
        /// from the full set instead of narrowing the result of an earlier filter.
        /// </summary>
        List<LastMinutesListData> AllLastMinutes;

        public int SlotsId = 0;
        public bool MonthFlag = true;
        public bool SelectChange = false;
        public bool FirstSelectChange = false;


        /// <summary>
        /// Empties the cached open-slot table in SQLite before leaving the page. If going back
        /// fails, it navigates to an absolute path, which in Prism replaces the navigation stack
        /// with the main tab page.
        /// </summary>
        private async void goBack(object obj)
        {

            //Clear Open Slots SQLite Table
            (Application.Current as App).SQLiteConnection.DeleteAll<GetAllOpenSlotsModel.Result>();

            //Go to Main Page
            NavigationParameters param = new NavigationParameters();
            var result = await _navigation.GoBackAsync(param);
            if (!result.Success)
            {
                await _navigation.NavigateAsync("/NavigationPage/MainTabPage");
            }
        }

        public async void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("companyId"))
            {
                CompanyId = parameters.GetValue<int>("companyId");
                // Awaited before the notification check, so NoLastMinutesTextVisible already
                // reflects this load when it is read.
                await LoadLastMinutesData();

                if (parameters.ContainsKey("notificationClick"))
                {
                    bool fromNotification = parameters.GetValue<bool>("notificationClick");
                    if (fromNotification == true)
                    {
                        // When the page was opened from a notification and the load found no
                        // openings, the opening the user was told about is treated as already taken.
                        // A failed load does not set the empty-state text and shows its own alert.
                        if (NoLastMinutesTextVisible)
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", Resources["LastMinuteAlreadyTaken"], "Ok");
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// All three collections are cleared first, so a failed load leaves none of the old rows
        /// behind. The company, employees and openings are fetched one after another. An exception
        /// after some rows were added leaves those rows in LastMinutesList, unsorted and not copied
        /// into AllLastMinutes.
        /// </summary>
        async Task LoadLastMinutesData()
        {
            LastMinutesList.Clear();
            EmployeeList.Clear();
            AllLastMinutes.Clear();
            IsBusy = true;

            try
            {
                //get all the last minutes from picked comapany

                if (CompanyId != 0)
                {
                    //get company by id
                    var company = await _company.GetCompanyById(CompanyId, App.Customer_ID);
                    var employees = await _company.GetEmployeesByCompanyId(CompanyId);
                    var lastMinutes = await _openSlots.GetLastMinuteSlotsByCustomerId(CompanyId, App.Customer_ID);

                    foreach (var lastMinute in lastMinutes.result)
                    {
                        // Joins the opening to its employee by companyEmployeeId; only the first
                        // match is used if the employee list has repeats.
                        var employee = employees.result.FirstOrDefault(e => e.companyEmployeeId == lastMinute.companyEmployeeId);
                        // An opening of an employee the company no longer lists is left out.
                        if (employee == null)
                            continue;

                        CompanyEmployeeModel employeeModel = new CompanyEmployeeModel();
                        employeeModel.id = employee.id;
                        // companyUserId holds the employee id as a string; SlotFilter matches rows
                        // by comparing it with row.companyEmployeeId.ToString().
                        employeeModel.companyUserId = lastMinute.companyEmployeeId.ToString();
                        employeeModel.guid = employee.companyEmployeeId.ToString();
                        employeeModel.name = employee.name + ' ' + employee.lastName;
                        // Converted with ToLocalTime before MakeLastMinutes copies it into both
                        // date and startTime, so the rows, the sort and the filter's day
                        // comparison all use local time.
                        lastMinute.startsAt = lastMinute.startsAt.ToLocalTime();

                        // One entry is added per opening, not per employee, so one employee with
                        // several openings is added several times here.
                        EmployeeList.Add(employeeModel);

                        MakeLastMinutes(lastMinute, employee, company);

                    }

                    // Removes the repeats by full name, keeping the first entry for each name; for
                    // example, three openings for Ann Lee and one for Bo Kim give four entries,
                    // reduced here to two. A new collection is assigned, which raises the property
                    // change.
                    EmployeeList = new ObservableCollection<CompanyEmployeeModel>(EmployeeList.DistinctBy(item => item.name).ToList());
                }


                // sort the last minutes oncoming to now
                LastMinutesList = new ObservableCollection<LastMinutesListData>(LastMinutesList.OrderBy(x => x.date.Date + x.startTime.TimeOfDay));
                

                AllLastMinutes = LastMinutesList.ToList();
                // Shows the no-openings text exactly when the sorted list is empty.
                NoLastMinutesTextVisible = LastMinutesList.Count() > 0 ? false : true;
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }
            // Runs even after an exception is caught above, so the busy indicator never stays
            // on after a load.
            IsBusy = false;

        }

        /// <summary>
        /// Appends one row without sorting; LoadLastMinutesData sorts after all rows are added. The
        /// location is the street and the city joined by a space.
        /// </summary>
        void MakeLastMinutes(GetLastMinutesModel.Result lastMinute, GetEmployeesModel.Result employee, GetCompanyByIdOutput company)
        {

            LastMinutesListData row = new LastMinutesListData();
            {

                row.lastminuteId = lastMinute.id;
                row.companyEmployeeId = employee.companyEmployeeId;
                row.userName = employee.name + ' ' + employee.lastName;
                row.CompanyName = company.result.name;
                row.CompanyLocation = company.result.address.street + ' ' + company.result.address.city;
                row.date = lastMinute.startsAt;
                row.startTime = lastMinute.startsAt;

                LastMinutesList.Add(row);
            }

        }


        /// <summary>
        /// Books the given opening for the current customer and then always starts a reload,
        /// whether the booking succeeded, was refused or threw.
        /// </summary>
        public async Task SetReservations(int lastMinuteId)
        {

            IsBusy = true;

            try
            {

                CreateLastMinuteReservationInput createLastMinuteInput = new CreateLastMinuteReservationInput();
                {
                    createLastMinuteInput.customerId = App.Customer_ID;
                    createLastMinuteInput.lastMinuteId = lastMinuteId;
                }
                // There are three outcomes. On success the app navigates to the main tab page,
                // sends "ReservationSuccessful" and shows a confirmation. If success is false, it
                // shows the generic error. A null response shows the generic error and then
                // throws.
                var reservationResult = await _reservations.SetLastMinuteReservation(createLastMinuteInput);

                if (reservationResult != null)
                {
                    // A non-null response with success false shows the error alert and falls
                    // through to the refresh.
                    if (reservationResult.success)
                    {
                        //Go to appointments
                        await _navigation.NavigateAsync("MainTabPage");

                        //Send to list of all appoinments (completed)
                        MessagingCenter.Send<LastMinutesPageViewModel>(this, "ReservationSuccessful");
                        await Application.Current.MainPage.DisplayAlert(Resources["ReservationAlert_Heading"], Resources["ReservationAlert_Text"], "Ok");
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                    // The catch below chooses its alert by this exact message text, so a null
                    // response ends with two alerts: the generic error, then the slot-reserved
                    // one.
                    throw new Exception("Last-minute already Reserved");

                }

            }

            catch (Exception ex)
            {
                // Any other exception, including a failure of the booking call itself, gets the
                // generic error alert; every exception is logged.
                IsBusy = false;
                if (ex.Message == "Last-minute already Reserved")
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_SlotReserved"], "Ok");
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                }

                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }

            // Not awaited: the reload clears and refills the lists after this method has gone on,
            // including after a successful booking has already navigated away.
            RefreshSlots(this);

            IsBusy = false;

        }

        /// <summary>
        /// Set in the constructor and used only by SetReservations.
        /// </summary>
        private IReservations _reservations { get; }

        #region SlotFilter

        /// <summary>
        /// Filters the rows of the last load by employee and day. The checked employees are used,
        /// or all entries of EmployeeList when none are checked. A row is kept when its employee id
        /// matches and its day is on or after SelectedDate's day. For example, with SelectedDate 12
        /// May 15:00, a row on 12 May at 09:00 is kept, because only the days are compared.
        /// </summary>
        public async Task SlotFilter()
        {
            try
            {
                var SelectedEmployeeList = EmployeeList.Where(item => item.isChecked).ToList();



                // Drops the time, so the filter compares whole days only.
                DateTime date = SelectedDate.Date;

                var tempLastMinutes = AllLastMinutes.ToList();

                List<LastMinutesListData> matchingLastMinutes = new List<LastMinutesListData>();

                //Clear Lastminutes List
                LastMinutesList.Clear();

                // With no openings loaded, matchingLastMinutes stays empty and the "no openings" text is
                // shown.
                if (tempLastMinutes.Count > 0)
                {
                    if (SelectedEmployeeList.Count > 0)
                    {
                        SelectedEmployeeList.ForEach(employeeModel =>
                        {
                            // Search slot with selected employee
                            matchingLastMinutes.AddRange(tempLastMinutes.Where(slot => slot.companyEmployeeId.ToString() == employeeModel.companyUserId && slot.date.Date >= date));
                        });
                    }
                    else if (SelectedEmployeeList.Count == 0)
                    {
                        //Search all lastminutes

                        EmployeeList.ForEach(employeeModel =>
                        {
                            // Search slot with selected employee
                            matchingLastMinutes.AddRange(tempLastMinutes.Where(slot => slot.companyEmployeeId.ToString() == employeeModel.companyUserId && slot.date.Date >= date));
                        });
                    }
                }

                //After serching last minutes, order it to start now
                LastMinutesList = new ObservableCollection<LastMinutesListData>(matchingLastMinutes.OrderBy(x => x.date.Date + x.startTime.TimeOfDay));

                NoLastMinutesTextVisible = LastMinutesList.Count() > 0 ? false : true;
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, with no alert; since LastMinutesList has already
                // been cleared, the page may then show an empty list.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });

            }
        }

        #endregion

    }

}
