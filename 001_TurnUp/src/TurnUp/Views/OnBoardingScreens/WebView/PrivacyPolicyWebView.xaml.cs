/*
 * Shows a fixed privacy-policy page in a web view, raises the bound view model's busy flag while
 * each page loads, and routes a tap to the view model's go-back command.
 */
using System;

using TurnUp.Views.Style;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TurnUp.ViewModels.OnBoarding;

namespace TurnUp.Views.OnBoardingScreens.WebView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicyWebView : ContentPage
    {
        MobileNumberPageViewModel vm;
        public PrivacyPolicyWebView()
        {
            InitializeComponent();
            WebView.Source = new UrlWebViewSource { Url = "https://privacy-portal.example/Privacy/" };
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Any other binding-context type leaves vm null, so the tap handler does nothing.
            vm = this.BindingContext as MobileNumberPageViewModel;
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (vm != null)
            {
                vm.GobackCommand.Execute(null);
            }

        }

        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            vm.IsBusy = false;
        }

        /// <summary>
        /// Navigating sets busy and Navigated clears it, bracketing every page load.
        /// </summary>
        private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            vm.IsBusy = true;
        }
    }
}
