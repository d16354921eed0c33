/*
 * Code-behind for a page where a user turns category notifications on or off, one row at a time or
 * all at once. It keeps the binding context as a typed view model. Each row handler reads the
 * row's binding context as a category result and passes the wanted on/off value to the view model.
 * The view model's IsBusy flag also acts as a guard that makes switch handlers ignore events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;

using TurnUp.Models.CategoryModel;
using TurnUp.ViewModels;
using TurnUp.ViewModels.UserProfile;

namespace TurnUp.Views.DashBoard.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPage : ContentPage
    {
        private NotificationsViewModel viewModel;

        public NotificationsPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The cast yields null for any other context type, and every handler below then does
            // nothing.
            this.viewModel = this.BindingContext as NotificationsViewModel;
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var data = (sender as BindableObject).BindingContext as GetCustomerCategorySP.Result;

            if (data != null)
            {
                // A tap asks for the opposite of the row's current flag, so true becomes false.
                await this.UpdateNotification(data, !data.isNoticationEnabled);
            }
        }

        async void SfSwitch_StateChanged(object sender, SwitchStateChangedEventArgs e)
        {
            // While the view model is busy, a switch changes because its binding did (a load or an
            // update), not because the user flipped it.
            if (this.viewModel == null || this.viewModel.IsBusy)
                return;

            var data = (sender as BindableObject).BindingContext as GetCustomerCategorySP.Result;

            if (data != null)
            {
                await this.UpdateNotification(data, e.NewValue);
            }
        }
        async Task UpdateNotification(GetCustomerCategorySP.Result data, bool? state)
        {
            if (this.viewModel != null)
            {
                // While this is set, switch events raised as the update changes row bindings fail
                // the busy check and are ignored.
                this.viewModel.IsBusy = true;
                // A null switch state is sent as false.
                await this.viewModel.UpdateNotificationStatus(data, state.HasValue && state.Value);
                this.viewModel.IsBusy = false;
            }
        }

        async void SelectAllSwitch_StateChanged(object sender, SwitchStateChangedEventArgs e)
        {
            if (this.viewModel?.CategoryList == null || this.viewModel.IsBusy)
                return;

            // ToList hands over a new list of the current rows.
            await this.SelectAllSwitch_UpdateNotification(this.viewModel.CategoryList.ToList(), e.NewValue);
        }

        async Task SelectAllSwitch_UpdateNotification(List<GetCustomerCategorySP.Result> data, bool? state)
        {
            if (this.viewModel != null)
            {
                await this.viewModel.SelectAllSwitchUpdateNotificationStatus(data, state.HasValue && state.Value);
            }
        }
    }
}
