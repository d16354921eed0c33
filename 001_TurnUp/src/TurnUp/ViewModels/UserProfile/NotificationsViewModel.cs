/*
 * Shows the customer's notification setting for each category and sends changes to the server. The
 * constructor reads the local NotificationEnabledModel row to decide whether the permission frame
 * shows, then starts loading categories for App.Customer_ID. The view calls
 * UpdateNotificationStatus for one switch and SelectAllSwitchUpdateNotificationStatus for the
 * select-all switch. Each call posts a CreateCustomerCategorySPModel, patches the matching items
 * of CategoryList on success, and reloads from the server after an exception.
 * IsALLNoticationEnabled is derived from CategoryList, so it must follow any change to the items.
 */
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Result = TurnUp.Models.CategoryModel.GetCustomerCategorySP.Result;
using TurnUp.Models.CustomerCategoryModel;
using TurnUp.Models.LocalModels;
using TurnUp.Services.Interfaces;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using MoreLinq;

namespace TurnUp.ViewModels.UserProfile
{
    public class NotificationsViewModel : BaseViewModel
    {
        #region Dependencies
        private INavigationService _navigationservice { get; }
        private ICategory _category { get; }
        #endregion

        #region Private
        /// <summary>
        /// True while the permission prompt frame is shown.
        /// </summary>
        private bool notificationFrameVisible=false;
        /// <summary>
        /// Bound to the select-all switch and true only when no category is disabled.
        /// </summary>
        private bool isALLNoticationEnabled = false;
        private ObservableCollection<Models.TestModel.NotificationListModel> notificationList;
        /// <summary>
        /// Category rows from the server, changed in place after each successful update.
        /// </summary>
        private ObservableCollection<Result> categoryList;
        #endregion

        #region Public
        public bool NotificationFrameVisible
        {
            get
            {
                return notificationFrameVisible;
            }
            set
            {
                notificationFrameVisible = value;
                NotifyPropertyChanged("NotificationFrameVisible");
            }
        }
        public bool IsALLNoticationEnabled
        {
            get
            {
                return isALLNoticationEnabled;
            }
            set
            {
                isALLNoticationEnabled = value;
                NotifyPropertyChanged("IsALLNoticationEnabled");
            }
        }
        public ObservableCollection<Models.TestModel.NotificationListModel> NotificationList
        {
            get
            {
                return notificationList;
            }
            set
            {
                notificationList = value;
                NotifyPropertyChanged("NotificationList");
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
                NotifyPropertyChanged("CategoryList");
            }
        }
        #endregion

        #region Constructor
        public NotificationsViewModel(INavigationService navigationservice,ICategory category)
        {
            _navigationservice = navigationservice;
            _category = category;
            // The frame shows when there is no stored row or the stored row has notifications off.
            // If the row has them on, it stays hidden.
            var data=(Application.Current as App).SQLiteConnection.Table<NotificationEnabledModel>().FirstOrDefault();
            if(data !=null)
            {
                if(data.IsNotificationEnabled==false)
                {
                    NotificationFrameVisible = true;
                }
            }
            else
            {
                NotificationFrameVisible = true;
            }
            // loadData is async void, so the constructor does not wait for the categories, and
            // CategoryList is null until the server answers.
            loadData();
            GobackCommand = new Command(Goback);
            NotificationOKCommand = new Command(NotificationOK);
            NotificationCancelCommand = new Command(NotificationCancel);
            NotificationCommand = new Command(NotificationAlert);
            SaveCommand=new Command(SaveSettings);
        }
        #endregion 
        #region Commands
        public Command GobackCommand { get; set; }
        public Command NotificationOKCommand { get; set; }
        public Command NotificationCancelCommand { get; set; }
        public Command NotificationCommand { get; set; }
        public Command SaveCommand { get; set; }
        #endregion 
        
