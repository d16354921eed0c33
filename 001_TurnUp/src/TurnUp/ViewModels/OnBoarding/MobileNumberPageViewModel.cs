/*
 * Collects a first name, last name and phone number with a country code, checks the number against
 * a pattern for that country, and registers the customer with the server. After a successful
 * registration it settles on one location for the customer from three sources: a location already
 * cached in SQLite for that customer, the location the server returns, or the device's GPS
 * position turned into an address. The chosen location is kept in the locationModel field and then
 * replaces the cached LocationModel rows. Finally it stores the customer id and one-time code on
 * App and opens the OTP page, whose view model checks the typed code against App.OTP.
 */
using MoreLinq;
using Prism.Commands;
using Prism.Events;
using Prism.Modularity;
using Prism.Navigation;
using Progenda.Net.Api;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using TurnUp.Models.AuthenticationModel;
using TurnUp.Models.LocalModels;
using TurnUp.Models.TestModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.CommunityToolkit.Extensions;
using TurnUp.Services.Interfaces;
using Microsoft.AppCenter.Crashes;
using System.Text.RegularExpressions;

namespace TurnUp.ViewModels.OnBoarding
{
     public class MobileNumberPageViewModel : BaseViewModel
     {
       
        /// <summary>
        /// Button caption; the constructor sets it to the localized next label followed by the step
        /// marker "3/5".
        /// </summary>
        public string BtnText
        {
            get { return btnText; }
            set
            {
                btnText = value;
                NotifyPropertyChanged("BtnText");
            }
        }

        /// <summary>
        /// Error flag for the phone entry; isValid sets it true when the entry is empty and false
        /// otherwise, so the view can show or hide the field's message.
        /// </summary>
        public bool PhonenumberField
        {
            get { return phonenumberField; }
            set
            {
                phonenumberField = value;
                NotifyPropertyChanged("PhonenumberField");
            }
        }

        /// <summary>
        /// Error flag for the first-name entry, set by isValid in the same way as PhonenumberField.
        /// </summary>
        public bool NameField
        {

            get { return nameField; }
            set
            {
                nameField = value;
                NotifyPropertyChanged("NameField");
            }
        }

        public bool CheckError
        {
            get { return checkError; }
            set
            {
                checkError = value;
                NotifyPropertyChanged("CheckError");
            }
        }

        public bool BtnEnabled
        {
            get { return btnEnabled; }
            set
            {
                btnEnabled = value;
                NotifyPropertyChanged("BtnEnabled");
            }
        }

        
        public string NameEntry
        {
            get { return nameEntry; }
            set { nameEntry = value;
                NotifyPropertyChanged("NameEntry");
            }
        }
        /// <summary>
        /// Local part of the number as typed; CheckCorrectNumber puts the selected country code in
        /// front before matching, so the entry is expected without the code.
        /// </summary>
        public string PhonenumberEntry
        {
            get { return phonenumberEntry; }
            set
            {
                phonenumberEntry = value;
                NotifyPropertyChanged("PhonenumberEntry");
            }
        }
        /// <summary>
        /// Error flag for the last-name entry, set by isValid in the same way as PhonenumberField.
        /// </summary>
        public bool LastNameField
        {
            get { return lastNameField; }
            set
            {
                lastNameField = value;
                NotifyPropertyChanged("LastNameField");
            }
        }
        public string LastNameEnrty
        {
            get { return lastNameEnrty; }
            set
            {
                lastNameEnrty = value;
                NotifyPropertyChanged("LastNameEnrty");
            }
        }


