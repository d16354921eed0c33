/*
 * Code-behind for a XAML-compiled page whose only work is building the controls its markup
 * declares.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.OnBoardingScreens.GoogleMaps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoogleMapsMainPage : ContentPage
    {
        public GoogleMapsMainPage()
        {
            InitializeComponent();
        }
    }
}
