/*
 * Code-behind for the start-up page, whose constructor just loads the content declared in its
 * XAML.
 */
using Prism.Navigation;
using TurnUp.ViewModels;
using Xamarin.Forms;

namespace TurnUp.Views.StartUp
{
    public partial class StartUpPage : ContentPage
    {
        public StartUpPage()
        {
            InitializeComponent();
        }
    }
}
