/*
 * Code-behind for a Xamarin.Forms page whose layout and controls come entirely from its compiled
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.DashBoard.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguageSelectionPage : ContentPage
    {
        public LanguageSelectionPage()
        {
            // Builds the XAML-declared controls, so this call must come before any code that uses
            // them.
            InitializeComponent();
        }
    }
}
