/*
 * Sets up a page that lists slots and employees through bindable layouts, hides the navigation bar
 * and keeps content inside the iOS safe area. A filter icon opens a side navigation drawer and a
 * close handler shuts it; both check IsOpen first because ToggleDrawer flips the current state.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TurnUp.ViewModels.Slots;
using Syncfusion.SfNavigationDrawer.XForms;

namespace TurnUp.Views.Slots
{
    public partial class GroupSlotsPage : ContentPage
    {
        public GroupSlotsPage()
        {
            InitializeComponent();
            // One SlotItemTemplate instance, given this page as root, supplies LoadDataTemplate as
            // the factory the DataTemplate calls for each slot item.
            BindableLayout.SetItemTemplate(slotList, new DataTemplate(new SlotItemTemplate { root = this }.LoadDataTemplate));
            BindableLayout.SetItemTemplate(employeeList, CreateCompanyEmployeeTemplate());
           
            NavigationPage.SetHasNavigationBar(this, false);
            #region Feature
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            #endregion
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
                // Failures are shown to the user and also written to debug output.
                DisplayAlert("Error", ex.Message, "OK");
                System.Diagnostics.Debug.WriteLine("CRIME Exception:" + ex.Message);
            }
        }
        #endregion
    }
}
