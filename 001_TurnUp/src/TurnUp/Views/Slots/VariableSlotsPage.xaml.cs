/*
 * Code-behind for a Xamarin.Forms page that shows a Syncfusion month calendar of bookable days
 * next to lists of open and last-minute slots, with a drawer for filtering by employee. The
 * constructor builds the item templates and creates a calendar whose locale follows the app
 * language. It then styles the calendar, places it in calanderGrid and subscribes to a
 * blackout-refresh message. Calendar taps, month changes and employee filter changes each pass
 * their work to the view model and then copy its BlackoutDates back onto the calendar. While a
 * month change is loading, the view model's isMonthChangeInProgress flag makes both calendar
 * handlers ignore further month changes and taps.
 */
using Microsoft.AppCenter.Crashes;
using Prism;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.OpenSlotsModel;
using TurnUp.ViewModels.Slots;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VariableSlotsPage : ContentPage, IDestructible
    {
        /// <summary>
        /// Starts as the constructor argument and is replaced whenever BindingContext changes;
        /// every handler reads it.
        /// </summary>
        VariableSlotsPageViewModel ViewModel;
        /// <summary>
        /// The constructor assigns the localized instance, and that instance is the one added to
        /// the layout and wired to the handlers.
        /// </summary>
        SfCalendar calendar = new SfCalendar();

        public VariableSlotsPage(VariableSlotsPageViewModel vm)
        {
            // Lowercased so the substring checks below do not depend on the casing of the language
            // code.
            string language = App.CurrentLanguage.ToLower();

            InitializeComponent();
            lastMinuteList.ItemTemplate = new DataTemplate(LoadLastMinuteDataTemplate);
            lastMinuteList.LoadMoreTemplate = new DataTemplate(new LoadMoreTemplate().LoadDataTemplate);
            BindableLayout.SetItemTemplate(openSlotList, new DataTemplate(LoadDataTemplate));
            BindableLayout.SetItemTemplate(employeeList, EmployeeItemTemplate());

            SfCalendar sfcalendar = new SfCalendar();
            // Substring match: "en-gb" gives en-US, "fr-be" gives fr-FR, and any other code, such
            // as "de", falls through to nl-NL.
            if (language.Contains("en"))
            {
                sfcalendar.Locale = new CultureInfo("en-US");
            }
            else if (language.Contains("fr"))
            {
                sfcalendar.Locale = new CultureInfo("fr-FR");
            }
            else
                sfcalendar.Locale = new CultureInfo("nl-NL");

            calendar = sfcalendar;
            ViewModel = vm;
            // Must run after calendar is assigned, because it hooks the handlers on this instance
            // and adds it to calanderGrid.
            initializeCalanderStyle();

            LoadCalanderBlackOutDates();
        }

        private void initializeCalanderStyle()
        {
            try
            {
                // Together with MinDate set to today, this keeps days before today from being
                // selected.
                calendar.EnableDatesInPast = false;
                calendar.MinDate = DateTime.Now.Date;
                calendar.FirstDayofWeek = (int)DayOfWeek.Monday;
                calendar.BlackoutDatesViewMode = BlackoutDatesViewMode.Block;
                calendar.OnCalendarTapped += Calendar_OnCalendarTapped;
                calendar.MonthChanged += Calendar_MonthChanged;

                // The control is placed in the layout here, and the remaining settings are applied
                // to it once it is in the grid.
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
                calendar.MonthViewSettings.SelectionShape = Syncfusion.SfCalendar.XForms.SelectionShape.Circle;
                calendar.MonthViewSettings.TodayBorderColor = Color.Transparent;
                calendar.MonthViewSettings.TodaySelectionBackgroundColor = Color.FromHex("#E9EBEF");
            }
            catch (Exception ex)
            {
            }
        }

        private async void Calendar_MonthChanged(object sender, MonthChangedEventArgs e)
        {
            // Ignores a month change that arrives while the previous one is still loading.
            if (ViewModel.isMonthChangeInProgress)
                return;

            ViewModel.isMonthChangeInProgress = true;
            SfCalendar changedCalendar = sender as SfCalendar;
            DateTime displayDate = changedCalendar.DisplayDate;
            var list = changedCalendar.VisibleDates;
            // VisibleDates spans the whole month grid, including leading and trailing days of
            // adjacent months, so the requested range can start before the 1st and end after the
            // last day. It starts no later than today, so the last-minute list (the next 24 hours)
            // still has its slots when another month is shown.
            ViewModel.selectedmonthStartDate = list.FirstOrDefault() > DateTime.Today ? DateTime.Today : list.FirstOrDefault();
            // The range ends at the last visible cell, which can be a trailing day of the next
            // month.
            ViewModel.selectedmonthEndDate = list.LastOrDefault();
            await ViewModel.monthChangedAsync();
            // Blackout dates are copied only after the load finishes, so the calendar blocks days
            // according to the new range.
            calendar.BlackoutDates = ViewModel.BlackoutDates;
            ViewModel.isMonthChangeInProgress = false;
            IsBusy = false;
        }

        /// <summary>
        /// Lets other parts of the app push a blackout refresh through the "RefreshCalander"
        /// message; the subscription is this page's and is removed when the page is destroyed.
        /// </summary>
        private void LoadCalanderBlackOutDates()
        {
            MessagingCenter.Subscribe<Xamarin.Forms.Application>(this, "RefreshCalander", (sender) =>
            {
                if (ViewModel != null)
                {
                    calendar.BlackoutDates = ViewModel.BlackoutDates;
                }
            });
        }

        private async void Calendar_OnCalendarTapped(object sender, CalendarTappedEventArgs e)
        {
            try
            {
                if (ViewModel != null)
                {
                    if (ViewModel.isMonthChangeInProgress)
                        return;

                    // SelectedDateOnView shows a two-digit day and month and a four-digit year,
                    // for example "05/03/" followed by the year for the fifth of March.
                    ViewModel.SelectedDate = e.DateTime;
                    ViewModel.SelectedDateOnView = e.DateTime.Date.ToString("dd/MM/yyyy");

                    // Passes a snapshot of the currently selected employees, so the load uses the
                    // filter as it stood at tap time.
                    await ViewModel.onCalendarDateSelectionAsync(ViewModel.SelectedEmployeeList.ToList());
                }
            }
            catch (Exception ex)
            {
                // The error is reported to App Center, and the busy flag is cleared so the page
                // does not stay in a loading state.
                Crashes.TrackError(ex);
                ViewModel.IsBusy = false;
            }
        }

        protected override void OnDisappearing()
        {
            // On leaving the page, the open-slot rows cached in the local SQLite table are
            // removed, so the next visit starts with an empty table.
            base.OnDisappearing();
            (Xamarin.Forms.Application.Current as App).SQLiteConnection.DeleteAll<GetAllOpenSlotsModel.Result>();
        }

        public void Destroy()
        {
            // Prism calls Destroy through IDestructible, and this removes the subscription made in
            // LoadCalanderBlackOutDates.
            MessagingCenter.Unsubscribe<Xamarin.Forms.Application>(this, "RefreshCalander");
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The as-cast gives null for any other context type, which the null checks in several
            // handlers guard against.
            ViewModel = BindingContext as VariableSlotsPageViewModel;
        }

        private async void Calander_back_clicked(object sender, EventArgs e)
        {
            // Returns from the open-slot frame to the calendar view and reloads both the slot data
            // and the last-minute slots.
            IsBusy = true;
            ViewModel.CalendarVisibility = true;
            ViewModel.OpenSlotFrame = false;
            await ViewModel.LoadData();
            await ViewModel.LoadComapnyLastMinutesSlots();
            IsBusy = false;
        }

        private async void CreateReservation(object sender, EventArgs e)
        {
            if (ViewModel != null)
            {
                var model = (sender as BindableObject).BindingContext as Models.Slots.VariableSlotsListData;
                if (model != null)
                {
                    // A countdown of "00:00:00" is treated as an expired slot, and no reservation
                    // is set.
                    if (model.Timer == "00:00:00")
                    {
                        await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Reservation expired", "Ok");
                    }
                    else
                    {
                        // Start and end add time-of-day offsets to the slot's date. For example, a
                        // date at midnight plus 09:30 gives 09:30 on that day, with Kind left
                        // Unspecified.
                        DateTime StartTime = DateTime.SpecifyKind(model.date + model.startTime, DateTimeKind.Unspecified);
                        DateTime EndTime = DateTime.SpecifyKind(model.date + model.endTime, DateTimeKind.Unspecified);
                        DateTime Date = DateTime.SpecifyKind(model.date, DateTimeKind.Unspecified);
                        ViewModel.SetReservations(Date, StartTime, EndTime, model.companyUserTreatmentId);
                    }
                }
            }
        }

        private async void OpenSlotReservation(object sender, EventArgs e)
        {
            if (ViewModel != null)
            {
                var model = (sender as BindableObject).BindingContext as Models.LocalModels.VariableSlotsListData;
                if (model != null)
                {
                    // Expiry is checked only for today's slots: if the start time has already
                    // passed, the user is alerted and nothing else happens, while future dates go
                    // straight through.
                    if (model.date == DateTime.Now.Date)
                    {
                        if (model.startsAt < DateTime.Now.TimeOfDay)
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Reservation expired", "Ok");
                            return;
                        }

                    }
                    DateTime StartTime = DateTime.SpecifyKind(model.date + model.startsAt, DateTimeKind.Unspecified);
                    DateTime EndTime = DateTime.SpecifyKind(model.date + model.expiresAt, DateTimeKind.Unspecified);
                    DateTime Date = DateTime.SpecifyKind(model.date, DateTimeKind.Unspecified);
                    // The open-slot frame is shown and the calendar hidden before the reservation
                    // data is awaited.
                    ViewModel.OpenSlotFrame = true;
                    ViewModel.CalendarVisibility = false;
                    await ViewModel.SetReservations(Date, StartTime, EndTime, model.companyUserTreatmentId);
                }
            }
        }

        private void FilterIcon_Clicked(object sender, EventArgs e)
        {
            // Opens or closes the employee filter drawer.
            navigationDrawer.ToggleDrawer();
        }

        private async void companyEmployee_selected(object sender, EventArgs e)
        {
            ViewModel.CalendarVisibility = false;
            var companyEmployeeModel = (sender as BindableObject).BindingContext as CompanyEmployeeModel;
            // Uses SelectedEmployeeList, which the checkbox handler keeps current. The calendar is
            // hidden while the filter runs and its blackouts are refreshed before it is shown
            // again.
            await ViewModel.CompanyEmployeeSelectedFilter(ViewModel.SelectedEmployeeList.ToList());
            calendar.BlackoutDates = ViewModel.BlackoutDates;
            navigationDrawer.ToggleDrawer();
            ViewModel.CalendarVisibility = true;
        }

        private void SfCheckBox_StateChanged(object sender, StateChangedEventArgs e)
        {
            var employeeModel = (((sender as SfCheckBox).BindingContext) as CompanyEmployeeModel);

            if (e.IsChecked == true)
            {
                // Finds the employee by companyUserId in EmployeeList, taking the first match, and
                // marks it as checked.
                var model = ViewModel.EmployeeList.Where(item => item.companyUserId == employeeModel.companyUserId).ToList().FirstOrDefault();
                model.isChecked = true;
            }
            else if (e.IsChecked == false)
            {
                var model = ViewModel.EmployeeList.Where(item => item.companyUserId == employeeModel.companyUserId).ToList().FirstOrDefault();
                model.isChecked = false;
            }

            // Rebuilds the selection from all checked employees each time, replacing the
            // collection instead of changing it. For example, with three employees of which two
            // are checked, the result is a new collection holding those two.
            ViewModel.SelectedEmployeeList = new ObservableCollection<CompanyEmployeeModel>(ViewModel.EmployeeList.Where(item => item.isChecked == true));
        }
    }
}
