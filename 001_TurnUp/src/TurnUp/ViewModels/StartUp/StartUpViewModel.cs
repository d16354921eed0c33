/*
 * Picks the first page at app start from the local SQLite store. The constructor starts LoadApp.
 * LoadApp reads the stored settings row and, on a first launch, writes a new one and opens the
 * last-minute page. Otherwise it goes to the main tabs if a user row is stored, or to the phone
 * number page if not.
 */
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using TurnUp.Models.LocalModels;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TurnUp.ViewModels.StartUp
{
    public class StartUpViewModel : BaseViewModel
    {
        #region Dependencies
        private INavigationService _navigationservice { get; }
        #endregion
        #region Private
        private bool FirstLaunch=true;
        #endregion
        public StartUpViewModel(INavigationService navigationservice)
        {
            _navigationservice = navigationservice;
           // GetAwaiter does not block, so the constructor returns while the reads and navigation
           // go on.
           LoadApp().GetAwaiter();
        }

        #region Methods
        async Task LoadApp()
        {
            IsBusy = true;
            var data = (Application.Current as App).SQLiteConnection.Table<SettingsModel>().FirstOrDefault();
            // With no settings row, FirstLaunch keeps its initial true whether or not
            // VersionTracking reports a first launch.
            if (data != null)
            {
                FirstLaunch = data.firstLaunch;
            }
            else
            {
                if(VersionTracking.IsFirstLaunchEver)
                {
                    FirstLaunch = true;
                }
            }
            if (FirstLaunch)
            {
                // DeleteAll before Insert leaves one row with firstLaunch false, so the next start
                // skips this path.
                FirstLaunch = false;
                var model = new SettingsModel();
                model.firstLaunch=FirstLaunch;
                (Application.Current as App).SQLiteConnection.DeleteAll<SettingsModel>();
                (Application.Current as App).SQLiteConnection.Insert(model);
                await _navigationservice.NavigateAsync("NavigationPage/LastMinutePage");
            }
            else
            {
                var userModel = (Application.Current as App).SQLiteConnection.Table<UserModel>().FirstOrDefault();
                if (userModel!=null)
                {
                    // Customer_ID is what the profile and notification view models send to the
                    // server.
                    App.Customer_ID = userModel.id;
                   // The leading slash makes Prism replace the whole navigation stack.
                   await _navigationservice.NavigateAsync(new Uri("/MainTabPage", UriKind.Absolute));
                }
                else
                {
                    await _navigationservice.NavigateAsync("NavigationPage/MobileNumberPage");
                }
            }
            IsBusy = false;
        } 
        #endregion
    }
}
