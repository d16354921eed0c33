/*
 * Handles the location choice in onboarding: the customer either uses the device's current
 * position or picks a place on a map page, and must choose one before going on to the main tabs.
 * The property setters keep the two choices mutually exclusive. Turning one on runs its handler,
 * and each handler first turns the other choice off. Setting a choice to false runs nothing, which
 * stops the two setters from triggering each other back and forth.
 */
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TurnUp.ViewModels.OnBoarding
{
    public class LocationPageViewModel : BaseViewModel, INavigationAware
    {

        /// <summary>
        /// variable declarations
        /// </summary>
        bool currentLocationCheck = false;
        bool mapLocationCheck = false;
        bool locationText;
        string parameter;
        string btnText = "";
        private INavigationService _navigationservice { get; }

        /// <summary>
        /// Property declarations 
        /// </summary>
        public string BtnText
        {
            get => btnText;
            set
            {
                btnText = value;
                NotifyPropertyChanged("BtnText");
            }
        }
        /// <summary>
        /// Setting this to true, whether from a binding or from code, opens the map page at once;
        /// setting it to false only stores the value.
        /// </summary>
        public bool MapLocationCheck
        {
            get => mapLocationCheck;
            set
            {
                mapLocationCheck = value;
                NotifyPropertyChanged("MapLocationCheck");
                if (MapLocationCheck)
                {
                    OpenMapPage(null);
                }
            }
        }

        /// <summary>
        /// Setting this to true executes LocationCheckCommand and so ShowCurrentLocation; setting
        /// it to false only stores the value.
        /// </summary>
        public bool CurrentLocationCheck
        {
            get => currentLocationCheck;
            set
            {
                currentLocationCheck = value;
                NotifyPropertyChanged("CurrentLocationCheck");
                if (CurrentLocationCheck)
                {
                    LocationCheckCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Raised by the next command when neither choice is on; nothing in this class resets it.
        /// </summary>
        public bool LocationText
        {
            get => locationText;
            set
            {
                locationText = value;
                NotifyPropertyChanged("LocationText");
            }
        }
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="navigationservice"></param>
        public LocationPageViewModel(INavigationService navigationservice)
        {
            _navigationservice = navigationservice;
            // The step counter " 5/5" appears only on the app's very first launch, according to
            // Xamarin.Essentials version tracking; later visits show the plain next text.
            if (VersionTracking.IsFirstLaunchEver)
            {
                BtnText = Resources["OnBoardingNextButton"] + " 5/5";
            }
            else
            {
                BtnText = Resources["OnBoardingNextButton"];
            }
            LocationCheckCommand = new Command(ShowCurrentLocation);
            MapLocationCheckCommand = new Command(OpenMapPage);
            MainPageCommand = new Command(NavigationtonMainPage);
        }

        #region Command Properties
        public Command MainPageCommand
        {
            get;
            set;
        }

        public Command LocationCheckCommand
        {
            get;
            set;
        }
        public Command MapLocationCheckCommand
        {
            get;
            set;
        }
        #endregion

        #region OnclickEvents

        /// <summary>
        /// This method will navigate to the map to pick a location
        /// </summary>
        /// <param name="obj"></param>
        private async void OpenMapPage(object obj)
        {
            IsBusy = true;
            // Clears the other choice. Because that setter only acts on true, this does not start
            // a location lookup.
            CurrentLocationCheck = false;
            await _navigationservice.NavigateAsync("MapViewPage");
            IsBusy = false;
        }

        private async void ShowCurrentLocation(object obj)
        {
            IsBusy = true;
            // Clears the map choice without reopening the map page, for the same reason.
            MapLocationCheck = false;
            try
            {
                // A null location skips the toast but still clears IsBusy. The country name can
                // also be null, leaving the message without a country.
                Location Location = await Geolocation.GetLocationAsync();
                if (Location != null)
                {

                    IEnumerable<Placemark> placemarks = await Geocoding.GetPlacemarksAsync(Location.Latitude, Location.Longitude);
                    Placemark placemark = placemarks?.FirstOrDefault();
                    string countryName = placemark?.CountryName;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayToastAsync("Your current Location is " + countryName, 1000);
                }
                IsBusy = false;
            }
            catch (Exception)
            {
                // Any failure in the lookup or the geocoding, such as location being turned off or
                // permission being denied, clears IsBusy and shows the enable-location alert.
                IsBusy = false;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert", "Please Enable Location", "ok");
            }
        }

        private async void NavigationtonMainPage(object obj)
        {
            IsBusy = true;
            // Only the two flags are checked: either choice being on is enough to leave for the
            // main tabs, and the absolute path resets the navigation stack.
            if (!CurrentLocationCheck && !MapLocationCheck)
            {
                LocationText = true;
            }
            else
            {
                await _navigationservice.NavigateAsync("/NavigationPage/MainTabPage", useModalNavigation: false, animated: true);
            }
            IsBusy = false;
        }


        #endregion

        /// <summary>
        /// Both navigation callbacks are empty, so any parameters passed to this page are ignored.
        /// </summary>
        void INavigatedAware.OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        void INavigatedAware.OnNavigatedTo(INavigationParameters parameters)
        {

        }
    }
}
