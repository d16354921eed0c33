/*
 * Shows the customer's notification categories, lets each be toggled, and offers a prompt frame
 * asking to allow notifications. The constructor decides from the stored NotificationEnabledModel
 * row whether that frame shows, and starts loading categories from the category service into
 * CategoryList. UpdateNotificationStatus sends one category's setting to the service. On success
 * it updates the matching items in CategoryList and shows a toast. The other commands only
 * navigate or hide the frame with a toast.
 */
using MoreLinq;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using TurnUp.Helpers;
using TurnUp.Models.CategoryModel;
using TurnUp.Models.CustomerCategoryModel;
using TurnUp.Models.LocalModels;
using TurnUp.Models.TestModel;
using TurnUp.Services.Interfaces;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Result = TurnUp.Models.CategoryModel.GetCustomerCategorySP.Result;


namespace TurnUp.ViewModels.UserProfile
{
    public class NotificationPreferenceViewModel : BaseViewModel
    {
        INavigationService _navigationservice { get; }

        ICategory _category { get; }

        ObservableCollection<NotificationListModel> notificationList;
        ObservableCollection<Result> categoryList;

        bool notificationFrameVisible = false;

        public bool NotificationFrameVisible
        {
            get
            {
                return notificationFrameVisible;
            }
            set
            {
                notificationFrameVisible = value;
                NotifyPropertyChanged();
            }
        }


        public ObservableCollection<NotificationListModel> NotificationList
        {
            get
            {
                return notificationList;
            }
            set
            {
                notificationList = value;
                NotifyPropertyChanged();
            }
        }

        public ObservableCollection<Result> CategoryList
        {
            get
            {
                return categoryList;
            }
            set
            {
                categoryList = value;
                NotifyPropertyChanged();
            }
        }


        public NotificationPreferenceViewModel(INavigationService navigationservice, ICategory category)
        {
            SetNotificationCommand = new Command(SetNotification);
            _navigationservice = navigationservice;
            _category = category;
            ViewFavouriteCompanyCommand = new Command(ViewFavouriteCompany);


            // The frame shows when no setting row exists yet or when the stored row says
            // notifications are disabled; only a stored enabled row keeps it hidden.
            NotificationEnabledModel notificationSetting = ((App)Application.Current).SQLiteConnection.Table<NotificationEnabledModel>().FirstOrDefault();
            if (notificationSetting != null)
            {
                if (!notificationSetting.IsNotificationEnabled)
                    NotificationFrameVisible = true;
            }
            else
            {
                NotificationFrameVisible = true;
            }




            // loadData is async void, so the constructor runs it only up to its first await. The
            // commands below are assigned while categories are still loading, and IsBusy is
            // already true.
            loadData();
            GobackCommand = new Command(Goback);
            NotificationOKCommand = new Command(NotificationOK);
            NotificationCancelCommand = new Command(NotificationCancel);
            NotificationCommand = new Command(NotificationAlert);
            SaveCommand = new Command(SaveSettings);

        }



        public Command SetNotificationCommand { get; set; }



        public Command ViewFavouriteCompanyCommand { get; set; }


        public Command GobackCommand { get; set; }

        public Command NotificationOKCommand { get; set; }

        public Command NotificationCancelCommand { get; set; }

        public Command NotificationCommand { get; set; }

        public Command SaveCommand { get; set; }

        private async void SetNotification(object obj)
        {
            await _navigationservice.NavigateAsync("NotificationsPage");
        }
        private async void ViewFavouriteCompany(object obj)
        {

            await _navigationservice.NavigateAsync("FavouriteCompanyPage");
        }

        /// <summary>
        /// Only hides the frame and shows a one-second toast; no preference is stored here.
        /// </summary>
        private async void NotificationOK(object obj)
        {

            NotificationFrameVisible = false;
            await App.Current.MainPage.DisplayToastAsync(Resources["NotificationStatusEnable_Text"], 1000);
        }

