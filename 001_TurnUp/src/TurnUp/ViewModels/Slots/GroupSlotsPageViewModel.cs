/*
 * Shows the open seats of a grouped treatment, lets the user filter them by employee and day, and
 * books one. OnNavigatedTo, or a refresh through GetGroupTreatmentDetail, hands a list of
 * treatment rows to LoadTreatmentDetailsData. That method rebuilds EmployeeList and the sorted
 * GroupSlotsList and copies the result into AllGroupSlots. SlotFilter starts again from a copy of
 * AllGroupSlots each time, so filters never narrow an already filtered list. SetReservations books
 * a chosen slot and then reloads through RefreshSlots, which reuses the company and treatment of
 * the first loaded row stored in getTreatmentsDetail.
 */
using MoreLinq;
using Prism;
using Prism.Commands;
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
using TurnUp.Models.Treatments;
using TurnUp.Services.Interfaces;
using Xamarin.Forms;
using static TurnUp.Models.Treatments.GetTreatmentsModel;
using static TurnUp.Models.Treatments.GetAllNewTreatment;
using Microsoft.AppCenter.Crashes;

namespace TurnUp.ViewModels.Slots
{
    public class GroupSlotsPageViewModel : BaseViewModel, INavigationAware, INavigatedAware
    {
        private INavigationService _navigation;
        public string FavouriteCompanyId;
        public GetCompanyByIdOutput.Company CompanyModel;

        private ICompany _company { get; }
        private ITreatment _treatment { get; }
        private IReservations _reservations { get; }

