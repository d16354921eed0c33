/*
 * Holds the company and customer ids and a URL passed in by navigation, and turns a page's HTML
 * into a reservation. AddReservation pulls an email out of the HTML with GetEmail and sends it,
 * with CompanyId and CustomerId, to the ICalendly service. On success it returns to MainTabPage,
 * broadcasts a message and shows a confirmation. OnNavigatedTo has to run first, because the ids
 * it stores are what the insert call sends.
 */
using Prism;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Text.RegularExpressions;
using TurnUp.Local;
using TurnUp.Services.Interfaces;
using Xamarin.Forms;
using System.Threading.Tasks;
using TurnUp.Models.Treatments;
using Microsoft.AppCenter.Crashes;
using MoreLinq;
using System.Web;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.Reservations;
using TurnUp.Models.CalendlyModels;

namespace TurnUp.ViewModels.Slots
{
    public class CalendlySlotsPageViewModel : BaseViewModel, INavigationAware, INavigatedAware
    {

        private string _url;
        private int _companyId;
        private int _customerId;
        private readonly ICalendly _calendly;
        private readonly INavigationService _navigation;

        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
                NotifyPropertyChanged(nameof(Url));
            }
        }

        public int CompanyId
        {
            get
            {
                return _companyId;
            }
            set
            {
                _companyId = value;
                NotifyPropertyChanged(nameof(CompanyId));
            }
        }
       
        public int CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }
        public CalendlySlotsPageViewModel(ICalendly calendly, INavigationService navigation)
        {
            _calendly = calendly;
            _navigation = navigation;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // The ids are read only when a url is passed, so a navigation without one keeps the
            // earlier values.
            if (parameters.ContainsKey("url"))
            {
                Url = parameters.GetValue<string>("url");
                CompanyId = parameters.GetValue<int>("companyId");
                CustomerId = parameters.GetValue<int>("customerId");
            }
        }

        public string GetEmail(string html)
        {
            // Captures everything after the first "email=" up to the next ampersand or the end of
            // the text; for example "?email=a%2Bb&n=1" yields "a%2Bb".
            string regexPattern = "email=([^&]*)";

            Match match = Regex.Match(html, regexPattern);

            // With no match, Groups[1].Value is empty rather than null, and that empty email is
            // what AddReservation sends on.
            string value = match.Groups[1].Value;

            // UrlDecode turns "%2B" into "+" but also turns a literal plus sign into a space, so
            // "a%2Bb" becomes "a+b" while "a+b" becomes "a b".
            return HttpUtility.UrlDecode(value);
        }

        public async Task AddReservation(string htmlString)
        {
            IsBusy = true;
            try
            {
               string enteredEmail = GetEmail(htmlString);
                // A null result ends the method quietly, with no navigation, no alert and no
                // exception.
                var result =await  _calendly.InsertCalendlyReservation(enteredEmail, CompanyId, CustomerId);
                if (result != null)
                {
                    if (result.IsSuccess)
                    {
                        // The flag goes to MainTabPage under the key SetFlagReservationTab, and
                        // the message and alert follow only after that navigation completes.
                        NavigationParameters param = new NavigationParameters();
                        param.Add("SetFlagReservationTab", true);
                        await _navigation.NavigateAsync("MainTabPage",param);
                        MessagingCenter.Send(this, "CalendlyReservationSuccessful");
                        await Application.Current.MainPage.DisplayAlert(Resources["CalendlyAlertSuccessHeading"],
                                 Resources["CalendlyAlertSuccessText"], "Ok");
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                        // The exception is thrown after the alert; IsBusy is reset on the way out and
                        // the caller receives the failure.
                        throw new System.Exception("Something went wrong in the api");

                    }

                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
