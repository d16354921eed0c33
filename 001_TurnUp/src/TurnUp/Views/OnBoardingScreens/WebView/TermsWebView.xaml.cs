/*
 * Shows a fixed web page in a WebView and wires it to the bound view model: starting a load sets
 * its busy flag, finishing clears it, and the image button runs its go-back command.
 */
using System;
using TurnUp.ViewModels.OnBoarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.OnBoardingScreens.WebView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsWebView : ContentPage
    {
        MobileNumberPageViewModel vm;
        public TermsWebView()
        {
            InitializeComponent();
            WebView.Source = "https://company.example/Privacy/";
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Cached so the handlers below can reach it; a binding context of any other type
            // leaves it null.
            vm = BindingContext as MobileNumberPageViewModel;
        }
        void ImageButton_Clicked(object sender, EventArgs e)
        {
            if (vm != null)
                vm.GobackCommand.Execute(null);
        }

        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {  
            vm.IsBusy = false;
        }

        private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            vm.IsBusy = true;
        }
    }
}