        /// <summary>
        /// Country code the number is checked against; LoadData sets it to the first list item
        /// (+32), so it has a value before the user picks one.
        /// </summary>
        public MobileNumberListModel SelectedMobileNo
        {
            get { return selectedMobileNo; }
            set
            {
                selectedMobileNo = value;
                NotifyPropertyChanged("SelectedMobileNo");
            }
        }
        public ObservableCollection<MobileNumberListModel> ListOfMobileNo
        {
            get { return listOfMobileNo; }
            set
            {
                // Assigning the same collection instance again raises no change notification.
                if (listOfMobileNo == value)
                    return;

                listOfMobileNo = value;
                NotifyPropertyChanged("ListOfMobileNo");
            }
        }
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                // Ticking the box clears CheckError; unticking leaves CheckError unchanged.
                if (isChecked)
                {
                    CheckError = false;
                }
                NotifyPropertyChanged("IsChecked");
            }
        }

        string phonenumberEntry = "";
        string nameEntry = "";
        string lastNameEnrty = "";
        bool phonenumberField = false;
        bool btnEnabled = false;
        bool nameField = false;
       
        bool checkError= false;
        bool lastNameField;
        bool isChecked = false;
        MobileNumberListModel selectedMobileNo;
        ObservableCollection<MobileNumberListModel> listOfMobileNo;
        /// <summary>
        /// Location chosen during registration; the location helpers below fill it, and
        /// GetRegistered then writes it to SQLite.
        /// </summary>
        LocationModel locationModel;
        /// <summary>
        /// Full number with country code; CheckCorrectNumber builds it and GetRegistered sends it,
        /// so the check must run before registration.
        /// </summary>
        private string MobileNumber;
        string btnText = "";

        private INavigationService _navigationservice { get; }
        private IUserAuthenticate _user { get; }

        public MobileNumberPageViewModel(INavigationService navigationservice, IUserAuthenticate userAuthenticate)
        {
            _navigationservice = navigationservice;
            _user = userAuthenticate;
            BtnText = Resources["OnBoardingNextButton"] + " 3/5";
            LoadData();
            OtpPageCommand = new Command(NavigationtonOtpPage);
            GobackCommand = new Command(GoBack);
        }
        public Command OtpPageCommand { get; set; }
        public Command GobackCommand { get; set; }

        async void GoBack(object ob)
        {
            await _navigationservice.GoBackAsync();
        }

        /// <summary>
        /// Offers three country codes and preselects the first, Belgium (+32).
        /// </summary>
        void LoadData()
        {
            ListOfMobileNo = new ObservableCollection<MobileNumberListModel>() 
            {
                new MobileNumberListModel() { CountryName = "Belgium", number = "+32"},
                new MobileNumberListModel() { CountryName = "The Netherlands", number = "+31"},
                new MobileNumberListModel() { CountryName = "France", number = "+33"},
            };
            SelectedMobileNo = ListOfMobileNo[0];
        }
        
        /// <summary>
        /// Only a response that carries a result continues: it links the customer to the installed
        /// app version, resolves the location, replaces the cached location rows, stores the id and
        /// code on App and moves to the OTP page. A null response or result shows the generic error
        /// alert. An exception shows the same alert, clears IsBusy and is reported to App Center
        /// with device details.
        /// </summary>
        async Task GetRegistered()
        {
            try
            {
                RegisterUserModel registerModel = new RegisterUserModel()
                {
                    name = NameEntry,
                    lastname = LastNameEnrty,
                    phone = MobileNumber
                };

                var result = await _user.PostRegisterUser(registerModel);
                if (result != null)
                {
                    if (result.result != null)
                    {
                        CustomerAppVersionModel customerAppVersionModel = new CustomerAppVersionModel()
                        {
                            AppVersion = VersionTracking.CurrentVersion,
                            CustomerId = result.result.id
                        };
                        var appVersion = await _user.LinkCustomerToAppVersion(customerAppVersionModel);


                        // A cached location is reused only when it belongs to the customer id the
                        // server has just returned.
                        var StoredLocation = (App.Current as App).SQLiteConnection.Table<LocationModel>().Where(item => item.customer_ID == result.result.id).FirstOrDefault();
                        if (StoredLocation != null)
                        {
                            await SelectLocationSQLite(StoredLocation, result);
                        }
                        else
                        {
                            await SetLocationFromAPI(result);
                        }
                        (App.Current as App).SQLiteConnection.DeleteAll<LocationModel>();
                        (App.Current as App).SQLiteConnection.Insert(locationModel);
                        // OtpPageViewModel reads these two values: it compares the typed code with
                        // App.OTP and sends App.Customer_ID when verifying.
                        App.Customer_ID = result.result.id;
                        App.OTP = result.result.otp;
                        await _navigationservice.NavigateAsync("OtpPage");

                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                }
            }
            catch (Exception e)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                IsBusy = false;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e, new Dictionary<string, string>()
                {
                {"Message:",e.Message},
                {"Stack Trace:",e.StackTrace},
                {"Version",DeviceInfo.VersionString},
                {"Platform",DeviceInfo.Platform.ToString()},
                {"Name",DeviceInfo.Name},
    });
            }
        }


        /// <summary>
        /// Needs internet access and a device position. When both are present it reverse-geocodes
        /// the first placemark, shows the address in a toast, replaces the cached location with it,
        /// and returns true. With no internet or no position it shows an alert and returns false.
        /// If any step throws, it shows a toast and returns false.
        /// </summary>
        private async Task<bool> GetLocation(int ID, int? Location_ID)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    Location Location = await Geolocation.GetLocationAsync();
                    if (Location != null)
                    {
                        IEnumerable<Placemark> placemarks = await Geocoding.GetPlacemarksAsync(Location.Latitude, Location.Longitude);
                        Placemark placemark = placemarks?.FirstOrDefault();
                        // The address is six placemark parts, from street number to country,
                        // joined by single spaces; a missing part leaves an empty slot between the
                        // spaces.
                        string location_address = placemark.SubThoroughfare + " " + placemark.Thoroughfare + " " + placemark.SubLocality + " " + placemark.Locality + " " + placemark.AdminArea + " " + placemark.CountryName;
                        await Application.Current.MainPage.DisplayToastAsync(Resources["CurrentLocationText"] + location_address, 1000);

                        if (!string.IsNullOrEmpty(location_address))
                        {
                            // GPS-based location uses radius 100 and the server's location id, or
                            // 0 when there is none. IsAutoLocation true means SelectLocationSQLite
                            // keeps this row as it is on a later registration.
                            locationModel = new LocationModel
                            {
                                location = location_address,
                                latitude = Location.Latitude,
                                customer_ID = ID,
                                longitude = Location.Longitude,
                                radius = 100,
                                location_ID = Location_ID ?? 0,
                                IsAutoLocation = true
                            };
                            (App.Current as App).SQLiteConnection.DeleteAll<LocationModel>();
                            (App.Current as App).SQLiteConnection.Insert(locationModel);
                        }
                        return true;
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Please Enable Location to continue:", "Ok");

                        return false;
                    }

                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please Enable Internet", "ok");

                    return false;
                }
            }
            catch (Exception)
            {
                await Application.Current.MainPage.DisplayToastAsync("Location is disabled, Please Enable Location to find nearest results.", 1000);
                return false;
            }

        }

        /// <summary>
        /// Handler for OtpPageCommand. isValid runs first; empty fields stop the command with no
        /// message, relying on the field flags. Next comes the number check, then registration.
        /// IsBusy is cleared at the end on every path.
        /// </summary>
        private async void NavigationtonOtpPage(object obj)
        {
            IsBusy = true;

            if (isValid())
            {

                if (CheckCorrectNumber())
                {
                    await GetRegistered();

                }
                else
                {
                    await Application.Current.MainPage.DisplayToastAsync("Please Provide Valid Mobile Number with country code", 1500);
                }
            }
            IsBusy = false;

        }
        /// <summary>
        /// All three fields are checked even after one fails, so every empty field gets its flag in
        /// a single pass.
        /// </summary>
        bool isValid()
        {

            bool isValid = true;
            if (string.IsNullOrEmpty(PhonenumberEntry))
            {
                isValid = false;
                PhonenumberField = true;
            }
            else
            {
                PhonenumberField = false;
            }

            if (string.IsNullOrEmpty(NameEntry))
            {

                NameField = true;
                isValid = false;
            }
            else
            {
                NameField = false;
            }

            if (string.IsNullOrEmpty(LastNameEnrty))
            {
                LastNameField = true;
                isValid = false;
            }
            else
            {
                LastNameField = false;
            }
            return isValid;
        }

        bool CheckCorrectNumber()
        {
            // Example: entry 612345678 gives +31612345678. After 31 the pattern takes 6 as the
            // one-to-three area digits and 12345678 as the eight-digit block, so it matches.
            if(SelectedMobileNo.number == "+31")
            {
                MobileNumber = SelectedMobileNo.number + PhonenumberEntry;
                if (Regex.Match(MobileNumber, @"^((\+|0|)31)(\(0\)|)(\d{1,3})(\s|\-|)(\d{8}|\d{4}\s\d{4}|\d{2}\s\d{2}\s\d{2}\s\d{2})$").Success)
                {
                    return true;
                }
            }
            // The Belgian check matches 32 plus the entry: eleven digits in groups of 2-2-2-3-2,
            // with an optional dot, dash or space between groups. For example, 471234567 gives
            // 32471234567 (32 47 12 345 67). Only on a match is MobileNumber rebuilt with the plus
            // sign.
            if(SelectedMobileNo.number == "+32")
            {
                MobileNumber = "32" + PhonenumberEntry;
                if (Regex.Match(MobileNumber, @"^[0-9]{2}[.\- ]{0,1}[0-9]{2}[.\- ]{0,1}[0-9]{2}[.\- ]{0,1}[0-9]{3}[.\- ]{0,1}[0-9]{2}$").Success)
                {
                    MobileNumber = SelectedMobileNo.number + PhonenumberEntry;
                    return true;
                }
            }
            // Example: entry 612345678 gives +33612345678, where 33 is followed by the digit 6 and
            // the groups 12 34 56 78, so it matches. An entry starting with 0 fails, because the
            // first digit after 33 must be 1 to 9.
            if(SelectedMobileNo.number == "+33")
            {
                MobileNumber = SelectedMobileNo.number + PhonenumberEntry;
                if (Regex.Match(MobileNumber, @"^(?:(?:\+|0|)33[\s.-]{0,3}(?:\(0\)[\s.-]{0,3})?|0)[1-9](?:(?:[\s.-]?\d{2}){4}|\d{2}(?:[\s.-]?\d{3}){2})$").Success)
                    return true;
            }
            // Reached when the selected code is none of the three or its pattern fails;
            // MobileNumber may already hold the rejected number.
            return false;
        }

        /// <summary>
        /// Fallback when no location could be found: zero coordinates, radius 10 and IsAutoLocation
        /// null. Because the flag is null, SelectLocationSQLite tries the server location or GPS
        /// again on a later registration.
        /// </summary>
        private void NoLocationSelected(LoginResponseModel register)
        {
            locationModel = new LocationModel {
                location = null,
                latitude = 0,
                customer_ID = register.result.id,
                longitude = 0,
                radius = 10,
                location_ID = register.result.locationId ?? 0,
                IsAutoLocation = null
            };
        }
        /// <summary>
        /// Copies the server's saved location, with missing coordinates becoming 0. IsAutoLocation
        /// false marks the location as chosen rather than detected.
        /// </summary>
        private void SetLocationManually(LoginResponseModel register)
        {
            locationModel = new LocationModel {
                location = register.result.location.name,
                latitude = register.result.location.lat ?? 0,
                customer_ID = register.result.id,
                longitude = register.result.location.@long ?? 0,
                radius = register.result.location.radius,
                location_ID = register.result.location.id,
                IsAutoLocation = false
            };
        }

        /// <summary>
        /// Starts from the cached row. If it is auto-detected (true), it is kept. If it is manual
        /// (false), it is replaced by the server location when one exists. If the flag is null, the
        /// server location is used when present, otherwise GPS; a failed GPS lookup leaves the
        /// cached row in place.
        /// </summary>
        private async Task SelectLocationSQLite(LocationModel StoredLocation, LoginResponseModel register)
        {
            locationModel = StoredLocation;
            if (StoredLocation.IsAutoLocation != null)
            {
                if (!StoredLocation.IsAutoLocation.Value)
                {
                    if (register.result.location != null)
                    {
                        SetLocationManually(register);
                    }
                }
            }
            else
            {
                if (register.result.location != null)
                {
                    SetLocationManually(register);
                }
                else
                {
                    await GetLocation(register.result.id, register.result.locationId);
                }
            }
        }

        /// <summary>
        /// Used when nothing is cached for the customer. A server location with a name is taken as
        /// is. A server location without a name, or no server location at all, falls back to GPS,
        /// and if GPS fails, to NoLocationSelected.
        /// </summary>
        private async Task SetLocationFromAPI(LoginResponseModel register)
        {
            if (register.result.location != null)
            {
                if (!string.IsNullOrEmpty(register.result.location.name))
                {
                    SetLocationManually(register);
                }
                else
                {
                    var value = await GetLocation(register.result.id, register.result.locationId);
                    if (!value)
                    {
                        NoLocationSelected(register);
                    }
                }
            }
            else
            {
                var value = await GetLocation(register.result.id, register.result.locationId ?? 0);
                if (!value)
                {
                    NoLocationSelected(register);
                }
            }
        }
    }
}
