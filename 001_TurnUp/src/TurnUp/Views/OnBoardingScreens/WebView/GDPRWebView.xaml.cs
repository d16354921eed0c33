/*
 * Page that shows one fixed web address in its web view, set when the page is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.OnBoardingScreens.WebView
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class GDPRWebView : ContentPage
    {
        public GDPRWebView()
        {
            InitializeComponent();
            // This must come after InitializeComponent, because the WebView element is only
            // created from the XAML there.
            this.WebView.Source = "https://www.company.example/ ";
        }
    }
}
