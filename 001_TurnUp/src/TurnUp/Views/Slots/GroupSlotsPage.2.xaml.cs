using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows;
using Prism.Events;
using TurnUp.Views.Base;
using TurnUp.ViewModels.Slots;
using Syncfusion.SfNavigationDrawer.XForms;
using TurnUp.Views.Reservation;
using TurnUp.Helpers;
using static TurnUp.Helpers.Methods;
using Xamarin.Essentials;

namespace TurnUp.Views.Slots
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupSlotsPage : ContentPage
    {
        public GroupSlotsPage()
        {
            InitializeComponent();
           
            NavigationPage.SetHasNavigationBar(this, false);
            #region Feature
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            #endregion
        }
        /// <summary>
        /// Taps on a slot while the filter drawer is open only close the drawer. A slot with
        /// exactly one place opens the details step, and any other slot expands or collapses its
        /// list.
        /// </summary>
        async void FrameGesture(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Throws if the tap carries other event args. The catch below reports that as an
                // error message.
                var position = (TappedEventArgs)e;
                groupSlot model = position.Parameter as groupSlot;
                if (navigationDrawer.IsOpen == false)
                {
                    if (model.totalSlots == 1)
                    {
                        // The slot is sent before navigation starts.
                        MessagingCenter.Send<groupSlot>(model, "SelectedSlot");
                        await Shell.Current.GoToAsync($"{nameof(UserInformationPage)}", false);
                        // Runs after navigation returns, so the slot is shown collapsed on return.
                        model.isSelected = false;
                    }
                    else
                    {
                        // In the XAML, isSelected controls whether the skillGrp list is visible.
                        model.isSelected = !model.isSelected;
                    }
                }
                else
                {
                    this.navigationDrawer.ToggleDrawer();
                }
            }
            catch(Exception ex)
            {
                Methods.DisplayExceptionMessage(ex.Message);
            }
        }

        #region Filter
        void CloseDrawer(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (this.navigationDrawer.IsOpen)
                    this.navigationDrawer.ToggleDrawer();
            }
            catch(Exception ex)
            {
            }
        }
        private void FilterIcon_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!this.navigationDrawer.IsOpen)
                {
                    this.navigationDrawer.ToggleDrawer();
                }
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "OK");
                System.Diagnostics.Debug.WriteLine("CRIME Exception:" + ex.Message);
            }
        }
        async void applyFilter(System.Object sender, System.EventArgs e)
        {
            try
            {
                bool isValid = true;

                // The date is expected as three dot-separated parts in the order day, month, year.
                var datesplit = ChaiseLongeUser.currentDate.Split('.');

                // Fewer than three parts, non-numeric parts or an impossible day or month all
                // throw here and count as invalid.
                try
                {
                    var s = new DateTime(Convert.ToInt32(datesplit[2]), Convert.ToInt32(datesplit[1]), Convert.ToInt32(datesplit[0]));
                }
                catch (Exception)
                {
                    isValid = false;
                }

                if (isValid == false)
                {
                    Methods.DisplayExceptionMessage(AppResources.PleaseEnterValidDate);
                    return;
                }

                // Navigates only when this page is not already on top, so no duplicate page is
                // pushed.
                if (Shell.Current.Navigation.NavigationStack.LastOrDefault().GetType() != typeof(GroupSlotsPage))
                {
                    await Shell.Current.GoToAsync(nameof(GroupSlotsPage));
                }

                // The cast requires this page's BindingContext to be a GroupSlotsViewModel.
                MessagingCenter.Instance.Send<GroupSlotsViewModel>((GroupSlotsViewModel)this.BindingContext, "refreshSlotList");

                // ToggleDrawer would reopen a closed drawer, so IsOpen is checked first.
                if (this.navigationDrawer.IsOpen == true)
                    this.navigationDrawer.ToggleDrawer();
            }
            catch (Exception ex)
            {
                DisplayAlert("Exception", ex.Message, "OK");

            }
        }
        #endregion
    }
}
