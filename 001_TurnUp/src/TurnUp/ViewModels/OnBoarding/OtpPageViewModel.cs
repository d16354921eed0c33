/*
 * Completes sign-up by checking the typed one-time code against App.OTP, which the mobile-number
 * step stores from the registration reply. On a match it reports the verification for
 * App.Customer_ID and replaces the cached UserModel rows with the returned profile. It then pushes
 * the cached location and language choice to the server and resets navigation to the company page.
 * Failures in the location and language updates are only reported to App Center, so they do not
 * stop the navigation.
 */
using Plugin.FirebasePushNotification;
using Prism.Commands;
using Prism.Events;
using Prism.Modularity;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using TurnUp.Models.AuthenticationModel;
using TurnUp.Models.LocalModels;
using TurnUp.Models.UserProfileModel;
using TurnUp.Services.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.CommunityToolkit.Extensions;
using Microsoft.AppCenter.Crashes;

namespace TurnUp.ViewModels.OnBoarding
{
    public class OtpPageViewModel : BaseViewModel
    {
        private INavigationService _navigationservice { get; }
        private IUserAuthenticate _user { get; }

        private IUserProfile _userprofile { get; }

        /// <summary>
        /// Button caption; the constructor sets it to the localized next label followed by the step
        /// marker "4/5".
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

        public string OTP
        {
            get { return otp; }
            set { otp = value;
                NotifyPropertyChanged("OTP");
            }
        }
        /// <summary>
        /// Error flag for the code entry; the command sets it true when it runs with an empty code.
        /// </summary>
        public bool OtpField
        {
            get
            {
                return otpField;
            }
            set
            {
                otpField = value;
                NotifyPropertyChanged("OtpField");

            }
        }

        bool otpField;
        string btnText="";
        string otp;
        public OtpPageViewModel(INavigationService navigationservice, IUserAuthenticate userAuthenticate, IUserProfile userProfile)
        {
            _navigationservice = navigationservice;
            _user = userAuthenticate;
            _userprofile = userProfile;
            BtnText = Resources["OnBoardingNextButton"] + " 4/5";
            LocationPageCommand = new Command(NavigationtonLocationPage);
        }

        public Command LocationPageCommand { get; set; }

        /// <summary>
        /// Pre-fills the entry with App.OTP and keeps IsBusy set during a short toast and a 500 ms
        /// pause.
        /// </summary>
        async Task LoadData()
        {
            IsBusy = true;

            OTP = App.OTP;
            await App.Current.MainPage.DisplayToastAsync("Please wait While Fetching OTP", 800);
            await Task.Delay(500);

            IsBusy = false;
        }

        /// <summary>
        /// Handler for LocationPageCommand. An empty code sets OtpField; a code shorter than 4
        /// characters gives a toast, for example "12". A longer code must equal App.OTP exactly:
        /// "1234" against App.OTP "1234" continues, while "1235" shows the invalid-code toast.
        /// Verification is sent only when App.Customer_ID is non-zero.
        /// </summary>
        private async void NavigationtonLocationPage(object obj)
        {
            if (string.IsNullOrEmpty(OTP))
            {
                OtpField = true;
            }
            else
            {
                if (OTP.Length < 4)
                {
                    await App.Current.MainPage.DisplayToastAsync("Please Provide Valid 4-digit OTP", 1000);
                }
                else
                {
                    if (OTP == App.OTP)
                    {
                        // IsBusy is raised only once the code matches; the last line of the method
                        // clears it on every path.
                        IsBusy = true;

                        if (App.Customer_ID != 0)
                        {
                            PostOTPModel postOTPModel = new PostOTPModel()
                            {
                                isVerified = true,
                                CustomerId = App.Customer_ID
                            };
                            try
                            {

                                var verifyResult = await _user.VerifyOTP(postOTPModel);
                                if (verifyResult != null)
                                {
                                    if (verifyResult.result != null)
                                    {
                                        UserModel userModel = new UserModel()
                                        {
                                            name = verifyResult.result.name,
                                            id = verifyResult.result.id,
                                            lastname = verifyResult.result.lastname,
                                            phone = verifyResult.result.phone,
                                            avatar = verifyResult.result.avatar
                                        };
                                        (App.Current as App).SQLiteConnection.DeleteAll<UserModel>();
                                        (App.Current as App).SQLiteConnection.Insert(userModel);
                                        // The user row is saved before the location and language
                                        // are pushed; both helpers catch their own exceptions, so
                                        // navigation happens even if they fail.
                                        await updateLocation();
                                        await UpdateLanguage();
                                        // The leading slash makes an absolute Prism navigation
                                        // that replaces the navigation stack, so going back does
                                        // not return to the onboarding pages.
                                        await _navigationservice.NavigateAsync("/NavigationPage/CompanyPage", null, false, true);
                                    }
                                }
                                // Covers both a null response and a response without a result; an
                                // exception goes to the catch block instead.
                                if (verifyResult?.result == null)
                                {
                                    await Application.Current.MainPage.DisplayAlert("Alert", "Unable to Proceed Right Now", "Ok");
                                }
                            }
                            catch (Exception e)
                            {
                                await Application.Current.MainPage.DisplayAlert("Alert", "Unable to Proceed Right Now", "Ok");
                                IsBusy = false;
                                Microsoft.AppCenter.Crashes.Crashes.TrackError(e, new Dictionary<string, string>()
                                {
                                    {"Message:",e.Message},
                                    {"StackTrace:",e.StackTrace},
                                });
                            }

                        }

                    }
                    else

                    {
                        await App.Current.MainPage.DisplayToastAsync(Resources["Invalid_OTP"], 1000);
                    }
                        
                }
            }

            IsBusy = false;
        }

