/*
 * Drives the consent step of onboarding, labelled step 2 of 5: the customer toggles a consent
 * check and can only go on to the mobile number page once it is set. Each command is a small
 * handler wired in the constructor. The toggle, the next command and GdprField share state, while
 * the other handlers only open the external site or navigate back, to the terms page or to the
 * privacy page.
 */
using Prism.Navigation;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TurnUp.ViewModels.OnBoarding
{
    public class GdprViewModel : BaseViewModel
    {

        /// <summary>
        /// variable declarations
        /// </summary>
        bool gdprRadioCheck = false;
        /// <summary>
        /// Raised when next is pressed without consent; nothing in this class sets it back to
        /// false.
        /// </summary>
        bool gdprField = false;
        string btnText = "";
        private INavigationService _navigationservice { get; }

        public string BtnText
        {
            get => btnText;
            set
            {
                btnText = value;
                NotifyPropertyChanged("BtnText");
            }
        }

        public bool GdprField
        {
            get => gdprField;
            set
            {
                gdprField = value;
                NotifyPropertyChanged("GdprField");
            }
        }

        public bool GdprRadioCheck
        {
            get => gdprRadioCheck;
            set
            {
                gdprRadioCheck = value;
                NotifyPropertyChanged("GdprRadioCheck");

            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="navigationservice"></param>
        public GdprViewModel(INavigationService navigationservice)
        {
            _navigationservice = navigationservice;
            // Next button label: the shared resource text followed by the step counter " 2/5".
            BtnText = Resources["OnBoardingNextButton"] + " 2/5";
            MobileNumberPageCommand = new Command(NavigationtoMobileNumberPage);
            GdprRadioCheckCommand = new Command(GdprRadio);
            GotoWebCommand = new Command(OpenWebView);
            GobackCommand = new Command(GoBack);
            TermsCommand = new Command(OpenTerms);
            PolicyCommand = new Command(OpenPolicy);
        }
        #region Command Properties

        public Command GdprRadioCheckCommand { get; set; }
        public Command MobileNumberPageCommand { get; set; }
        public Command GotoWebCommand { get; set; }
        public Command GobackCommand { get; set; }
        public Command PolicyCommand { get; set; }
        public Command TermsCommand { get; set; }
        #endregion


        #region onClickEvents
        /// <summary>
        /// on Click event for radio button
        /// </summary>
        /// <param name="obj"></param>
        private void GdprRadio(object obj)
        {
            // Flips consent on each tap, so two taps leave it as it was.
            if (GdprRadioCheck)
            {
                GdprRadioCheck = false;
            }
            else
            {
                GdprRadioCheck = true;
            }
        }

        /// <summary>
        /// on click event for next button 
        /// </summary>
        /// <param name="obj"></param>

        private async void NavigationtoMobileNumberPage(object obj)
        {
            IsBusy = true;
            // Without consent the page stays where it is, and GdprField is raised instead of
            // navigating.
            if (GdprRadioCheck)
            {
                // A relative page name, so the mobile number page is pushed on top and GoBack from
                // there returns here.
                await _navigationservice.NavigateAsync("MobileNumberPage");
            }
            else
            {
                GdprField = true;
            }
            IsBusy = false;
        }


        /// <summary>
        /// on click event for opening a web view 
        /// </summary>
        /// <param name="obj"></param>

        private async void OpenWebView(object obj)
        {
            // Hands the address to the device's external handler through Xamarin.Essentials rather
            // than showing it inside the app.
            await Launcher.OpenAsync("https://www.onboarding.example/ ");
        }

        /// <summary>
        /// This will navigate you back to the last page
        /// </summary>
        /// <param name="obj"></param>
        private async void GoBack(object obj)
        {
            await _navigationservice.GoBackAsync();
        }

        /// <summary>
        /// Navigates to the privacy policy page
        /// </summary>
        /// <param name="obj"></param>
        private async void OpenPolicy(object obj)
        {
            // Unlike OpenWebView, this and OpenTerms stay inside the app by pushing in-app web
            // view pages.
            await _navigationservice.NavigateAsync("PrivacyPolicyWebView");
        }

        private async void OpenTerms(object obj)
        {
            await _navigationservice.NavigateAsync("TermsWebView");
        }

        #endregion
    }
}
