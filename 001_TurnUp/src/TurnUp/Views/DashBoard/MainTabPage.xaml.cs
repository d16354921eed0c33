/*
 * Hosts the dashboard's tab view and switches it to the second tab (index 1) whenever the app
 * sends a notification message or one of several view models reports a successful reservation.
 * Every tab change goes through SelectTabActivity, which records the selected index on the view
 * model, swaps the tab icons, and loads reservations or the user profile the first time their tab
 * is shown. The cached view model comes from OnBindingContextChanged, and the tab handler and
 * OnAppearing both read it. OnAppearing fills the details text from the first locally stored user
 * when that user matches the current customer.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Syncfusion.XForms.TabView;
using TurnUp.ViewModels.DashBoard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.DashBoard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainTabPage : ContentPage
    {
        /// <summary>
        /// Set from BindingContext. It stays null until the binding context is a
        /// MainTabPageViewModel.
        /// </summary>
        MainTabPageViewModel viewModel;
        int DashBoardCount = 0;
        /// <summary>
        /// ReservationsCount and UserProfileCount serve as load-once flags: zero means that tab's
        /// data has not been loaded yet.
        /// </summary>
        int ReservationsCount = 0;
        int UserProfileCount = 0;
        public MainTabPage()
        {
            try
            {
                InitializeComponent();
                // MessagingCenter matches a subscription on both sender type and message name, so
                // each sending type needs its own subscription even when the message name is the
                // same.
                MessagingCenter.Subscribe<App>(this, "NotificationReceived", (sender) =>
                {
                    this.TabView.SelectedIndex = 1;
                });
                MessagingCenter.Subscribe<TurnUp.ViewModels.Category.CategoryDetailViewModel>(this, "ReservationSuccessful", (sender) =>
                {
                    this.TabView.SelectedIndex = 1;
                });
                MessagingCenter.Subscribe<TurnUp.ViewModels.Company.CompanyDetailViewModel>(this, "ReservationSuccessful", (sender) =>
                {
                    this.TabView.SelectedIndex = 1;
                });
                MessagingCenter.Subscribe<TurnUp.ViewModels.DashBoard.MainTabPageViewModel>(this, "ReservationSuccessful", (sender) =>
                {
                    this.TabView.SelectedIndex = 1;
                });
                MessagingCenter.Subscribe<TurnUp.ViewModels.Slots.VariableSlotsPageViewModel>(this, "ReservationSuccessful", (sender) =>
                {
                    this.TabView.SelectedIndex = 1;
                });
                MessagingCenter.Subscribe<TurnUp.ViewModels.Slots.LastMinutesPageViewModel>(this, "ReservationSuccessful", (sender) =>
                {
                    this.TabView.SelectedIndex = 1;
                });
                MessagingCenter.Subscribe<TurnUp.ViewModels.Slots.GroupSlotsPageViewModel>(this, "ReservationSuccessful", (sender) =>
                {
                    this.TabView.SelectedIndex = 1;
                });
                MessagingCenter.Subscribe<TurnUp.ViewModels.Slots.CalendarPageViewModel>(this, "ReservationSuccessful", (sender) =>
                {
                    this.TabView.SelectedIndex = 1;
                });
                // The Calendly slots view model sends a different message name, but its handler
                // does the same thing.
                MessagingCenter.Subscribe<TurnUp.ViewModels.Slots.CalendlySlotsPageViewModel>(this, "CalendlyReservationSuccessful", (sender) =>
                {
                    this.TabView.SelectedIndex = 1;
                });
            }
            catch (Exception e)
            {
                // A failure in InitializeComponent or in any subscription is only logged.
                // Subscriptions after the failing call are then never registered.
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only the first row of the local user table is read. Details are updated only when
            // that row's id equals App.Customer_ID.
            var user = (Xamarin.Forms.Application.Current as App).SQLiteConnection.Table<Models.LocalModels.UserModel>().FirstOrDefault();
            if (user != null)
                if (App.Customer_ID == user.id)
                {
                    // For example, name "Ana", lastname "Ruiz" and phone "555" give "Ana Ruiz
                    // 555".
                    this.viewModel.Details = string.Concat(user.name, ' ', user.lastname, " ", user.phone);
                }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as cast gives null for any other binding-context type.
            viewModel = this.BindingContext as MainTabPageViewModel;
        }

        private void TabView_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            this.SelectTabActivity();            
        }

        /// <summary>
        /// Because this method is async void, exceptions from the awaited loads cannot be caught by
        /// the selection handler.
        /// </summary>
        private async void SelectTabActivity()
        {
            switch (this.TabView.SelectedIndex)
            {
                case 0:
                    viewModel.selectedTabIndex = 0;
                    if (DashBoardCount < 0)
                    {
                        DashBoardCount++;
                    }
                    Agenda.ImageSource = "agenda_inactive.png";
                    Search.ImageSource = "search_active.png";
                    Profile.ImageSource = "user_active.png";
                    DashBoardCount++;
                    break;
                case 1:
                    viewModel.selectedTabIndex = 1;
                    // The counter is incremented only after the load finishes, so a load that
                    // throws leaves it at zero and the next selection tries again.
                    if (ReservationsCount == 0)
                    {
                        viewModel.IsBusy = true;
                        await this.viewModel.GetReservations();
                        // LoadWhiteScreen is cleared only after the first reservations load.
                        viewModel.LoadWhiteScreen = false;
                        viewModel.IsBusy = false;
                        ReservationsCount++;
                    }
                    Agenda.ImageSource = "agenda_active.png";
                    Search.ImageSource = "search_inactive.png";
                    Profile.ImageSource = "user_active.png";
                    break;
                case 2:
                    viewModel.selectedTabIndex = 2;
                    if (UserProfileCount == 0)
                    {
                        // While no view model is bound, the profile load is skipped and the
                        // counter stays at zero, so a later selection retries it.
                        if (viewModel != null)
                        {
                            viewModel.IsBusy = true;
                            await this.viewModel.GetUserProfile();
                            viewModel.LoadUserWhiteScreen = false;
                            viewModel.IsBusy = false;
                            UserProfileCount++;
                        }
                    }

                    Agenda.ImageSource = "agenda_inactive.png";
                    Search.ImageSource = "search_inactive.png";
                    Profile.ImageSource = "user_inactive.png";
                    break;
                default:
                    // Any other index gets the same icons as tab 0.
                    Agenda.ImageSource = "agenda_inactive.png";
                    Search.ImageSource = "search_active.png";
                    Profile.ImageSource = "user_active.png";
                    break;
            }
        }
    }
}
