/*
 * Shows an update prompt whose button opens this app's store listing for the current platform,
 * while the hardware back button is swallowed so the prompt stays up.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePopUp : ContentPage
    {
        public UpdatePopUp()
        {
            InitializeComponent();
        }

        private void UpdateButton_Clicked(object sender, EventArgs e)
        {
            string url = string.Empty;

            // On any platform other than iOS or Android, url stays empty and the click does
            // nothing.
            if (Device.RuntimePlatform == "iOS") {
                url = "https://itunes.apple.com/app/1376527472";
            }
            else if (Device.RuntimePlatform == "Android") {
                url = "https://play.google.com/store/apps/details?id=be.turnup.consumer";
            }

            if (!string.IsNullOrEmpty(url)) {
                Launcher.OpenAsync(new Uri(url));
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the default back navigation never
            // pops this page.
            return true;
        }


    }
}
