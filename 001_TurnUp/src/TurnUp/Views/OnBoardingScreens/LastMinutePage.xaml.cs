/*
 * Code-behind for a content page; its constructor only builds the layout compiled from its XAML
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.OnBoardingScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LastMinutePage : ContentPage
    {
        public LastMinutePage()
        {
            InitializeComponent();
        }
    }
}
