/*
 * Backs a place search page. Each non-empty text written to SearchText asks the place autocomplete
 * service for predictions, which either fill Places or set a no-result message. Answers for text
 * that is no longer current are discarded. ShowRecentPlaces follows whether the last accepted
 * search came back empty. GetPlaceDetails is a separate lookup for one chosen prediction, and its
 * result goes straight back to the caller.
 */
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TurnUp.Models.GoogleMapModel;
using TurnUp.Services.Implementations;
using TurnUp.Services.Interfaces;
using Xamarin.Forms;

namespace TurnUp.ViewModels.OnBoarding
{
    public class MapPageViewModel : BaseViewModel
    {

        #region global veriable 
        /// <summary>
        /// Created here instead of injected, so each instance of this view model has its own
        /// GoogleMapService.
        /// </summary>
        private IGoogleMapService googleMapsApi = new GoogleMapService();

        string noResult = string.Empty;
        string searchText;
        ObservableCollection<GooglePlaceAutoCompletePrediction> _places;
        #endregion

        #region  Instance variable
        private INavigationService _navigationservice { get; }
        #endregion

        public string NoResult
        {
            get
            {
                return noResult;
            }
            set
            {
                noResult = value;
                NotifyPropertyChanged("NoResult");
            }
        }

        /// <summary>
        /// property to store a value from an enterd text an call GetPlacecommand property
        /// </summary>
        public string SearchText
        {
            get
            {
                return searchText;
            }
            set
            {
                // The setter raises no change notification. Every non-empty value starts a new
                // lookup, so each keystroke sends its own request. Null or empty text starts
                // nothing and leaves Places and NoResult as they were.
                searchText = value;
                if (!String.IsNullOrEmpty(searchText))
                    GetPlacesCommand.Execute(searchText);
            }
        }

        /// <summary>
        /// Property contains list of places
        /// </summary>
        public ObservableCollection<GooglePlaceAutoCompletePrediction> Places
        {
            get
            {
                return _places;
            }
            set
            {
                _places = value;
                NotifyPropertyChanged("Places");
            }
        }

        /// <summary>
        /// Constructor class 
        /// </summary>
        /// <param name="navigationservice"></param>
        public MapPageViewModel(INavigationService navigationservice)
        {
            IsBusy = true;
            _navigationservice = navigationservice;
            GobackCommand = new Command(GoBack);
            // Command<string> wraps the async lookup, so Execute returns before the request
            // finishes; the results arrive later through the property setters.
            GetPlacesCommand = new Command<string>(async (string param) => await GetPlacesByName(param));
        }

        #region Command Properties

        /// <summary>
        /// A plain auto-property, so GetPlacesByName raises its change notification by hand.
        /// </summary>
        public bool ShowRecentPlaces { get; set; }
        public Command GobackCommand { get; set; }
        public ICommand GetPlacesCommand { get; set; }
        #endregion

        #region OnclickEvents
        private async void GoBack(object obj)
        {
            await _navigationservice.GoBackAsync();
        }
        #endregion

        /// <summary>
        /// Get the places
        /// </summary>
        /// <param name="placeText">Query to search in search bar</param>
        public async Task GetPlacesByName(string placeText)
        {
            try
            {
                var places = await googleMapsApi.GetPlaces(placeText);
                // An answer for an older text that arrives after a newer text was typed is dropped.
                if (placeText != searchText) return;
                // When nothing is found, Places keeps the previous predictions and only NoResult
                // changes.
                var placeResult = places.AutoCompletePlaces;
                if (placeResult != null && placeResult.Count > 0)
                {
                    NoResult = string.Empty;
                    Places = new ObservableCollection<GooglePlaceAutoCompletePrediction>(placeResult);
                }

                else
                {
                    NoResult = Resources["SearchNoResultText"];
                }
                // Recent places are meant to be shown exactly when the search found nothing.
                ShowRecentPlaces = placeResult == null || placeResult.Count == 0;
                NotifyPropertyChanged("ShowRecentPlaces");


            }
            catch (Exception ex)
            {
                // Failures are reported with their message and stack trace, and every property
                // keeps its previous value.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message }, { "Stack Trace:", ex.StackTrace } });
            }
        }

        /// <summary>
        /// Get Places details
        /// </summary>
        /// <param name="PlaceId"></param>
        public async Task<GooglePlace> GetPlaceDetails(string PlaceId)
        {

            // There is no try block here, so service exceptions reach the caller, and a null
            // result is passed back as null.
            var place = await googleMapsApi.GetPlaceDetails(PlaceId);
            if (place != null)
                return place;
            return null;
        }
    }
}
