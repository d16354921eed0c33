/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.DashBoard.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : ContentPage
    {
        /// <summary>
        /// InitializeComponent loads the page's XAML-defined content; without it the page shows
        /// nothing.
        /// </summary>
        public UserProfilePage() => InitializeComponent();
    }
}
