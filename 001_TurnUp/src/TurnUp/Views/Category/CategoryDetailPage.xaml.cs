/*
 * Handles taps, a switch and two buttons on a category detail page by reading the page's
 * CategoryDetailViewModel from its binding context and handing the loading work to it. Tapping a
 * block item either opens that item's website or stores the chosen company in the app's SQLite
 * connection and then loads the company's detail. The switch and the All/Favourite buttons choose
 * between loading all open slots and loading open slots for favourite companies.
 */
using System;
using Syncfusion.XForms.Buttons;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.LocalModels;
using TurnUp.ViewModels.Category;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Category
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryDetailPage : ContentPage
    {
        public CategoryDetailPage()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            var vm = this.BindingContext as CategoryDetailViewModel;
            var data = (sender as BindableObject).BindingContext as GetBlocksSPOutput.Item;

            if (vm != null)
            {
                if (data != null)
                {

                    // A website opens only when the item has one and its enabled value is 0; any
                    // other case goes down the company-detail path.
                    if (data.website != null && data.enabled == 0)
                    {
                        //open web url
                        await Launcher.OpenAsync(data.website);
                    }
                    else
                    {
                        vm.IsBusy = true;

                        // DeleteAll runs before Insert, so the table is left holding a single
                        // EmployeeCompanyModel row for the latest tapped company, with employeeID
                        // 0.
                        var employeeCompany = new EmployeeCompanyModel
                        {
                            companyID = data.companyId,
                            employeeID = 0,
                        };

                        (Application.Current as App).SQLiteConnection.DeleteAll<EmployeeCompanyModel>();
                        (Application.Current as App).SQLiteConnection.Insert(employeeCompany);
                        await vm.CompanyDetail(data.companyId);
                    }

                }
            }
        }

        private async void LoadMore(object sender, EventArgs e)
        {
            var vm = this.BindingContext as CategoryDetailViewModel;
            if (vm != null)
            {
                // IsBusy is set to true before LoadMoreOpenSlots is awaited and set back to false
                // after it returns.
                vm.IsBusy = true;
                await vm.LoadMoreOpenSlots();
                vm.IsBusy = false;
            }
        }
        private async void SfSwitch_StateChanged(object sender, SwitchStateChangedEventArgs e)
        {
            var value = e.NewValue;

            var vm = this.BindingContext as CategoryDetailViewModel;

            // A null NewValue loads nothing, true loads favourite companies' slots and false loads
            // all slots; GetAwaiter starts each task without awaiting it.
            if (value != null)
            {
                if (value.GetValueOrDefault())
                {
                    vm.LoadFavouriteCompaniesOpenSlots().GetAwaiter();
                }
                else
                {
                    vm.LoadOpenSlots().GetAwaiter();
                }
            }
        }

        void AllBtn_Clicked(object sender, EventArgs e)
        {

            var vm = this.BindingContext as CategoryDetailViewModel;
            // The two trigger flags are always set as opposites, so only one button counts as
            // selected.
            vm.AllBtnTrigger = true;
            vm.FavouriteBtnTrigger = false;

            vm.LoadOpenSlots().GetAwaiter();
        }

        void FavouriteBtn_Clicked(object sender, EventArgs e)
        {
            var vm = this.BindingContext as CategoryDetailViewModel;
            vm.SuccessColor = true;

            vm.AllBtnTrigger = false;
            vm.FavouriteBtnTrigger = true;

            vm.LoadFavouriteCompaniesOpenSlots().GetAwaiter();
        }
    }
}
