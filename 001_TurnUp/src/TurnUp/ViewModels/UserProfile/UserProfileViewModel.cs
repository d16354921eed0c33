/*
 * Edits the signed-in user's first and last name. The constructor fills the bound fields from the
 * single stored UserModel row. SaveProfile sends the names with App.Customer_ID and, on success,
 * fetches the profile back. It then replaces the local row with the server's values, so the store
 * and the screen match the server.
 */
using Prism.Navigation;
using System;
using System.Linq;
using TurnUp.Models.LocalModels;
using TurnUp.Models.UserProfileModel;
using TurnUp.Services.Interfaces;
using Xamarin.Forms;

namespace TurnUp.ViewModels.UserProfile
{
    public class UserProfileViewModel : BaseViewModel
    {
        #region Private
        private string firstname="";
        private string lastname = "";
        /// <summary>
        /// This initial value stays in MobileNumber when no user row is stored or reading it
        /// throws.
        /// </summary>
        private string mobileno = "06872435678964";

        #endregion

        #region Public
        public string FirstName
        {
            get
            {
                return firstname;
            }
            set
            {
                firstname = value;
                NotifyPropertyChanged("FirstName");
            }
        }
        public string LastName
        {
            get
            {
                return lastname;
            }
            set
            {
                lastname = value;
                NotifyPropertyChanged("LastName");
            }
        }
        public string MobileNumber
        {
            get
            {
                return mobileno;
            }
            set
            {
                mobileno = value;
                NotifyPropertyChanged("MobileNumber");
            }
        }
        #endregion

        #region Private 
        /// <summary>
        /// Holds the last request sent, so its id is reused for the profile fetch that follows.
        /// </summary>
        TurnUp.Models.UserProfileModel.UpdateUserProfileModel profileUpdate;
        #endregion
        #region Dependencies
        private INavigationService _navigationservice { get; }
        private IUserProfile _user { get; }
        #endregion
        #region Constructor
        public UserProfileViewModel(INavigationService navigationService, IUserProfile user)
        {
            _navigationservice = navigationService;
            _user = user;
            GobackCommand = new Command(GoBack);
            SaveCommand = new Command(SaveProfile);
            // loadData runs synchronously, so the fields are filled before the constructor
            // returns.
            loadData();
        }
        #endregion

        #region Commands
        public Command GobackCommand { get; set; }
        public Command SaveCommand { get; set; }
        #endregion
        #region Methods
        private void loadData()
        {
            try
            {
                // Only the first row is read, and SaveProfile keeps the table to that one row.
                var data = (Application.Current as App).SQLiteConnection.Table<UserModel>().FirstOrDefault();
                if (data != null)
                {
                    FirstName = data.name;
                    LastName = data.lastname;
                    MobileNumber = data.phone;
                }
            }
            catch (Exception)
            {

            }
           
        }
        async void SaveProfile(object obj)
        {
            IsBusy = true;
            try
            {
                profileUpdate = new TurnUp.Models.UserProfileModel.UpdateUserProfileModel()
                {
                    name = this.FirstName,
                    lastname = this.LastName,
                    id = App.Customer_ID
                };
                // A null response throws into the catch below, which clears the busy flag and shows
                // the error alert.
                var update = await _user.UpdateUserProfile(profileUpdate);
                // If success is false, only the busy flag is cleared and no message is shown.
                if (update.success)
                {
                    // The profile is fetched back so the stored row holds server values, including
                    // phone and avatar, which are not edited here.
                    var user = await _user.GetUserProfile(profileUpdate.id);
                    if (user != null)
                    {
                        var userModel = new UserModel
                        {
                            name = user.result.name,
                            lastname = user.result.lastname,
                            phone = user.result.phone,
                            id = user.result.id,
                            avatar = user.result.avatar
                        };
                        (Application.Current as App).SQLiteConnection.DeleteAll<Models.LocalModels.UserModel>();
                        (Application.Current as App).SQLiteConnection.Insert(userModel);
                        // MobileNumber is not refreshed, so it keeps the value loaded at
                        // construction.
                        FirstName = user.result.name;
                        LastName = user.result.lastname;
                    }
                    // Busy is cleared before the alert is awaited, so it ends while the dialog is
                    // still open.
                    IsBusy = false;

                    await (Application.Current as Prism.PrismApplicationBase).MainPage.DisplayAlert(this.Resources["ProfileUpdateAlert_Heading"], this.Resources["ProfileUpdateAlert_Text"], "Ok");
                }
                else
                {
                    IsBusy = false;
                }
            }
            catch (Exception)
            {
                // A null user.result also ends here, after the update itself has succeeded on the
                // server.
                IsBusy = false;
                await (Application.Current as Prism.PrismApplicationBase).MainPage.DisplayAlert("Alert", this.Resources["ErrorAlert_Text"], "Ok");
            }
        }
        async void GoBack(object obj)
        {
            await _navigationservice.GoBackAsync();
        }
        #endregion
    }
}
