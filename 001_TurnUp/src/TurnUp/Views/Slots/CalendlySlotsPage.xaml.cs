using System;
using TurnUp.ViewModels.Slots;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendlySlotsPage : ContentPage
    {
        /// <summary>
        /// Fires on a thread-pool thread, which is why the handler marshals its work onto the main
        /// thread before touching the WebView.
        /// </summary>
        private System.Timers.Timer _urlCheckTimer;
        private CalendlySlotsPageViewModel vm;

        public CalendlySlotsPage()
        {
            InitializeComponent();

            // vm is still unset at this point, so this assigns null; vm is only filled in by
            // OnBindingContextChanged once a view model is set from outside.
            this.BindingContext = vm;

            _urlCheckTimer = new System.Timers.Timer(1000); // Check every second
            _urlCheckTimer.Elapsed += CheckCurrentUrl;
            _urlCheckTimer.AutoReset = true;
            _urlCheckTimer.Enabled = true;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            vm = BindingContext as CalendlySlotsPageViewModel;
        }

        /// <summary>
        /// Each tick polls the page location; reaching a "/invitees/" URL marks the confirmation
        /// step, after which the page HTML is passed on to create the reservation.
        /// </summary>
        private async void CheckCurrentUrl(object sender, System.Timers.ElapsedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Evaluate JavaScript to get the current URL
                string currentUrl = await webView.EvaluateJavaScriptAsync("window.location.href;");

                // Check if the URL contains the specific string; a tick queued before the timer
                // stopped finds it stopped and leaves the reservation to the first one
                if (currentUrl != null && currentUrl.Contains("/invitees/") && _urlCheckTimer.Enabled)
                {
                    // Stop the timer after detecting the desired URL
                    _urlCheckTimer.Stop();
                    _urlCheckTimer.Dispose();

                    Console.WriteLine("URL contains '/invitees/': " + currentUrl);

                    // Get the full HTML content of the page
                    string html = await webView.EvaluateJavaScriptAsync("document.documentElement.outerHTML");

                    // Create reservation; a refused one has been shown to the user already
                    try
                    {
                        await vm.AddReservation(html);
                    }
                    catch (Exception ex)
                    {
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    }
}
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stopping here ends polling when the page leaves the screen, so the disappeared
            // WebView is no longer queried.
            _urlCheckTimer.Stop();
            _urlCheckTimer.Dispose();
        }
    }
}