        /// <summary>
        /// Sends the push token stored in SecureStorage under "FCM_Token", together with
        /// App.Customer_ID. Exceptions are reported to App Center with a label naming the call.
        /// </summary>
        private async Task UpdateFCMToken()
        {
            try
            {
                var token = await SecureStorage.GetAsync("FCM_Token");
                UpdateFCMTokenModel model = new UpdateFCMTokenModel();
                model.fcmRegistrationToken = token;
                model.id = App.Customer_ID;
                var UpdateFCMToken = await _userprofile.UpdateFCMToken(model);
                if (UpdateFCMToken != null)
                {
                    if (UpdateFCMToken.result != null)
                    {
                        if (!string.IsNullOrEmpty(UpdateFCMToken.result.fcmRegistrationToken))
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e, new Dictionary<string, string>()
                {
                        { "Exception_Function","Update FCM token API" },
                        {"Message:",e.Message},
                        {"StackTrace:",e.StackTrace},

                });
            }
        }

        /// <summary>
        /// Uses the language id from the first cached LangaugeModel row, or 1 when there is none.
        /// The customer id is also sent as CreatedBy text. Success is only written to the console,
        /// and exceptions are reported to App Center.
        /// </summary>
        private async Task UpdateLanguage()
        {
            try 
            {
           
            var languageLocalModel = (App.Current as App).SQLiteConnection.Table<LangaugeModel>().FirstOrDefault();
                UpdateCustomerLanguageModel languageModel = new UpdateCustomerLanguageModel();

                languageModel.id = App.Customer_ID;
                languageModel.CreatedBy = App.Customer_ID.ToString();
                languageModel.languageId = languageLocalModel == null ? 1 : languageLocalModel.LanguageID;
                var updateLang = await _userprofile.UpdateLanguage(languageModel);
                if (updateLang != null)
                {
                    if (updateLang.success)
                    {
                        System.Console.WriteLine("Langaue Updated Successfully");
                    }
                }
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e, new Dictionary<string, string>()
                {
                    {"Message:",e.Message},
                    {"StackTrace:",e.StackTrace},
                });
            }
    }


        /// <summary>
        /// Sends the first cached LocationModel row, mapped to the server's field names; the
        /// mobile-number step replaces that table with a single row. Nothing is sent when the table
        /// is empty. Exceptions are reported with the device name and model and the inner
        /// exception's message.
        /// </summary>
        private async Task  updateLocation()
        {
            try
            {
                var locationModel = (App.Current as App).SQLiteConnection.Table<LocationModel>().FirstOrDefault();
                if (locationModel != null)
                {
                    UpdateCustomerLocationModel location = new UpdateCustomerLocationModel
                    {
                        id = locationModel.location_ID,
                        name = locationModel.location,
                        lat = locationModel.latitude,
                        lng = locationModel.longitude,
                        radius = locationModel.radius,
                        CreatedBy = App.Customer_ID.ToString()
                    };
                   var updateLocation = await _userprofile.UpdateLocation(location);
                    if(updateLocation!= null)
                    {
                        if(updateLocation.success)
                        {
                            System.Console.WriteLine("Suceed");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e, new Dictionary<string, string>()
                {
                     {"Device Info:", DeviceInfo.Name + " " + DeviceInfo.Model },
                    {"Message:",e.Message},
                     {"Inner_Exception:",e.InnerException?.Message}
                });
            }
        }
    }
}