        #region Methods
        /// <summary>
        /// OK and Cancel each hide the frame and show a toast lasting 1000 ms. Their only
        /// difference is the resource text.
        /// </summary>
        private async void NotificationOK(object obj)
        {
            NotificationFrameVisible = false;
            await Application.Current.MainPage.DisplayToastAsync(this.Resources["NotificationStatusEnable_Text"], 1000);
        }
        private async void NotificationCancel(object obj)
        {
            NotificationFrameVisible = false;
            await Application.Current.MainPage.DisplayToastAsync(this.Resources["NotificationStatusDisable_Text"], 1000);

        }
        /// <summary>
        /// IsBusy stays true until LoadCategories finishes, including its error alert.
        /// </summary>
        private async void loadData()
        {
            IsBusy = true;
            await LoadCategories();
            IsBusy = false;
        }
        private async Task LoadCategories()
        {
            try
            {
                // A null response or a null result leaves CategoryList and the all flag as they
                // were.
                var categories = await _category.GetCustomerCategoriesSP(App.Customer_ID);
                if (categories != null)
                {
                    if (categories.result != null)
                    {
                        CategoryList = new ObservableCollection<Result>(categories.result);
                        // The flag is true only if no item is disabled. For example, three
                        // categories with one disabled give false. An empty list gives true.
                        IsALLNoticationEnabled = (CategoryList.Where(x => x.isNoticationEnabled == false).Count() > 0) ? false : true;

                    }
                }
               
            }
            catch (Exception ex)
            {
                // The alert is awaited before the error is tracked.
                await (Application.Current as Prism.PrismApplicationBase).MainPage.DisplayAlert("Alert", this.Resources["ErrorAlert_Text"], "Ok");
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<String, String> { { "Message:", ex.Message } });
            }

        }
        private async void Goback(object obj)
        {
            await _navigationservice.GoBackAsync();
        }
        private async void NotificationAlert(object obj)
        {
            // True is the "Ok" button, which leads to NotificationOK. Cancel leads to
            // NotificationCancel. Both also clear the frame, which has already been hidden here.
            var alert = await Application.Current.MainPage.DisplayAlert("Dorrovan wil je push salo notificaties sturen", "Blijf op de hoogte van gereserveerde en last-minute afspraken of deals in jouw buurt.", "Ok", "cancel");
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
        async void SaveSettings(object obj)
        {
            IsBusy = true;
            // The absolute path opens the tabs as a new stack instead of pushing onto this page.
            await _navigationservice.NavigateAsync("/NavigationPage/MainTabPage",null,false,true);
            IsBusy=false;   
        }
        /// <summary>
        /// Sends one category's new state and updates local items only once the server confirms it.
        /// </summary>
        public async Task UpdateNotificationStatus(Result model, bool state)
        {
            try
            {
                // createdOn uses local time from DateTime.Now.
                var categoryModel = new CreateCustomerCategorySPModel()
                {
                    categoryId = model.categoryId,
                    customerId = App.Customer_ID,
                    isNoticationEnabled = state,
                    createdOn = DateTime.Now
                };
                var update_status = await _category.CreateCustomerCategorySP(categoryModel);
                // A null response does nothing, with no alert or toast. A response with success
                // false shows the error alert and leaves the list unchanged.
                if(update_status!=null)
                {
                    if(update_status.success)
                    {
                        // The list is matched by categoryId, so every item with that id is set,
                        // not only the model instance passed in.
                        CategoryList.ForEach(item => {
                            if (model.categoryId == item.categoryId)
                            {
                                item.isNoticationEnabled = state;
                            }
                        });
                        // This recomputes the all flag so the select-all switch follows the single
                        // change. For example, enabling the last disabled category of three turns
                        // it true.
                        IsALLNoticationEnabled = (CategoryList.Where(x => x.isNoticationEnabled == false).Count() > 0) ? false : true;
                        if(state)
                        {
                            await Application.Current.MainPage.DisplayToastAsync(this.Resources["NotificationStatusEnable_Text"], 1000);
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayToastAsync(this.Resources["NotificationStatusDisable_Text"], 1000);
                        }
                    }
                    else
                    {
                        await (Application.Current as Prism.PrismApplicationBase).MainPage.DisplayAlert("Alert", this.Resources["ErrorAlert_Text"], "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                await (Application.Current as Prism.PrismApplicationBase).MainPage.DisplayAlert("Alert", this.Resources["ErrorAlert_Text"], "Ok");
                // Reloading replaces CategoryList with server state, so switches the user changed
                // in the view go back to what the server holds.
                await LoadCategories();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<String, String> { { "Message:", ex.Message } });
            }
        }
        /// <summary>
        /// Applies one state to every category in models with one server call each.
        /// </summary>
        public async Task SelectAllSwitchUpdateNotificationStatus(List<Result> models, bool state)
        {
            // IsBusy is cleared after both the success path and the catch block, since the final
            // assignment sits outside the try.
            IsBusy=true;
            try
            {
                // The calls run side by side and are all awaited, so the toast below and IsBusy =
                // false run after they finish, and their exceptions are caught by this try block.
                await Task.WhenAll(models.Select(async model => {
                    // Each model gets its own request with the same state and Customer_ID. An
                    // empty list finishes at once and still shows the toast.
                    var categoryModel = new CreateCustomerCategorySPModel()
                    {
                        categoryId = model.categoryId,
                        customerId = App.Customer_ID,
                        isNoticationEnabled = state,
                        createdOn = DateTime.Now
                    };
                    var update_status = await _category.CreateCustomerCategorySP(categoryModel);
                        if (update_status != null)
                        {
                            if (update_status.success)
                            {
                                CategoryList.ForEach(item => {
                                    // On a success only the item just sent is set.
                                    if (model.categoryId == item.categoryId)
                                    {
                                        item.isNoticationEnabled = state;
                                    }
                                });
                            }
                            else
                            {
                                // Each failed call shows its own alert, and the toast below still
                                // shows once every call is done.
                                await (Application.Current as Prism.PrismApplicationBase).MainPage.DisplayAlert("Alert", this.Resources["ErrorAlert_Text"], "Ok");
                            }
                        }
               }));
                // The toast follows the requested state, not how many calls succeeded.
                // IsALLNoticationEnabled is not recomputed in this method.
                if(state)
                {
                    await Application.Current.MainPage.DisplayToastAsync(this.Resources["NotificationStatusEnable_Text"], 1000);
                }
                else
                {
                    await Application.Current.MainPage.DisplayToastAsync(this.Resources["NotificationStatusDisable_Text"], 1000);
                }
            }
            catch (Exception ex)
            {
                await (Application.Current as Prism.PrismApplicationBase).MainPage.DisplayAlert("Alert", this.Resources["ErrorAlert_Text"], "Ok");
                // Task.WhenAll rethrows the first faulted call, and the reload brings back
                // whatever the server stored.
                await LoadCategories();
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<String, String> { { "Message:", ex.Message } });
            }
            IsBusy=false;
        }
        #endregion
    }
}
