/*
 * Code-behind for an onboarding content page whose layout is declared in XAML compiled at build
 * time.
 */
using TurnUp.ViewModels.OnBoarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.OnBoardingScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationPage : ContentPage
    {
        LocationPageViewModel vm;
        public LocationPage()
        {
            // Builds the XAML-declared controls.
            InitializeComponent();
        }

    }
}