        private async void NotificationCancel(object obj)
        {

            NotificationFrameVisible = false;
            await App.Current.MainPage.DisplayToastAsync(Resources["NotificationStatusDisable_Text"], 1000);
        }


        /// <summary>
        /// IsBusy brackets the load; LoadCategories catches its own errors, so IsBusy returns to
        /// false even on failure.
        /// </summary>
        async void loadData()
        {
            IsBusy = true;
            await LoadCategories();

            IsBusy = false;
        }

        private async Task LoadCategories()
        {
            try
            {
                var categories = await _category.GetCustomerCategoriesSP(App.Customer_ID);
                // CategoryList is replaced only when both the response and its result are
                // non-null; otherwise the previous list, possibly null, stays.
                if (categories != null)
                {
                    if (categories.result != null)
                    {
                        CategoryList = new ObservableCollection<Result>(categories.result);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors show a localized alert and report the message to App Center, without a
                // stack trace.
                await App.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
                   new Dictionary<string, string>
                   {
                    { "Message:", ex.Message },
                   });
            }
        }
        private async void Goback(object obj)
        {
            await _navigationservice.GoBackAsync();
        }


        private async void NotificationAlert(object obj)
        {

            // Shows a native alert with fixed text; OK returns true and cancel returns false.
            bool alert = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert
                ("Dorrovan wil je push salo notificaties sturen",

                "Blijf op de hoogte van gereserveerde en last-minute afspraken of deals in jouw buurt.",
                "Ok",
                "cancel");
            // The frame is hidden here and again inside NotificationOK or NotificationCancel,
            // which also choose the toast text.
            NotificationFrameVisible = false;

            if (alert)
            {
                NotificationOK(null);
            }
            else
            {
                NotificationCancel(null);
            }
        }

        private async void SaveSettings(object obj)
        {
            IsBusy = true;

            // Saves nothing itself: toggles reach the service through UpdateNotificationStatus, so
            // this only resets navigation to the main tabs.
            await _navigationservice.NavigateAsync("/NavigationPage/MainTabPage", null, false, true);



            IsBusy = false;
        }

        /// <summary>
        /// Returns nothing to the caller; the outcome reaches the user as a toast or an alert.
        /// </summary>
        public async Task UpdateNotificationStatus(Result model, bool state)
        {
            try
            {
                // The request takes its flag from model.isNoticationEnabled, while the local list
                // and the toast use state. A null flag makes .Value throw, which lands in the
                // catch block.
                var categoryModel = new CreateCustomerCategorySPModel()
                {
                    categoryId = model.categoryId,
                    customerId = App.Customer_ID,
                    isNoticationEnabled = model.isNoticationEnabled.Value,
                    createdOn = DateTime.Now
                };
                var update_status = await _category.CreateCustomerCategorySP(categoryModel);

                // A null response does nothing visible; an unsuccessful one shows the error alert
                // and leaves CategoryList unchanged.
                if (update_status != null)
                {
                    if (update_status.success)
                    {
                        // The MoreLinq ForEach sets state on every item with the same categoryId,
                        // so bound items show the saved value.
                        CategoryList.ForEach(item => {
                            if (model.categoryId == item.categoryId)
                                item.isNoticationEnabled = state;
                        });
                        if (state)
                        {
                            await App.Current.MainPage.DisplayToastAsync(Resources["NotificationStatusEnable_Text"], 1000);
                        }
                        else
                        {
                            await App.Current.MainPage.DisplayToastAsync(Resources["NotificationStatusDisable_Text"], 1000);
                        }
                    }
                    else
                    {
                        await App.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                // After an exception the alert is shown and categories are reloaded from the
                // service. When the reload returns a result, the server's values replace the local
                // toggles.
                await App.Current.MainPage.DisplayAlert("Alert", Resources["ErrorAlert_Text"], "Ok");
                await LoadCategories();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex,
                    new Dictionary<string, string>
                    {
                        { "Message:", ex.Message },
                    });
            }
        }
    }
}
