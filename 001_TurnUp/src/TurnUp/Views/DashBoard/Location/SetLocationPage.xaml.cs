/*
 * Shows the fixed-location page. Each time the page appears, it sets the view model's
 * FixedLocation from the first stored MapLocationHelpModel row. If that row's location is empty,
 * it uses the SetFixedLocationText resource text instead.
 */
using System.Linq;
using TurnUp.Models.LocalModels;
using TurnUp.ViewModels.DashBoard;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.DashBoard.Location
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetLocationPage : ContentPage
    {
        private SetLocationPageViewModel vm;
        public SetLocationPage(SetLocationPageViewModel viewModel)
        {
            vm = viewModel;
            BindingContext = vm;
            InitializeComponent();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var locationinfo = (App.Current as App).SQLiteConnection.Table<MapLocationHelpModel>()
                               .FirstOrDefault();
            if (vm != null)
            {
                // With no stored row, FixedLocation keeps whatever value the view model already
                // holds.
                if (locationinfo != null)
                {
                    vm.FixedLocation = string.IsNullOrEmpty(locationinfo.location) ? vm.Resources["SetFixedLocationText"] : locationinfo.location;
                }
            }
        }
    }
}
