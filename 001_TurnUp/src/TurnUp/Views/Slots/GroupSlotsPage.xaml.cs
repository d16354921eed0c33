/*
 * Code-behind for a page of group slots, where each handler casts the page's BindingContext to
 * GroupSlotsPageViewModel and the tapped element's BindingContext to its row item. Tapping a
 * category slot stores that company in the local SQLite table. Reserving checks the seat count and
 * start time before passing the slot to the view model. Checkboxes copy their state onto the
 * matching employee in EmployeeList, and applying a filter closes the drawer before awaiting
 * SlotFilter.
 */
using System;
using System.Linq;
using Syncfusion.XForms.Buttons;
using TurnUp.Models.CategoryModel;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.LocalModels;
using TurnUp.ViewModels.Slots;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupSlotsPage : ContentPage
    {
        /// <summary>
        /// Set again each time the binding context changes; the handlers below cast BindingContext
        /// themselves rather than reading this field.
        /// </summary>
        GroupSlotsPageViewModel ViewModel;

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ViewModel = BindingContext as GroupSlotsPageViewModel;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var vm = BindingContext as GroupSlotsPageViewModel;
            var data = (sender as BindableObject).BindingContext as Models.CategoryModel.GetCategoryOpenSlots.Item;
            if (vm != null)
            {
                if (data != null)
                {
                    vm.IsBusy = true;
                    // DeleteAll runs before Insert, so the table keeps one row: the company tapped
                    // last, with employeeID 0.
                    EmployeeCompanyModel model = new EmployeeCompanyModel
                    {
                        companyID = data.companyId,
                        employeeID = 0
                    };
                    (Application.Current as App).SQLiteConnection.DeleteAll<EmployeeCompanyModel>();
                    (Application.Current as App).SQLiteConnection.Insert(model);
                    vm.IsBusy = false;
                }
            }
        }
        private async void LoadMore(object sender, EventArgs e)
        {
            var vm = BindingContext as GroupSlotsPageViewModel;
            if (vm != null)
            {
                vm.IsBusy = true;

                vm.IsBusy = false;
            }
        }
        private async void CreateReservation(object sender, EventArgs e)
        {
            var vm = BindingContext as GroupSlotsPageViewModel;
            var model = (sender as BindableObject).BindingContext as Models.Slots.GroupSlotsListData;

            // The first space-separated token of availableSeats is the count, so "3 seats" gives
            // 3; int.Parse throws if that token is not a number.
            var split = model.availableSeats.Split(' ');
            var availableSeats = int.Parse(split[0].Trim());
            if (availableSeats <= 0)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "No slot is available", "Ok");
                return;
            }

            // Slot start is the date plus the time of day of startTime, so 10 Jan 00:00 plus 09:30
            // gives 10 Jan 09:30, compared with local now.
            if (model.date.Add(model.startTime.TimeOfDay) < DateTime.Now)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Reservation expired", "Ok");
                return;
            }
            // SpecifyKind keeps the ticks and only marks each value as Unspecified, so no time
            // zone conversion is implied.
            var StartTime = DateTime.SpecifyKind(model.startTime, DateTimeKind.Unspecified);
            var EndTime = DateTime.SpecifyKind(model.endTime, DateTimeKind.Unspecified);
            var Date = DateTime.SpecifyKind(model.date, DateTimeKind.Unspecified);
            // The task is started and not awaited, so the handler returns before the reservation
            // finishes.
            vm.SetReservations(Date, StartTime, EndTime, model.companyUserTreatmentId).GetAwaiter();
        }

        private void SfCheckBox_StateChanged(object sender, StateChangedEventArgs e)
        {
            var vm = BindingContext as GroupSlotsPageViewModel;
            var employeeModel = ((sender as SfCheckBox).BindingContext as CompanyEmployeeModel);
            // IsChecked is nullable; a null state matches neither branch and changes nothing.
            if (e.IsChecked == true)
            {
                // Indexing the first match throws if no employee has this companyUserId.
                var model = vm.EmployeeList.Where(item => item.companyUserId == employeeModel.companyUserId).ToList();
                model[0].isChecked = true;
            }
            else if (e.IsChecked == false)
            {
                var model = vm.EmployeeList.Where(item => item.companyUserId == employeeModel.companyUserId).ToList();
                model[0].isChecked = false;
            }
        }

        private async void applyFilter(object sender, EventArgs e)
        {
            var vm = BindingContext as GroupSlotsPageViewModel;
            if (vm != null)
            {
                vm.IsBusy = true;
                // The drawer is toggled before the filter is awaited, so it closes while the slots
                // reload.
                navigationDrawer.ToggleDrawer();
                await vm.SlotFilter();

                vm.IsBusy = false;
            }
        }

        private void FrameGesture(object sender, EventArgs e)
        {
            // Tapping the frame gives focus to the date picker.
            datePick.Focus();
        }
    }
}
