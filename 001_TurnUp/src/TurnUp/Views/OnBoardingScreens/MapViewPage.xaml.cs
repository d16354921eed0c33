/*
 * Lets the user pick a location on a Google map and saves it locally. When the page appears, one
 * draggable pin is placed at the first stored LocationModel row, or at the device's position if no
 * row exists, and labelled with a reverse-geocoded address. Dragging the pin updates its position
 * and label, and picking an autocomplete prediction replaces every pin with one at the place's
 * coordinates from the view model. The button copies the first pin's label and coordinates into
 * the only MapLocationHelpModel row in SQLite and runs GobackCommand. The handlers share the vm
 * and pin fields and Maps.Pins, and each path clears IsBusy when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.SfAutoComplete.XForms;
using TurnUp.Models.GoogleMapModel;
using TurnUp.Models.LocalModels;
using TurnUp.ViewModels.OnBoarding;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.OnBoardingScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapViewPage : ContentPage
    {
        /// <summary>
        /// Set in the constructor and used by OnAppearing and Button_Clicked. The autocomplete
        /// handler reads BindingContext instead, which the constructor sets to this same object.
        /// </summary>
        MapPageViewModel vm;
        /// <summary>
        /// Holds the pin this page created most recently. The drag handler edits this field rather
        /// than e.Pin.
        /// </summary>
        Pin pin;
        public MapViewPage(MapPageViewModel viewModel)
        {
            InitializeComponent();
            vm = viewModel;
            BindingContext = vm;
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
        /// <summary>
        /// Runs only with internet access. A stored location takes priority over asking the device
        /// for a fix.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Only the first row of the table is read.
                    LocationModel locationdata = (Application.Current as App).SQLiteConnection.Table<LocationModel>().FirstOrDefault();
                    if (locationdata != null)
                    {
                        // A zero coordinate is swapped for 31 or 74 only for this lookup, while
                        // the pin still uses the stored values. For example, a stored (0, 74.3) is
                        // looked up at (31, 74.3) but pinned at (0, 74.3).
                        var placemarks = await Geocoding.GetPlacemarksAsync(locationdata.latitude == 0 ? 31 : locationdata.latitude, locationdata.longitude == 0 ? 74 : locationdata.longitude);

                        // The label joins the first placemark's parts with single spaces, so any
                        // empty part leaves extra spaces in the text.
                        var placemark = placemarks?.FirstOrDefault();
                        pin = new Pin()
                        {
                            Type = PinType.Place,
                            Label = placemark.SubThoroughfare + " " + placemark.Thoroughfare + " " + placemark.SubLocality + " " + placemark.Locality + " " + placemark.AdminArea + " " + placemark.CountryName,
                            Address = placemark.SubThoroughfare + " " + placemark.Thoroughfare + " " + placemark.SubLocality + " " + placemark.Locality + " " + placemark.AdminArea + " " + placemark.CountryName,
                            Position = new Position(locationdata.latitude, locationdata.longitude),
                            IsDraggable = true
                        };
                        Maps.Pins.Add(pin);
                        // Centres the map on the pin with an animated 500 m radius.
                        Maps.MoveToRegion(MapSpan.FromCenterAndRadius(pin.Position, Distance.FromMeters(500)), true);
                    }
                    else
                    {
                        // The device's position is requested only when no stored row exists.
                        var location = await Geolocation.GetLocationAsync();
                        if (location != null)
                        {
                            var placemarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);

                            var placemark = placemarks?.FirstOrDefault();

                            pin = new Pin()
                            {
                                Type = PinType.Place,
                                Label = placemark.SubThoroughfare + " " + placemark.Thoroughfare + " " + placemark.SubLocality + " " + placemark.Locality + " " + placemark.AdminArea + " " + placemark.CountryName,
                                Address = placemark.SubThoroughfare + " " + placemark.Thoroughfare + " " + placemark.SubLocality + " " + placemark.Locality + " " + placemark.AdminArea + " " + placemark.CountryName,
                                Position = new Position(location.Latitude, location.Longitude),
                                IsDraggable = true
                            };
                            Maps.Pins.Add(pin);
                            Maps.MoveToRegion(MapSpan.FromCenterAndRadius(pin.Position, Distance.FromMeters(500)), true);
                        }
                        else
                        {
                            // With no device fix, the user is alerted and the page navigates back
                            // without adding a pin.
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Please Enable Location to continue:", "Ok");
                            vm.GobackCommand.Execute(null);
                        }

                    }
                }
                else
                {
                    // Without internet the page only shows an alert. No pin is added and no
                    // navigation happens.
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert", "Please Enable Internet", "ok");
                }
                // Clears the busy flag after any of the branches above.
                vm.IsBusy = false;
            }
            catch (Exception)
            {
                // Any exception from the lookups ends the same way as a missing location: the busy
                // flag is cleared, an alert is shown and the page goes back.
                vm.IsBusy = false;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert", "Please Enable Location to continue:", "Ok");
                vm.GobackCommand.Execute(null);
            }
        }
        /// <summary>
        /// Reverse-geocodes the position where the pin was dropped, then moves the pin field there
        /// and gives it a new label. The pin's Address is not changed.
        /// </summary>
        async void Maps_PinDragEnd(object sender, PinDragEventArgs e)
        {
            try
            {
                var placemarks = await Geocoding.GetPlacemarksAsync(e.Pin.Position.Latitude, e.Pin.Position.Longitude);
                var place = placemarks?.FirstOrDefault();
                pin.Position = new Position(e.Pin.Position.Latitude, e.Pin.Position.Longitude);
                pin.Label = place.SubThoroughfare + " " + place.Thoroughfare + " " + place.SubLocality + " " + place.Locality + " " + place.AdminArea + " " + place.CountryName;
                // Recentres the map with a 100 m radius, which is tighter than the 500 m used
                // elsewhere.
                Maps.MoveToRegion(MapSpan.FromCenterAndRadius(pin.Position, Distance.FromMeters(100)), true);
            }
            catch (Exception ex)
            {
                // A failed lookup is reported to the user and tracked under the "Drag Pin" point.
                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Unable to proceed please try again later", "Ok");
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Point", "Drag Pin" }, { "Message", ex.Message } });
            }
        }
        /// <summary>
        /// Passes the chosen prediction's PlaceId to GetPlaceDetails. Existing pins are cleared
        /// only when details come back, so exactly one pin remains afterwards.
        /// </summary>
        async void SfAutoComplete_SelectionChanged(object sender, Syncfusion.SfAutoComplete.XForms.SelectionChangedEventArgs e)
        {
            var viewModel = BindingContext as MapPageViewModel;
            try
            {
                if (e.AddedItems != null)
                {
                    if (e.Value != null)
                    {
                        GooglePlaceAutoCompletePrediction data = (GooglePlaceAutoCompletePrediction)e.Value;
                        if (data != null)
                        {
                            viewModel.IsBusy = true;
                            var place = await viewModel.GetPlaceDetails(data.PlaceId);
                            if (place != null)
                            {
                                Maps.Pins.Clear();
                                // The label comes from the prediction's main and secondary text,
                                // not from reverse geocoding, and Address is left unset.
                                pin = new Pin()
                                {
                                    Type = PinType.Place,
                                    Position = new Position(place.Latitude, place.Longitude),
                                    Label = data.StructuredFormatting.MainText + " " + data.StructuredFormatting.SecondaryText,
                                    IsDraggable = true,
                                };
                                Maps.Pins.Add(pin);
                                Maps.MoveToRegion(MapSpan.FromCenterAndRadius(pin.Position, Distance.FromMeters(500)), true);
                            }
                            // Clears the busy flag even when the place lookup returns null.
                            viewModel.IsBusy = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This check is needed because viewModel comes from an as-cast and may be null.
                if (viewModel != null)
                {
                    viewModel.IsBusy = false;
                }
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Message", ex.Message } });
            }
        }
        /// <summary>
        /// Only the first pin in Maps.Pins is saved. With no pins, nothing is stored and the page
        /// stays open.
        /// </summary>
        async void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                vm.IsBusy = true;
                var dataPin = Maps.Pins;
                if (dataPin != null && dataPin.Count != 0)
                {
                    Pin data = dataPin.FirstOrDefault();
                    if (data != null)
                    {
                        // The stored LocationModel row is read only to reuse its location_ID.
                        LocationModel locationSQLite = (Application.Current as App).SQLiteConnection.Table<LocationModel>().FirstOrDefault();
                        MapLocationHelpModel locationModel = new MapLocationHelpModel();
                        locationModel.location = data.Label;
                        locationModel.latitude = data.Position.Latitude;
                        locationModel.longitude = data.Position.Longitude;
                        // Marks the saved location as chosen by hand rather than detected
                        // automatically.
                        locationModel.IsAutoLocation = false;
                        locationModel.customer_ID = App.Customer_ID;
                        // Uses the stored row's location_ID, or 0 when no row exists.
                        locationModel.location_ID = locationSQLite == null ? 0 : locationSQLite.location_ID;
                        (Application.Current as App).SQLiteConnection.DeleteAll<MapLocationHelpModel>();
                        (Application.Current as App).SQLiteConnection.Insert(locationModel);
                        // Navigation back happens only after the row has been saved.
                        vm.GobackCommand.Execute(null);
                        vm.IsBusy = false;
                    }
                }
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                // Any failure while saving shows an alert, is tracked under the "Selector
                // Location" point, and leaves the page open.
                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Alert", "Unable to proceed please try again later", "Ok");
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Point", "Selector Location" }, { "Message", ex.Message } });
                vm.IsBusy = false;
            }
        }
    }
}
