using Prism;
using Prism.Navigation;
using TurnUp.ViewModels;
using TurnUp.ViewModels.DashBoard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.OnBoardingScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompanyPage : ContentPage
    {
        public CompanyPage()
        {
            // Builds the layout from CompanyPage.xaml; its bindings resolve against the page's
            // BindingContext.
            InitializeComponent();
        }
    }
}
