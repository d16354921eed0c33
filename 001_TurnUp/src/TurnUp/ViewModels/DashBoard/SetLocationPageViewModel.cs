/*
 * Backs a page where the user sets a location and a search radius, either from the device position
 * or from a map pick, and saves it to the server and the local SQLite database. The constructor's
 * LoadData call restores the stored LocationModel for App.Customer_ID into the two check flags,
 * the location labels and the slider. LookUpCurrentLocation builds a pending model from GPS and
 * reverse geocoding. SelectLocation opens MapViewPage, and at save time ReadMapLocation takes the
 * first MapLocationHelpModel row instead. SaveLocation sends whichever source LocationCheck
 * selects through IUserProfile.UpdateLocation and, on success, replaces the local LocationModel
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AppCenter.Crashes;
using Prism.Commands;
using Prism.Navigation;
using TurnUp.Models;
using TurnUp.Models.LocalModels;
using TurnUp.Services.Interfaces;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Rg.Plugins.Popup.Services;
using Device = Xamarin.Forms.Device;
using TurnUp.Models.UserProfileModel;
using Position = Xamarin.Forms.GoogleMaps.Position;

namespace TurnUp.ViewModels.DashBoard
{
    public class SetLocationPageViewModel : BaseViewModel
    {
        #region -- Private Helpers --

        private INavigationService _navigation { get; }
        private IUserProfile _user { get; }

        #endregion

        #region -- Public properties --

        private string sliderText = "10 Km";
        private string currentLocation;
        private string fixedLocation;
        /// <summary>
        /// mapCheck and locationCheck mark the chosen source, and the two commands always set one
        /// true and the other false. SaveLocation tests only LocationCheck, so the map path is
        /// taken whenever it is false.
        /// </summary>
        private bool mapCheck;
        private bool locationCheck;
        /// <summary>
        /// Starts as the stored row from LoadData and may be replaced by the GPS or map model.
        /// Whatever it holds at save time is sent and inserted locally.
        /// </summary>
        private LocationModel locationModel;
        /// <summary>
        /// Pending result of the last successful GPS lookup; it is used only if LocationCheck is
        /// still true when saving.
        /// </summary>
        private LocationModel currentlocationModel;

        public string CurrentLocation
        {
            get { return currentLocation; }
            set
            {
                currentLocation = value;
                NotifyPropertyChanged("CurrentLocation");
            }
        }
        public string FixedLocation
        {
            get { return fixedLocation; }
            set
            {
                fixedLocation = value;
                NotifyPropertyChanged("FixedLocation");
            }
        }
        public bool LocationCheck
        {
            get { return locationCheck; }
            set
            {
                locationCheck = value;
                NotifyPropertyChanged("LocationCheck");
            }
        }
        public bool MapCheck
        {
            get { return mapCheck; }
            set
            {
                mapCheck = value;
                NotifyPropertyChanged("MapCheck");
            }
        }
        public string SliderText
        {
            get { return sliderText; }
            set
            {
                sliderText = value;
                NotifyPropertyChanged(nameof(SliderText));
            }
        }
        /// <summary>
        /// Default of 100 remains unless LoadData restores a stored radius.
        /// </summary>
        private double sliderValue = 100;
        public double SliderValue
        {
            get { return sliderValue; }
            set
            {
                sliderValue = value;
                // Rounded with Convert.ToInt32 like the save path, so 10.9 shows as "11 km" and is
                // saved as 11.
                SliderText = Convert.ToInt32(sliderValue).ToString() + " km";
                NotifyPropertyChanged(nameof(SliderValue));
            }
        }
        #endregion

        #region -- Constructor --
        public SetLocationPageViewModel(INavigationService navigationService, IUserProfile userProfile)
        {
            _navigation = navigationService;
            _user = userProfile;
            // Labels start as resource placeholder texts, and LoadData replaces them only when a
            // stored location string is non-empty.
            currentLocation = Resources["SetCurrentLocationText"];
            fixedLocation = Resources["SetFixedLocationText"];
            GoBackCommand = new Command(goBack);
            SelectLocationCommand = new Command(SelectLocation);
            CurrentLocationCommand = new Command(LookUpCurrentLocation);
            SaveCommand = new Command(SaveLocation);
            // Runs after the commands are wired; it reads SQLite synchronously, so the page opens
            // with the saved state already applied.
            LoadData();
        }
        #endregion

        #region -- Public Commands --
        public Command GoBackCommand { get; set; }

        public Command SelectLocationCommand { get; set; }

        public Command CurrentLocationCommand { get; set; }

        public Command SaveCommand { get; set; }
        #endregion

        #region -- Private Methods --
        private void LoadData()
        {
            // Only the first row for the current customer is used, and a null result leaves every
            // default in place.
            locationModel = (Application.Current as App).SQLiteConnection.Table<LocationModel>().Where(x => x.customer_ID == App.Customer_ID).FirstOrDefault();
            if (locationModel != null)
            {
                // When IsAutoLocation is null, nothing is restored, not even the radius. For
                // example, with IsAutoLocation true and location "X", LocationCheck becomes true,
                // CurrentLocation becomes "X" and the slider takes the stored radius.
                if (locationModel.IsAutoLocation != null)
                {
                    if (locationModel.IsAutoLocation == true)
                    {
                        LocationCheck = string.IsNullOrEmpty(locationModel.location) ? false : true;
                        CurrentLocation = string.IsNullOrEmpty(locationModel.location) ? CurrentLocation : locationModel.location;
                    }
                    else
                    {
                        MapCheck = string.IsNullOrEmpty(locationModel.location) ? false : true;
                        FixedLocation = string.IsNullOrEmpty(locationModel.location) ? FixedLocation : locationModel.location;
                    }
                    SliderValue = locationModel.radius;
                }
            }
        }

        private async void goBack(object obj)
        {
            (Application.Current as App).SQLiteConnection.DeleteAll<MapLocationHelpModel>();
            await _navigation.GoBackAsync();
        }

        private async void SelectLocation(object obj)
        {
            IsBusy = true;
            // The flags are set before navigating, so the map option is marked when the user
            // returns. IsBusy stays true until NavigateAsync completes.
            MapCheck = true;
            LocationCheck = false;
            await _navigation.NavigateAsync("MapViewPage");
            IsBusy = false;
        }
        private async void LookUpCurrentLocation(object obj)
        {
            IsBusy = true;
            // The flags are set optimistically; the catch below resets both to false if the lookup
            // throws.
            LocationCheck = true;
            MapCheck = false;
            try
            {
                // Internet access is required here because reverse geocoding runs only on this
                // branch.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // A throw here, for example when location access is refused, lands in the
                    // catch and shows the location alert; a null result shows the same alert
                    // through the else branch.
                    var deviceLocation = await Geolocation.GetLocationAsync();
                    if (deviceLocation != null)
                    {
                        var placemarks = await Geocoding.GetPlacemarksAsync(deviceLocation.Latitude, deviceLocation.Longitude);
                        var placemark = placemarks?.FirstOrDefault();
                        // Both spaces are always concatenated, so address is never empty once a
                        // placemark exists. If no placemark comes back, the member access throws
                        // and the catch shows the location alert.
                        string address = placemark.SubLocality + " " + placemark.Locality + " " + placemark.CountryName;
                        await Application.Current.MainPage.DisplayToastAsync(Resources["CurrentLocationText"] +address, 1000);
                        UserModel userModel = (Application.Current as App).SQLiteConnection.Table<UserModel>().FirstOrDefault();

                        
                        if (!string.IsNullOrEmpty(address))
                        {
                            CurrentLocation = address;
                            // Keeps the loaded row's location_ID, or 0 when none was loaded, and
                            // SaveLocation sends it as id. The radius set here is overwritten at
                            // save time anyway.
                            currentlocationModel = new LocationModel()
                            {
                                location = address,
                                latitude = deviceLocation.Latitude,
                                longitude = deviceLocation.Longitude,
                                IsAutoLocation = true,
                                customer_ID = App.Customer_ID,
                                location_ID= locationModel == null? 0 : locationModel.location_ID,
                                radius = Convert.ToInt32(SliderValue)
                            };
                            (Application.Current as App).SQLiteConnection.DeleteAll<MapLocationHelpModel>();
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please Enable Location to continue:", "Ok");
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please Enable Internet", "ok");
                }
            }
            catch (Exception ex)
            {
                LocationCheck = false;
                MapCheck = false;
                await Application.Current.MainPage.DisplayAlert("Alert", "Please Enable Location to continue:", "Ok");
            }
            IsBusy = false;

        }

        private async void SaveLocation(object ob)
        {
            IsBusy = true;
            try
            {
                // If LocationCheck is true but no lookup succeeded, locationModel keeps the loaded
                // row. If it is false, ReadMapLocation replaces locationModel only when a helper
                // row exists. When locationModel is still null, the next assignments throw, and
                // the catch reports the exception and shows the error alert.
                if (LocationCheck == true)
                {
                    if (currentlocationModel != null)
                    {
                        locationModel = currentlocationModel;
                    }
                }
                else
                {
                    ReadMapLocation();
                }
                var setlocationModel = new UpdateCustomerLocationModel();
                setlocationModel.id = locationModel.location_ID;
                setlocationModel.lat = locationModel.latitude;
                setlocationModel.lng = locationModel.longitude;
                setlocationModel.CreatedBy = App.Customer_ID.ToString();
                // The request and the local copy are rounded the same way. Convert.ToInt32 rounds
                // halves to even, so 24.5 becomes 24 and 25.5 becomes 26.
                setlocationModel.radius = Convert.ToInt32(SliderValue);
                locationModel.radius = Convert.ToInt32(SliderValue);
                setlocationModel.name = locationModel.location;
                var updateLocation = await _user.UpdateLocation(setlocationModel);
                // A null response and an unsuccessful response both fall through to the error
                // alert below.
                if (updateLocation != null)
                {
                    if (updateLocation.success)
                    {
                        await Application.Current.MainPage.DisplayToastAsync(Resources["LocationUpdateToast"], 1500);
                        (Application.Current as App).SQLiteConnection.DeleteAll<MapLocationHelpModel>();
                        (Application.Current as App).SQLiteConnection.DeleteAll<LocationModel>();
                        (Application.Current as App).SQLiteConnection.Insert(locationModel);
                        // Navigation to the main tabs happens only once the server accepted the
                        // update; otherwise the user is told and stays on this page.
                        await _navigation.NavigateAsync("/NavigationPage/MainTabPage");
                        // Reset before returning because the return skips the final IsBusy reset.
                        IsBusy = false;
                        return;
                    }
                }
                await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
            }
            catch (Exception ex)
            {
                // Device name and model, message and stack trace are sent with the error to App
                // Center Crashes before the generic alert is shown.
                Dictionary<string, string> data = new Dictionary<string, string>
                        {
                            {"Device Info:", DeviceInfo.Name+ " "+ DeviceInfo.Model },
                            {"Message:" , ex.Message},
                            {"StackTrace:" , ex.StackTrace}
                        };
                Crashes.TrackError(ex, data);
                await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
            }
            IsBusy = false;
        }

        /// <summary>
        /// Takes the first helper row without filtering by customer and uses the current slider
        /// value as the radius. Exceptions are reported and swallowed, leaving locationModel
        /// unchanged.
        /// </summary>
        private void ReadMapLocation()
        {
            try
            {
                MapLocationHelpModel mapLocationHelpModel = (Application.Current as App).SQLiteConnection.Table<MapLocationHelpModel>().FirstOrDefault();
                if (mapLocationHelpModel != null)
                {
                    locationModel = new LocationModel()
                    {
                        customer_ID = mapLocationHelpModel.customer_ID,
                        latitude = mapLocationHelpModel.latitude,
                        location = mapLocationHelpModel.location,
                        location_ID = mapLocationHelpModel.location_ID,
                        longitude = mapLocationHelpModel.longitude,
                        radius = Convert.ToInt32(SliderValue),
                        IsAutoLocation = mapLocationHelpModel.IsAutoLocation
                    };
                }
            }
            catch (Exception ex)
            {
                Dictionary<string, string> data = new Dictionary<string, string>
                        {
                            {"Message", ex.Message},
                            {"StackTrace", ex.StackTrace}
                        };
                Crashes.TrackError(ex, data);
            }
        }
        #endregion
    }
}