        private  bool isRefreshing = false;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                isRefreshing = value;
                NotifyPropertyChanged(nameof(IsRefreshing));
            }
        }

        private ObservableCollection<CompanyEmployeeModel> employeeList;
        public ObservableCollection<CompanyEmployeeModel> EmployeeList
        {
            get { return employeeList; }
            set
            {
                employeeList = value;
                NotifyPropertyChanged(nameof(EmployeeList));
            }
        }

        private bool textVisible = false;
        public bool TextVisible
        {
            get { return textVisible; }
            set
            {
                textVisible = value;
                NotifyPropertyChanged(nameof(TextVisible));
            }
        }

        /// <summary>
        /// Starts at the current time; SlotFilter uses only its date part.
        /// </summary>
        private DateTime selectedDate = System.DateTime.Now;
        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set
            {
                selectedDate = value;
                NotifyPropertyChanged(nameof(SelectedDate));
            }
        }

        private string myInfo;
        public string MyInfo
        {
            get { return myInfo; }
            set
            {
                myInfo = value;
                NotifyPropertyChanged(nameof(MyInfo));
            }
        }

        /// <summary>
        /// These are the rows last loaded from navigation or from the server, and RefreshSlots
        /// reads its first row to know which company and treatment to fetch again.
        /// </summary>
        private List<GetTreatmentDetails.Result> getTreatmentsDetail;
        private int totalSeats;
        public int TotalSeats
        {
            get { return totalSeats; }
            set
            {
                totalSeats = value;
                NotifyPropertyChanged(nameof(TotalSeats));
            }
        }
        private int availableSeats;
        public int AvailableSeats
        {
            get { return availableSeats; }
            set
            {
                availableSeats = value;
                NotifyPropertyChanged(nameof(AvailableSeats));
            }
        }

        private  string companyName = "";
        public string CompanyName
        {
            get { return companyName; }
            set
            {
                companyName = value;
                NotifyPropertyChanged(nameof(CompanyName));
            }
        }

        private  string companyCategory;
        public string CompanyCategory
        {
            get { return companyCategory; }
            set
            {
                companyCategory = value;
                NotifyPropertyChanged(nameof(CompanyCategory));
            }
        }

        private  string employeeName = "";
        public string EmployeeName
        {
            get { return employeeName; }
            set
            {
                employeeName = value;
                NotifyPropertyChanged(nameof(EmployeeName));
            }
        }

        private string companyLocation = "";
        public string CompanyLocation
        {
            get { return companyLocation; }
            set
            {
                companyLocation = value;
                NotifyPropertyChanged(nameof(CompanyLocation));
            }
        }

        private string companyPhone = "";
        public string CompanyPhone
        {
            get { return companyPhone; }
            set
            {
                companyPhone = value;
                NotifyPropertyChanged(nameof(CompanyPhone));
            }
        }

        private bool submitBtnEnabled = false;
        public bool SubmitBtnEnabled
        {
            get { return submitBtnEnabled; }
            set
            {
                submitBtnEnabled = value;
                NotifyPropertyChanged(nameof(SubmitBtnEnabled));
            }
        }

        private bool calenderIsBusy = false;
        public bool CalenderIsBusy
        {
            get { return calenderIsBusy; }
            set
            {
                calenderIsBusy = value;
                NotifyPropertyChanged(nameof(CalenderIsBusy));
            }
        }

        public int  Current_month = DateTime.Now.Month;
        private bool isFavouriteCompany = false;
        private bool notFavouriteCompany = false;
        private bool isNotificationOn = false;
        private bool noGroupSlotsTextVisible = false;

        public bool IsNotificationOn
        {
            get { return isNotificationOn; }
            set
            {
                isNotificationOn = value;
                NotifyPropertyChanged(nameof(IsNotificationOn));
            }
        }

        public bool IsFavouriteCompany
        {
            get { return isFavouriteCompany; }
            set
            {
                isFavouriteCompany = value;
                NotifyPropertyChanged(nameof(IsFavouriteCompany));
            }
        }

        public bool NotFavouriteCompany
        {
            get { return notFavouriteCompany; }
            set
            {
                notFavouriteCompany = value;
                NotifyPropertyChanged(nameof(NotFavouriteCompany));
            }
        }

        public Command RefreshSlotsCommand { get; set; }

        public Command GoBackCommand { get; set; }

        public Command LoadMoreCommand { get; set; }

        GetTreatmentsModel.Result selectedTreatMent;
        public GetTreatmentsModel.Result SelectedTreatMent
        {
            get { return selectedTreatMent; }
            set
            {
                selectedTreatMent = value;
                // Any non-null treatment enables the submit button, and setting it back to null
                // disables it.
                SubmitBtnEnabled = selectedTreatMent == null ? false : true;
                NotifyPropertyChanged(nameof(SelectedTreatMent));
            }
        }

        private ObservableCollection<GetAllNewTreatment.Result> treatmentList;
        public ObservableCollection<GetAllNewTreatment.Result> TreatmentList
        {
            get { return treatmentList; }
            set
            {
                treatmentList = value;
                NotifyPropertyChanged(nameof(TreatmentList));
            }
        }

        private ObservableCollection<GroupSlotsListData> groupSlotsList;
        public ObservableCollection<GroupSlotsListData> GroupSlotsList
        {
            get { return groupSlotsList; }
            set
            {
                groupSlotsList = value;
                NotifyPropertyChanged(nameof(GroupSlotsList));
            }
        }

        /// <summary>
        /// Holds the sorted copy of every open slot, set in the constructor and by
        /// LoadTreatmentDetailsData; SlotFilter filters a fresh copy of it, so GroupSlotsList can
        /// be narrowed and widened again.
        /// </summary>
        private List<GroupSlotsListData> AllGroupSlots;
        public bool NoGroupSlotsTextVisible
        {
            get { return noGroupSlotsTextVisible; }
            set
            {
                noGroupSlotsTextVisible = value;
                NotifyPropertyChanged(nameof(NoGroupSlotsTextVisible));
            }
        }


        public bool MonthFlag = true;
        public bool SelectChange = false;
        public bool FirstSelectChange = false;

        /// <summary>
        /// Books one seat for the customer in App.Customer_ID on the given slot and reports the
        /// outcome with alerts. The reload at the end runs after success, after failure and after a
        /// caught exception alike.
        /// </summary>
        public async Task SetReservations(DateTime date, DateTime startTime, DateTime endTime, string companyUserTreatmentId)
        {

            IsBusy = true;
            try
            {
                // A new reservation is sent as not cancelled and with cancel notifications
                // switched on.
                CreateReservationInput reservationInput = new CreateReservationInput();
                reservationInput.isCancelled = false;
                reservationInput.isCancelNotificationEnabled = true;
                reservationInput.date = date;
                reservationInput.startTime = startTime;
                reservationInput.endTime = endTime;
                reservationInput.companyUserTreatmentId = companyUserTreatmentId;
                reservationInput.customerId = App.Customer_ID;
                var result = await _reservations.SetNewReservations(reservationInput);
                if (result != null)
                {
                    // When the call returns a result whose success is false, the error alert is
                    // shown.
                    if (result.success)
                    {
                        // On success the page moves to MainTabPage before the
                        // ReservationSuccessful message is sent and the confirmation alert is
                        // shown.
                        await _navigation.NavigateAsync("MainTabPage");
                        MessagingCenter.Send(this, "ReservationSuccessful");
                        await Application.Current.MainPage.DisplayAlert(Resources["ReservationAlert_Heading"],
                                 Resources["ReservationAlert_Text"], "Ok");

                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                }

            }
            catch (Exception ex)
            {
                // The exception message decides the alert: only the exact text "Reservation
                // already Reserved" gets the slot-taken text and any other failure gets the
                // generic one. Every caught error is also sent to crash reporting along with its
                // message.
                IsBusy = false;
                if (ex.Message == "Reservation already Reserved")
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_SlotReserved"], "Ok");
                }
               else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                }
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }

            // RefreshSlots is async void and is not awaited, so this method can return while the
            // reload is still running.
            RefreshSlots(this);
            IsBusy = false;
        }

        public GroupSlotsPageViewModel(INavigationService navigationService, ICompany company, IReservations reservations, ITreatment treatment)
        {
            RefreshSlotsCommand = new Command(RefreshSlots);
            EmployeeList = new ObservableCollection<CompanyEmployeeModel>();
            GroupSlotsList = new ObservableCollection<GroupSlotsListData>();
            AllGroupSlots = new List<GroupSlotsListData>();
            _navigation = navigationService;
            _company = company;
            _reservations = reservations;
            _treatment = treatment;
            GoBackCommand = new Command(goBack);
            MyInfo = Local.Local.MyInfo;

            // Subscribes this instance to "Reload_Slots" from any sender, and the handler only
            // sets IsBusy on and then off again.
            MessagingCenter.Subscribe<object>(this, "Reload_Slots", async (obj) =>
            {
                IsBusy = true;
                IsBusy = false;
            }, null);

        }

        /// <summary>
        /// Fetches again using the company id and treatment id of the first row last loaded, and
        /// skips the fetch when nothing is loaded. IsRefreshing is cleared either way, so a refresh
        /// bound to it ends.
        /// </summary>
        private async void RefreshSlots(object obj)
        {
            if (getTreatmentsDetail != null && getTreatmentsDetail.Count > 0)
            {
                await GetGroupTreatmentDetail(getTreatmentsDetail[0].companyUser.companyId, getTreatmentsDetail[0].treatmentId);
            }
            
            IsRefreshing = false;
        }

        public int SlotsId = 0;

        /// <summary>
        /// Deletes every cached GetAllOpenSlotsModel.Result row from the app's SQLite connection
        /// before going back with empty parameters, so that table is empty when the previous page
        /// shows again.
        /// </summary>
        private async void goBack(object obj)
        {
            (Application.Current as App).SQLiteConnection.DeleteAll<GetAllOpenSlotsModel.Result>();
            NavigationParameters param = new NavigationParameters();
            await _navigation.GoBackAsync(param);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // The rows arrive under the key "groupslot"; when the value is null nothing is loaded
            // and the lists keep their contents.
            getTreatmentsDetail = parameters.GetValue<List<GetTreatmentDetails.Result>>("groupslot");
            if (getTreatmentsDetail != null)
                await LoadTreatmentDetailsData(getTreatmentsDetail);
        }

        /// <summary>
        /// Fetches the grouped rows for one treatment and company and rebuilds the lists from them.
        /// The stored getTreatmentsDetail is replaced with the new result, so the next refresh uses
        /// its first row. Any error, including a null response, is only logged to crash reporting
        /// with no alert, and IsBusy is cleared afterwards.
        /// </summary>
        public async Task GetGroupTreatmentDetail(int CompanyID, string treatmentId)
        {
            IsBusy = true;

            try
            {
                GetTreatmentDetails getTreatments = await _treatment.GetGroupedTreatments(treatmentId, CompanyID);
                getTreatmentsDetail = getTreatments.result;
                if (getTreatmentsDetail != null)
                    await LoadTreatmentDetailsData(getTreatmentsDetail);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Every row adds its employee, but a row becomes a slot only when its reservation count
        /// differs from numberOfSeats, so full sessions are left out of the slot list.
        /// </summary>
        private async Task LoadTreatmentDetailsData(List<GetTreatmentDetails.Result> getTreatmentsDetail)
        {
            // The collections are emptied first, so a reload never mixes old and new slots.
            GroupSlotsList.Clear();
            EmployeeList.Clear();
            AllGroupSlots.Clear();
            IsBusy = true;
            try
            {
                if (getTreatmentsDetail != null)
                {
                    foreach (var row in getTreatmentsDetail)
                    {
                        CompanyEmployeeModel employee = new CompanyEmployeeModel();
                        employee.id = row.companyUser.user.id;
                        employee.companyUserId = row.companyUserId;
                        employee.guid = row.companyUser.user.guid;
                        employee.name = row.companyUser.user.name;
                        EmployeeList.Add(employee);

                        if (row.numberOfSeats != row.reservations.Count())
                            MakeGroupSlots(row);
                    }

                    // DistinctBy keeps the first employee of each name, so a later row with the
                    // same name but another companyUserId gets no entry of its own. SlotFilter
                    // only matches companyUserIds that are present in this list.
                    EmployeeList = new ObservableCollection<CompanyEmployeeModel>(EmployeeList.DistinctBy(item => item.name).ToList());
                }

                // Because date and startTime are separate values, slots sort by the calendar day
                // plus the time of day of startTime. A slot at 09:30 comes after every slot of the
                // previous day and before one at 14:00 on the same day.
                GroupSlotsList = new ObservableCollection<GroupSlotsListData>(GroupSlotsList.OrderBy(x => x.date.Date + x.startTime.TimeOfDay));
                // The snapshot is taken after sorting, so SlotFilter starts from an ordered full
                // list.
                AllGroupSlots = GroupSlotsList.ToList();
                NoGroupSlotsTextVisible = GroupSlotsList.Count() > 0 ? false : true;
            }
            catch (Exception ex)
            {
                // If a row fails partway, the slots and employees added before it stay in the
                // lists unsorted. AllGroupSlots stays empty, so a later SlotFilter finds nothing.
                await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }
            IsBusy = false;
        }

        /// <summary>
        /// Turns one row into a display slot with seat texts built from the counts. For example, 10
        /// seats and 3 reservations give "7 " followed by the localized remaining word, and a total
        /// text of the localized group word followed by " 10". The location joins street and city
        /// with no separator.
        /// </summary>
        private void MakeGroupSlots(GetTreatmentDetails.Result row)
        {
            GroupSlotsListData slot = new GroupSlotsListData();
            slot.companyUserId = row.companyUserId;
            slot.userName = row.companyUser.user.name;
            slot.availableSeats = (row.numberOfSeats - row.reservations.Count()).ToString() + " " + Local.Local.remaining;
            slot.totalNoOfSeats = Local.Local.group + " " + row.numberOfSeats.ToString();
            slot.CompanyName = row.companyUser.company.name;
            slot.CompanyLocation = row.companyUser.company.address.street + row.companyUser.company.address.city;
            slot.date = row.date;
            slot.startTime = row.startTime;
            slot.endTime = row.endTime;
            slot.companyUserTreatmentId = row.id;
            GroupSlotsList.Add(slot);
        }

        /// <summary>
        /// Rebuilds GroupSlotsList from AllGroupSlots, keeping slots on or after the selected day
        /// for the checked employees, or for every listed employee when none is checked. A slot one
        /// day before SelectedDate is dropped even if its employee is checked, and the time part of
        /// SelectedDate is ignored.
        /// </summary>
        public async Task SlotFilter()
        {
            try
            {

                List<CompanyEmployeeModel> SelectedEmployeeList = EmployeeList.Where(item => item.isChecked == true).ToList();
                DateTime date = SelectedDate.Date;

                List<GroupSlotsListData> tempGroupSlots = AllGroupSlots.ToList(); 
                List<GroupSlotsListData> matchingSlots = new List<GroupSlotsListData>();
                // Because the list is cleared before filtering, an exception below leaves the page
                // showing no slots.
                GroupSlotsList.Clear();

                if (tempGroupSlots.Count > 0)
                {
                    // Slots are gathered one employee at a time, so matchingSlots is grouped by
                    // employee until the sort below puts it back in time order.
                    if (SelectedEmployeeList.Count > 0)
                    {
                        SelectedEmployeeList.ForEach((employeeModel) => {
                            matchingSlots.AddRange(tempGroupSlots.Where(slot => slot.companyUserId == employeeModel.companyUserId && slot.date.Date >= date));
                        });
                    }
                    else if (SelectedEmployeeList.Count == 0)
                    {
                        EmployeeList.ForEach((employeeModel) => {
                            matchingSlots.AddRange(tempGroupSlots.Where(slot => slot.companyUserId == employeeModel.companyUserId && slot.date.Date >= date));
                        });
                    }
                }

                GroupSlotsList = new ObservableCollection<GroupSlotsListData>(matchingSlots.OrderBy(x => x.date.Date + x.startTime.TimeOfDay));
                // An empty result, which includes the case where nothing was loaded, shows the
                // no-slots text.
                NoGroupSlotsTextVisible = GroupSlotsList.Count() > 0 ? false : true;
            }
            catch (Exception ex)
            {
                // Errors here are only logged, and no alert is shown.
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }
        }
    }
}
