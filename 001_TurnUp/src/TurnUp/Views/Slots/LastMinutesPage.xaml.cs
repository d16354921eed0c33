/*
 * Code-behind for a page that lists last-minute slots and has a filter drawer. It reads its view
 * model from BindingContext and passes user actions to it. Tapping an item saves that item's
 * company to the app's local SQLite store. Reserving first checks that the slot's start time has
 * not passed. Employee checkboxes copy their state onto the view model's EmployeeList, and
 * SlotFilter later runs with IsBusy set around it.
 */
using System;
using Syncfusion;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
using TurnUp.Models.CompanyModel;
using TurnUp.ViewModels.Slots;
using TurnUp.Models.Slots;
using Prism;
using TurnUp.Helpers;
using TurnUp.Models.CategoryModel;

namespace TurnUp.Views.Slots
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LastMinutesPage : ContentPage
    {
        /// <summary>
        /// Cached in OnBindingContextChanged, but the handlers below read BindingContext again
        /// rather than using this field.
        /// </summary>
        private LastMinutesPageViewModel ViewModel;
        public LastMinutesPage()
        {
            InitializeComponent();
            // The last-minute item template is a LastMinuteTemplate that holds this page as root
            // and in parentValues, so each item view can reach the page.
            BindableLayout.SetItemTemplate(lastMinuteList, new DataTemplate(new LastMinuteTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate));
            BindableLayout.SetItemTemplate(employeeList, CreateCompanyEmployeeItemTemplate());
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The "as" cast leaves this field null when the context is some other type.
            this.ViewModel = this.BindingContext as LastMinutesPageViewModel;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var vm = this.BindingContext as LastMinutesPageViewModel;
            // The tapped view's binding context is the list item; if it or the view model has
            // another type, the tap does nothing.
            var data = (sender as BindableObject).BindingContext as GetCategoryOpenSlots.Item;
            if (vm != null)
            {
                if (data != null)
                {
                    // IsBusy is set to true here and back to false once the company is stored.
                    vm.IsBusy = true;
                    // DeleteAll runs before Insert, so the local EmployeeCompanyModel table ends
                    // with one row: the tapped company, with employeeID 0.
                    var emodel = new Models.LocalModels.EmployeeCompanyModel
                    {
                        companyID = data.companyId,
                        employeeID = 0
                    };
                    (Xamarin.Forms.Application.Current as App).SQLiteConnection.DeleteAll<Models.LocalModels.EmployeeCompanyModel>();
                    (Xamarin.Forms.Application.Current as App).SQLiteConnection.Insert(emodel);
                    vm.IsBusy = false;
                }
            }
        }

        private async void LoadMore(object sender, EventArgs e)
        {
            var vm = this.BindingContext as LastMinutesPageViewModel;
            if (vm != null)
            {
                vm.IsBusy = true;
                vm.IsBusy = false;
            }
        }

        private async void CreateReservation(object sender, EventArgs e)
        {
            var vm = this.BindingContext as LastMinutesPageViewModel;
            var model = (sender as BindableObject).BindingContext as LastMinutesListData;
            // The start moment is the slot's date plus startTime's time of day; for example,
            // midnight plus 14:30 gives 14:30 on that date, and if the current time is later the
            // user sees an alert instead of a reservation.
            if (model.date.Add(model.startTime.TimeOfDay) < DateTime.Now)
            {
                await App.Current.MainPage.DisplayAlert("Alert", "Last-Minute expired", "Ok");
            }
            else
            {
                vm.SetReservations(model.lastminuteId);
            }
        }

        private void FilterIcon_Clicked(object sender, EventArgs e)
        {
            this.navigationDrawer.ToggleDrawer();
        }

        private void SfCheckBox_StateChanged(object sender, StateChangedEventArgs e)
        {
            var vm = this.BindingContext as LastMinutesPageViewModel;
            var employeeModel = (sender as SfCheckBox).BindingContext as CompanyEmployeeModel;
            // IsChecked is nullable, and an indeterminate (null) state changes nothing.
            if (e.IsChecked == true)
            {
                // This takes the first employee whose companyUserId matches; ToList()[0] throws
                // ArgumentOutOfRangeException if none match.
                vm.EmployeeList.Where(item => item.companyUserId == employeeModel.companyUserId).ToList()[0].isChecked = true;
            }
            else if (e.IsChecked == false)
            {
                vm.EmployeeList.Where(item => item.companyUserId == employeeModel.companyUserId).ToList()[0].isChecked = false;
            }
        }

        private async void applyFilter(object sender, EventArgs e)
        {
            var vm = this.BindingContext as LastMinutesPageViewModel;
            if (vm != null)
            {
                vm.IsBusy = true;
                // The drawer is toggled before SlotFilter is awaited, so it closes while the
                // filter runs, and IsBusy covers the wait.
                this.navigationDrawer.ToggleDrawer();
                await vm.SlotFilter();
                vm.IsBusy = false;
            }
        }


        private void FrameGesture(object sender, EventArgs e)
        {
            // Tapping the surrounding frame focuses the date picker.
            this.datePick.Focus();
        }

        private void CloseDrawer(object sender, EventArgs e)
        {
            // ToggleDrawer flips the drawer's state, so the same call that opens it here closes
            // it.
            this.navigationDrawer.ToggleDrawer();
        }
    }
}
