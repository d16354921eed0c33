/*
 * Hosts a Syncfusion month calendar, built in code and added to calanderGrid, and passes taps,
 * month navigation, employee filter changes and slot taps to CalendarPageViewModel. After each
 * async view model call that can change them, the page copies the view model's BlackoutDates back
 * onto the calendar. The view model's isMonthChangeInProgress flag stops a second month load from
 * starting while one is running, and date taps are ignored during a load. A "RefreshCalander"
 * message also reapplies the blackout dates. Leaving the page deletes every cached
 * GetAllOpenSlotsModel.Result row from the app's SQLite connection.
 */
using System;
using Xamarin.Essentials;
using System.Linq;
using TurnUp.Models.Slots;
using TurnUp.ViewModels.Slots;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfAutoComplete.XForms;
using Syncfusion.SfCalendar.XForms;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using TurnUp.Helpers;
using TurnUp.Models.LocalModels;
using TurnUp.Models.CompanyModel;
using System.Globalization;
using System.Collections.ObjectModel;

namespace TurnUp.Views.Slots
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : ContentPage
    {
        /// <summary>
        /// Set by the constructor and replaced whenever BindingContext changes, so handlers see
        /// whichever view model was bound last.
        /// </summary>
        CalendarPageViewModel ViewModel;
        /// <summary>
        /// The constructor replaces this instance, and only that replacement gets the settings,
        /// handlers and grid placement.
        /// </summary>
        SfCalendar calendar = new SfCalendar();
        public CalendarPage(CalendarPageViewModel vm)
        {
            // The locale is picked by substring: a code containing "en" gives en-US, one
            // containing "fr" gives fr-FR, and anything else gives nl-NL. For example, "FR-BE"
            // lowercases to "fr-be" and becomes fr-FR.
            string lang_code = App.CurrentLanguage.ToLower();
            InitializeComponent();
            BindableLayout.SetItemTemplate(openSlotList, new DataTemplate(CreateSlotView));
            BindableLayout.SetItemTemplate(employeeList, CreateCompanyEmployeeTemplate());

            calendar = new SfCalendar
            {
                Locale = lang_code.Contains("en") ? new CultureInfo("en-US") : lang_code.Contains("fr") ? new CultureInfo("fr-FR") : new CultureInfo("nl-NL")
            };
            // Assigned before the style setup hooks events, because the month-changed handler
            // dereferences ViewModel.
            ViewModel = vm;
            initializeCalanderStyle();
            LoadCalanderBlackOutDates();
        }

        /// <summary>
        /// If any line throws, the settings after it are not applied and nothing is reported.
        /// </summary>
        void initializeCalanderStyle()
        {
            try
            {
                calendar.EnableDatesInPast = false;
                // Together with EnableDatesInPast = false, this makes local midnight today the
                // earliest day that can be chosen.
                calendar.MinDate = System.DateTime.Now.Date;
                calendar.FirstDayofWeek = (int)DayOfWeek.Monday;
                calendar.BlackoutDatesViewMode = BlackoutDatesViewMode.Normal;
                calendar.OnCalendarTapped += Calendar_OnCalendarTapped;
                calendar.MonthChanged += Calendar_MonthChanged;
                calanderGrid.Children.Add(calendar);
                calendar.SelectionMode = Syncfusion.SfCalendar.XForms.SelectionMode.SingleSelection;
                calendar.ShowInlineEvents = false;
                calendar.ToggleDaySelection = false;
                calendar.ViewMode = ViewMode.MonthView;
                calendar.MonthViewSettings.BlackoutColor = Color.FromHex("#ababad");
                calendar.MonthViewSettings.BorderColor = Color.Transparent;
                calendar.MonthViewSettings.CellGridOptions = CellGridOptions.Both;
                calendar.MonthViewSettings.DateSelectionColor = Color.FromHex("#E9EBEF");
                calendar.MonthViewSettings.SelectionRadius = 0;
                calendar.MonthViewSettings.SelectionShape = SelectionShape.Fill;
                calendar.MonthViewSettings.TodayBorderColor = Color.Transparent;
                calendar.MonthViewSettings.TodaySelectionBackgroundColor = Color.FromHex("#E9EBEF");
            }
            catch (Exception)
            {
            }
        }

        async void Calendar_MonthChanged(object sender, MonthChangedEventArgs e)
        {
            // Returns at once while a load is running, so overlapping MonthChanged events trigger
            // only one fetch.
            if (ViewModel.isMonthChangeInProgress == true)
                return;
            ViewModel.isMonthChangeInProgress = true;

            SfCalendar changedCalendar = sender as SfCalendar;
            DateTime displayDate = changedCalendar.DisplayDate;
            var list = changedCalendar.VisibleDates;
            // VisibleDates includes the spill-over days of the neighbouring months, so these
            // bounds cover the whole grid. The fetch below covers DisplayDate up to the day before
            // the same date next month; for a DisplayDate of 1 March that is 1 to 31 March.
            ViewModel.selectedmonthStartDate = list.FirstOrDefault();
            ViewModel.selectedmonthEndDate = list.LastOrDefault();
            await ViewModel.monthChangedAsync(displayDate, displayDate.AddMonths(1).AddDays(-1));
            // Blackout dates are applied only after the awaited load, so they match the newly
            // shown month.
            calendar.BlackoutDates = ViewModel.BlackoutDates;
            ViewModel.isMonthChangeInProgress = false;
            this.IsBusy = false;
        }

        void LoadCalanderBlackOutDates()
        {
            // The callback reads ViewModel when the message arrives, so it uses whichever view
            // model is bound at that time.
            MessagingCenter.Subscribe<Application>(Xamarin.Forms.Application.Current, "RefreshCalander",
                (sender) =>
                {
                    if (ViewModel != null)
                    {
                        calendar.BlackoutDates = ViewModel.BlackoutDates;
                    }
                });
        }

        async void Calendar_OnCalendarTapped(object sender, CalendarTappedEventArgs e)
        {
            try
            {
                if (ViewModel != null)
                { 
                    // Taps during a month load are dropped, so the selection cannot be computed
                    // against a half-loaded month.
                    if(ViewModel.isMonthChangeInProgress == true)
                        return;

                    ViewModel.SelectedDate = e.DateTime;
                    // In a .NET custom format, "/" becomes the current culture's date separator,
                    // so the slashes are not guaranteed.
                    ViewModel.SelectedDateOnView = e.DateTime.Date.ToString("dd/MM/yyyy");
                    // Passes a copy of the selected employees, so later checkbox changes do not
                    // alter the list during the await.
                    await ViewModel.onCalendarDateSelectionAsync(ViewModel.SelectedEmployeeList.ToList());
                }

            }
            catch (Exception ex)
            {
                // Reports the error to App Center and clears the busy flag, which would otherwise
                // stay set after the failure.
                Crashes.TrackError(ex);
                ViewModel.IsBusy = false;
            }
        }

        protected override void OnDisappearing()
        {
            // Clears the locally cached open slots, so the next visit does not show stale rows.
            base.OnDisappearing();
            ((App)Application.Current).SQLiteConnection.DeleteAll<TurnUp.Models.OpenSlotsModel.GetAllOpenSlotsModel.Result>();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The "as" cast leaves ViewModel null if the context is some other type; the tap and
            // reservation handlers check for that.
            this.ViewModel = this.BindingContext as CalendarPageViewModel;
        }


        /// <summary>
        /// Switches from the open-slot frame back to the calendar, then reloads the data and the
        /// last-minute slots in order.
        /// </summary>
        async void Calander_back_clicked(object sender, EventArgs e)
        {
            this.IsBusy = true;
            ViewModel.CalendarVisibility = true;
            ViewModel.OpenSlotFrame = false;
            await ViewModel.LoadData();
            await ViewModel.LoadComapnyLastMinutesSlots();
            this.IsBusy = false;
        }

        async void CreateReservation(Object sender, EventArgs e)
        {
            if (ViewModel != null)
            {
                var model = (sender as BindableObject).BindingContext as TurnUp.Models.Slots.VariableSlotsListData;
                if (model!=null)
                {
                    // A timer string of exactly "00:00:00" counts as expired, and no reservation
                    // is made.
                    if(model.Timer== "00:00:00")
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Reservation expired", "Ok");
                    }
                    else
                    {
                        // The start is tagged Utc and the end Unspecified. Both keep the same
                        // ticks (date plus time of day), and only Kind differs.
                        var startTime = DateTime.SpecifyKind(model.date + model.startTime, DateTimeKind.Utc);
                        var endTime = DateTime.SpecifyKind(model.date + model.endTime, DateTimeKind.Unspecified);
                        ViewModel.SetReservations(startTime, endTime, model.treatmentId);
                    }

                }
            }
        }

        async void OpenSlotReservation(Object sender, EventArgs e)
        {
            if (ViewModel != null)
            {
                var model = (sender as BindableObject).BindingContext as TurnUp.Models.LocalModels.VariableSlotsListData;
                if (model!=null)
                {
                   
                    // Expiry is checked only for today's slots. At 14:30, a slot starting at 14:00
                    // today triggers the alert, while tomorrow's slots are never checked.
                    if(model.date==DateTime.Now.Date)
                    {
                        if (model.startsAt < DateTime.Now.TimeOfDay)
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", "Reservation expired", "Ok");
                            return;
                        }
                    }

                    var startTime = DateTime.SpecifyKind(model.date + model.startsAt, DateTimeKind.Unspecified);
                    var endTime = DateTime.SpecifyKind(model.date + model.expiresAt, DateTimeKind.Unspecified);
                    // Shows the open-slot frame and hides the calendar before the reservation call
                    // is awaited.
                    ViewModel.OpenSlotFrame = true;
                    ViewModel.CalendarVisibility = false;
                    await ViewModel.SetReservations(startTime, endTime, model.treatmentId);


                }

            }
        }

        void FilterIcon_Clicked(object sender, EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }


        async void companyEmployee_selected(object sender, EventArgs e)
        {
            // Hides the calendar while the filter reloads. It is shown again only after the new
            // blackout dates are applied and the drawer is closed.
            ViewModel.CalendarVisibility = false;
            CompanyEmployeeModel companyEmployeeModel = (sender as BindableObject).BindingContext as CompanyEmployeeModel;
            await ViewModel.CompanyEmployeeSelectedFilter(ViewModel.SelectedEmployeeList.ToList());
            calendar.BlackoutDates = ViewModel.BlackoutDates;
            navigationDrawer.ToggleDrawer();
            ViewModel.CalendarVisibility = true;
        }

        void SfCheckBox_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            CompanyEmployeeModel employeeModel = (sender as Syncfusion.XForms.Buttons.SfCheckBox).BindingContext as CompanyEmployeeModel;
            // IsChecked is nullable. A null (indeterminate) state matches neither branch, so the
            // flag is unchanged, but the selection is still rebuilt.
            if (e.IsChecked ?? false)
            {
                (ViewModel.EmployeeList.Where(item => item.companyUserId == employeeModel.companyUserId).ToList()).FirstOrDefault().isChecked = true;
            }
            else if (e.IsChecked == false)
            {
                (ViewModel.EmployeeList.Where(item => item.companyUserId == employeeModel.companyUserId).ToList()).FirstOrDefault().isChecked = false;
            }
            // Rebuilds the selection as a new collection of checked employees. The date-tap and
            // filter handlers read this collection.
            ViewModel.SelectedEmployeeList = new ObservableCollection<CompanyEmployeeModel>(ViewModel.EmployeeList.Where(item => item.isChecked == true));
        }
    }
}
