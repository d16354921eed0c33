/*
 * Backs the first onboarding step: two toggle buttons switch between two frames, and a next
 * command leads to the consent page. The two press handlers write the same six properties with
 * swapped values. Exactly one frame is visible after either press, and the selected button's
 * colour pair moves with the selection. The field initialisers equal the state onclick produces,
 * so the page opens with the first button selected.
 */
using Prism.Navigation;
using System;
using Xamarin.Forms;

namespace TurnUp.ViewModels.OnBoarding
{
    public class LastMinuteScreenViewModel : BaseViewModel
    {
        /// <summary>
        /// variable declarations
        /// </summary>
        string secondBtnTextColor = "#2B3A67";
        string firstBtnTextColor = "#FFFFFF";
        string secondBtnColor = "#FFFFFF";
        string firstBtnColor = "#E84855";
        /// <summary>
        /// Both handlers keep Minuteframshow and Agendaframeshow opposite, so only one frame shows
        /// at a time.
        /// </summary>
        bool minuteframshow = true;
        bool agendaframeshow = false;
        string btnText = "";

        /// <summary>
        /// Instance Varaiable
        /// </summary>
        INavigationService _navigation { get; }

        public string BtnText
        {
            get => btnText;
            set
            {
                btnText = value;
                NotifyPropertyChanged("BtnText");
            }
        }

        public string SecondBtnTextColor
        {
            get => secondBtnTextColor;
            set
            {
                secondBtnTextColor = value;
                NotifyPropertyChanged("SecondBtnTextColor");
            }
        }

        public string FirstBtnTextColor
        {
            get => firstBtnTextColor;
            set
            {
                firstBtnTextColor = value;
                NotifyPropertyChanged("FirstBtnTextColor");
            }
        }

        public string SecondBtnColor
        {
            get => secondBtnColor;
            set
            {
                secondBtnColor = value;
                NotifyPropertyChanged("SecondBtnColor");
            }
        }

        public string FirstBtnColor
        {
            get => firstBtnColor;
            set
            {
                firstBtnColor = value;
                NotifyPropertyChanged("FirstBtnColor");
            }
        }

        public bool Minuteframshow
        {
            get => minuteframshow;
            set
            {
                minuteframshow = value;
                NotifyPropertyChanged("Minuteframshow");
            }
        }

        public bool Agendaframeshow
        {
            get => agendaframeshow;
            set
            {
                agendaframeshow = value;
                NotifyPropertyChanged("Agendaframeshow");
            }
        }

        #region Command properties
        public Command OnPress { get; set; }
        public Command OnSecondPress { get; set; }
        public Command GobackCommand { get; set; }

        public Command GdprPageCommand { get; set; }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="navigationService"></param>
        public LastMinuteScreenViewModel(INavigationService navigationService)
        {
            _navigation = navigationService;
            // The step counter " 1/5" is appended to the shared next-button text.
            BtnText = Resources["OnBoardingNextButton"] + " 1/5";

            OnPress = new Command(onclick);
            OnSecondPress = new Command(onsecondClick);
            GdprPageCommand = new Command(NavigationtoGdprPage);
            GobackCommand = new Command(GoBack);
        }

        private async void GoBack(object obj)
        {
            await _navigation.GoBackAsync();
        }

        private async void NavigationtoGdprPage(object obj)
        {
            // Relative navigation pushes the consent page, so the back command there returns to
            // this page.
            await _navigation.NavigateAsync("GdprPage");
        }

        private void onsecondClick(object obj)
        {
            // Second button selected: the agenda frame shows, and the two buttons swap their
            // background and text colours.
            Minuteframshow = false;
            Agendaframeshow = true;
            SecondBtnTextColor = "#FFFFFF";
            FirstBtnTextColor = "#2B3A67";
            SecondBtnColor = "#E84855";
            FirstBtnColor = "#FFFFFF";
        }

        private void onclick(object obj)
        {
            // First button selected: the exact inverse of onsecondClick, restoring the page's
            // initial state.
            Agendaframeshow = false;
            Minuteframshow = true;
            SecondBtnTextColor = "#2B3A67";
            FirstBtnTextColor = "#FFFFFF";
            SecondBtnColor = "#FFFFFF";
            FirstBtnColor = "#E84855";
        }
    }
}
