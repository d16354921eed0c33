/*
 * Turns taps in the reservation schedule into view-model calls: opening a company's details,
 * cancelling a reservation by a route chosen from its partner, and reloading reservations from the
 * filter drawer. The view model is taken from the binding context each time that context changes,
 * and the handlers that use it depend on it having been set.
 */
using System;
using Syncfusion.SfCalendar.XForms;
using TurnUp.Models.Reservations;
using TurnUp.ViewModels.DashBoard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.DashBoard
{
    public partial class SchedulerView : ContentView
    {
        /// <summary>
        /// Null until the binding context is a MainTabPageViewModel, and set back to null if the
        /// context changes to another type.
        /// </summary>
        private MainTabPageViewModel viewModel;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            viewModel = BindingContext as MainTabPageViewModel;
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Each row's binding context is its ScheduleListModel, so taps on anything else give
            // null and are ignored.
            ScheduleListModel reservation = (sender as BindableObject).BindingContext as ScheduleListModel;
            if (reservation != null)
            {
                viewModel.CompanyDetail(reservation.companyId, 0);
            }
        }

        async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            ScheduleListModel reservation = (sender as BindableObject).BindingContext as ScheduleListModel;
            try
            {
                if (reservation != null)
                {
                    // A PartnerId of 1 asks the user for a reason first, 4 takes the Progenda
                    // call, and any other value uses the general cancel.
                    if (reservation.PartnerId == 1)
                    {
                        var reason = await Application.Current.MainPage.DisplayPromptAsync(Local.Local.CancellationReasonHeader, Local.Local.CancellationReasonText, "OK", "Cancel");
                        // DisplayPromptAsync returns null when the user chooses Cancel, so nothing
                        // is cancelled; an empty reason is still sent.
                        if (reason != null)
                        {
                            await viewModel.CancelPartnerIntegrationReservation(reason, reservation.reservationId);
                        }

                    }
                    else if (reservation.PartnerId == 4)
                    {
                        await viewModel.CancelProgendaReservation(reservation.reservationId);
                    }
                    else
                    {
                        var result = await viewModel.CancelReservations(reservation.reservationId);
                        if (result)
                        {
                            // Runs only after the general cancel reports success.
                            await this.viewModel.sendCanceledSlotLastMinuteNotification(reservation.reservationId);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

        }

        async void GetReservationsFilter(object sender, EventArgs e)
        {
            if (viewModel != null)
            {
                viewModel.IsBusy = true;
                // Closes the drawer before the fetch, while IsBusy stays true until the
                // reservations are loaded.
                navigationDrawer.ToggleDrawer();
                await viewModel.GetReservations();
                viewModel.IsBusy = false;
            }
        }

        void ImageButton_Clicked(object sender, EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }

        void CloseDrawer(object sender, EventArgs e)
        {
            navigationDrawer.ToggleDrawer();
        }

        void FrameGesture(object sender, EventArgs e)
        {
            datePick.Focus();
        }
      
    }
}
