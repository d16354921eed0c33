/*
 * Lists the companies near the customer's stored location, searches them, marks or unmarks them as
 * favourites, and opens a company's details. On navigation to the page, getAllCompaniesAsync reads
 * the customer's LocationModel from the app's SQLite connection, queries the search service with a
 * wildcard keyword, and rebuilds CompaniesList with one entry per company id. Creating or removing
 * a favourite calls the favourite service and, on success, shows a toast and reloads the list the
 * same way. SearchResult fills SearchList and sets SearchTextVisible. CompanyDetail caches the
 * chosen company and its open slots for the next 30 days in SQLite before navigating to
 * CompanyDetailPage, reading the locationModel field that the reload and search methods set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using MoreLinq;
using Prism.Navigation;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.FavoriteCompany;
using TurnUp.Models.LocalModels;
using TurnUp.Models.OpenSlotsModel;
using TurnUp.Models.SearchModel;
using TurnUp.Models.TestModel;
using TurnUp.Services.Interfaces;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace TurnUp.ViewModels.OnBoarding
{
    public class FavouriteCompanyPageViewModel : BaseViewModel, INavigationAware
    {
        #region variables

        /// <summary>
        /// Services come from the constructor and sit in get-only properties, so none can be
        /// replaced after construction.
        /// </summary>
        private INavigationService _navigationservice { get; }

        private IFavouriteCompany _favouriteCompany { get; }

        private ISearch _search { get; }

        private IOpenSlots _openslots { get; }

        private ICompany _company { get; }

        /// <summary>
        /// Customer location last read from SQLite by getAllCompaniesAsync or SearchResult;
        /// CompanyDetail falls back to 0.0 coordinates while this is still null.
        /// </summary>
        LocationModel locationModel;

        private ObservableCollection<FavouriteCompanyList> favouriteCompanyList;

        private ObservableCollection<TurnUp.Models.CompanyModel.Item> companiesList;

        private ObservableCollection<SearchTestModel> searchList;

        #endregion variables
        #region properties
        public ObservableCollection<SearchTestModel> SearchList
        {
            get
            {
                return searchList;
            }

            set
            {
                searchList = value;
                NotifyPropertyChanged("SearchList");
            }
        }
        public ObservableCollection<TurnUp.Models.CompanyModel.Item> CompaniesList
        {
            get
            {
                return companiesList;
            }
            set
            {
                companiesList = value;
                NotifyPropertyChanged("CompaniesList");
            }
        }

        public ObservableCollection<FavouriteCompanyList> FavouriteCompanyList
        {
            get
            {
                return favouriteCompanyList;
            }
            set
            {
                favouriteCompanyList = value;
                NotifyPropertyChanged("FavouriteCompanyList");
            }
        }

        /// <summary>
        /// Backing field of SearchView, although it is declared above the SearchTextVisible
        /// property.
        /// </summary>
        bool searchView = false;
        public bool SearchTextVisible
        {
            get
            {
                return searchTextVisible;
            }
            set
            {
                searchTextVisible = value;
                NotifyPropertyChanged("SearchTextVisible");
            }
        }

        /// <summary>
        /// Backing field of SearchTextVisible; SearchResult sets it to true whenever a search ends
        /// with an empty SearchList.
        /// </summary>
        bool searchTextVisible = false;
        public bool SearchView
        {
            get
            {
                return searchView;
            }
            set
            {
                searchView = value;
                NotifyPropertyChanged("SearchView");
            }
        }
        #endregion properties
        #region Commands
        public Command GobackCommand { get; set; }
        #endregion Commands

        /// <summary>
        /// All three lists are created here, so views can bind before any load and later Clear and
        /// Add calls do not meet null.
        /// </summary>
        public FavouriteCompanyPageViewModel(INavigationService navigationservice, IFavouriteCompany favouriteCompany, ISearch search, IOpenSlots openSlots, ICompany company)
        {
            SearchList = new ObservableCollection<SearchTestModel>();
            _search = search;
            _openslots = openSlots;
            _company = company;
            _favouriteCompany = favouriteCompany;
            _navigationservice = navigationservice;
            GobackCommand = new Command(Goback);
            FavouriteCompanyList = new ObservableCollection<FavouriteCompanyList>();
            CompaniesList = new ObservableCollection<TurnUp.Models.CompanyModel.Item>();
        }


        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // The load task is started but not awaited, so navigation does not wait for the
            // company list to arrive.
            getAllCompaniesAsync().GetAwaiter();
        }
        private async void Goback(object obj)
        {
            await _navigationservice.GoBackAsync();
        }

        #region Methods
        /// <summary>
        /// Deletes by the favourite record id, not the company id. On success the list is rebuilt
        /// from the server so each item's favourite flags reflect the change; a result with success
        /// false shows nothing and keeps the list. IsBusy is reset after the catch, so it clears on
        /// every path that reaches the end.
        /// </summary>
        public async Task RemoveFavouriteCompany(string favouriteCompanyId)
        {
            IsBusy = true;
            try
            {
                DeleteOutput deleteResult = await _favouriteCompany.Delete(favouriteCompanyId);
                if (deleteResult.success == true)
                {
                    await Application.Current.MainPage.DisplayToastAsync(Resources["RemoveFavouriteCompany_Toast"], 1000);
                    // If getAllCompaniesAsync returns early because no location is stored, the
                    // list stays empty after this Clear.
                    CompaniesList.Clear();
                    await getAllCompaniesAsync();
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayToastAsync(ex.Message, 1000);
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }
            IsBusy = false;

        }
        /// <summary>
        /// Being async void, callers cannot await this method or catch its exceptions, and the two
        /// SQLite writes below run outside the try. After them the EmployeeCompanyModel table holds
        /// exactly one row, the current selection.
        /// </summary>
        public async void CompanyDetail(int companyID, int UserId)
        {
            IsBusy = true;
            EmployeeCompanyModel employeeCompanyModel = new EmployeeCompanyModel()
            {
                companyID = companyID,
                employeeID = UserId
            };
            (Application.Current as App).SQLiteConnection.DeleteAll<EmployeeCompanyModel>();
            (Application.Current as App).SQLiteConnection.Insert(employeeCompanyModel);
            // The slot window runs from now to 30 days later, both formatted with the "u" sortable
            // pattern, yyyy-MM-dd HH:mm:ssZ.
            string today = DateTime.Now.ToString("u");
            string endDate = DateTime.Now.AddDays(30).ToString("u");
            double latitude = locationModel == null ? 0.0 : locationModel.latitude;
            double longitude = locationModel == null ? 0.0 : locationModel.longitude;
            // Radius is 10000 here and in getAllCompaniesAsync, but 100 in SearchResult, in
            // whatever unit the services take.
            int radius = 10000;
            try
            {
                GetAllOpenSlotsModel getSlotsMonthly = await _openslots.GetSlotsWithOutPagination(today, endDate, latitude, longitude, radius, companyID, UserId);

                // A null response leaves the cached slots untouched, an empty result clears them,
                // and a non-empty one replaces the whole table. Navigation follows in all three
                // cases but is skipped if the service throws.
                if (getSlotsMonthly != null)
                {
                    if (getSlotsMonthly.result.Count != 0)
                    {
                        // Passing true to InsertAll runs all the inserts in one transaction.
                        ObservableCollection<TurnUp.Models.OpenSlotsModel.GetAllOpenSlotsModel.Result> slots =
                        new ObservableCollection<TurnUp.Models.OpenSlotsModel.GetAllOpenSlotsModel.Result>(getSlotsMonthly.result);
                        (Application.Current as App).SQLiteConnection.DeleteAll<TurnUp.Models.OpenSlotsModel.GetAllOpenSlotsModel.Result>();
                        (Application.Current as App).SQLiteConnection.InsertAll(slots,true);
                    }
                    else
                    {
                        (Application.Current as App).SQLiteConnection.DeleteAll<TurnUp.Models.OpenSlotsModel.GetAllOpenSlotsModel.Result>();
                    }

                }
                await _navigationservice.NavigateAsync("CompanyDetailPage");
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }
            IsBusy = false;
        }
        public async Task SearchResult(string SearchText)
        {
            // A stored location for the current customer is required; without one the method
            // returns before SearchList or SearchTextVisible change.
            locationModel = (Application.Current as App).SQLiteConnection.Table<LocationModel>().Where(x => x.customer_ID == App.Customer_ID).FirstOrDefault();
            if (locationModel == null) return;
            PostSearchModel postSearch = new PostSearchModel();
            postSearch.customerId = App.Customer_ID;
            // The trimmed text is wrapped in wildcards, e.g. " cafe " becomes "%cafe%".
            postSearch.keyword = "%" + SearchText.Trim() + "%";
            postSearch.lat = locationModel == null ? 0.0 : locationModel.latitude;
            postSearch.@long = locationModel == null ? 0.0 : locationModel.longitude;
            postSearch.skipCount = 0;
            // skipCount 0 with a very large maxResultCount asks for every match in a single page.
            postSearch.maxResultCount = 999999999;
            postSearch.radius = 100;
            try
            {
                SearchResponseModel searchResult = await _search.GetSearchResult(postSearch);
                if (searchResult != null)
                {
                    // When the server returns no items, the list is cleared too, so earlier
                    // results do not stay and the flag below becomes true.
                    if (searchResult.result.items.Count != 0)
                    {
                        SearchList.Clear();
                        // Server results are filtered again on the client: an item stays if its
                        // company or user name contains the trimmed text, ignoring case. E.g.
                        // "ann" keeps companyName "Annex" or userName "Joanna". DistinctBy on
                        // companyName then keeps the first item for each name.
                        List<TurnUp.Models.SearchModel.SearchResponseModel.Item> matchingItems = searchResult.result.items.Where(x => x.companyName.ToLower().Contains(SearchText.Trim().ToLower()) || x.userName.ToLower().Contains(SearchText.Trim().ToLower())).ToList();
                        List<TurnUp.Models.SearchModel.SearchResponseModel.Item> companyItems = matchingItems.DistinctBy(item => item.companyName).ToList();
                        if (companyItems.Count != 0)
                        {
                            foreach (TurnUp.Models.SearchModel.SearchResponseModel.Item item in companyItems)
                            {

                                // IsFavouriteCompany and IsNotFavouriteCompany are always
                                // opposite, both taken from whether favoriteCompanyId has a value.
                                SearchList.Add(new SearchTestModel
                                {

                                    companyName = item.companyName,
                                    Location = item.street + " " + item.city,
                                    companyId = item.companyId,
                                    distance = item.distance,
                                    userId = item.userId,
                                    userName = item.userName + " " + item.lastName,
                                    SearchType = "Company",
                                    favoriteCompanyId = item.favoriteCompanyId.ToString(),
                                    IsFavouriteCompany = item.favoriteCompanyId != null ? true : false,
                                    IsNotFavouriteCompany = item.favoriteCompanyId != null ? false : true
                                });
                            }
                        }
                    }
                    else
                    {
                        SearchList.Clear();
                    }
                }

            }
            catch (Exception ex)
            {
                // After a failure the list is emptied so no partial or earlier results remain.
                if (SearchList != null)
                {
                    SearchList.Clear();
                }
                SearchTextVisible = true;
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }

            // The empty state is decided from the final count, so a client filter that drops every
            // server item also shows it.
            if (SearchList.Count == 0)
            {
                SearchList.Clear();
                SearchTextVisible = true;
            }
            else
            {
                SearchTextVisible = false;
            }

        }
        /// <summary>
        /// Adds the company to the current customer's favourites, with the same toast, reload and
        /// IsBusy handling as RemoveFavouriteCompany.
        /// </summary>
        public async Task CreateFavouriteCompany(int companyId)
        {
            IsBusy = true;
            try
            {
                FavouriteCompanyInput favouriteCompanyInput = new FavouriteCompanyInput();
                favouriteCompanyInput.companyId = companyId;
                favouriteCompanyInput.customerId = App.Customer_ID;
                FavouriteCompanyOutput createResult = await _favouriteCompany.Create(favouriteCompanyInput);
                if (createResult.success == true)
                {
                    await Application.Current.MainPage.DisplayToastAsync(Resources["CreateFavouriteCompany_Toast"], 1000);
                    CompaniesList.Clear();
                    await getAllCompaniesAsync();
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayToastAsync(ex.Message, 1000); 
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }
            IsBusy = false;

        }


        /// <summary>
        /// Unlike SearchResult, there is no client-side text filter here, and duplicates are
        /// removed by companyId rather than by company name. IsBusy is set only after the location
        /// check, so an early return never leaves it changed.
        /// </summary>
        public async Task getAllCompaniesAsync()
        {
            locationModel = (Application.Current as App).SQLiteConnection.Table<LocationModel>().Where(x => x.customer_ID == App.Customer_ID).FirstOrDefault();
            if (locationModel == null) return;

            PostSearchModel postSearch = new PostSearchModel();
            postSearch.customerId = App.Customer_ID;
            postSearch.skipCount = 0;
            postSearch.maxResultCount = 100000;
            postSearch.radius = 10000;
            // A keyword of only wildcards asks for every company within the radius.
            postSearch.keyword = "%%";
            postSearch.lat = locationModel == null ? 0.0 : locationModel.latitude;
            postSearch.@long = locationModel == null ? 0.0 : locationModel.longitude;
            IsBusy = true;

            try
            {
                SearchResponseModel searchResult = await _search.GetSearchResult(postSearch);
                    // Each company becomes one Item whose isFavourite and IsNotFavouriteCompany
                    // flags are opposite, set from whether favoriteCompanyId has a value.
                    var newItems=searchResult.result.items.DistinctBy(i => i.companyId).Select(i => new Item
                    {
                        name=i.companyName,
                        companyCategoryName=i.categoryName,
                        categoryId=i.categoryId,
                        id=i.companyId,
                        favouriteCompanyId=i.favoriteCompanyId.ToString(),
                        isFavourite= i.favoriteCompanyId!=null? true : false,
                        IsNotFavouriteCompany = i.favoriteCompanyId != null ? false : true
                    }).ToList();
                    // The whole collection is replaced instead of cleared and refilled, so the
                    // setter raises a single change notification for CompaniesList.
                    CompaniesList = new ObservableCollection<Item>(newItems);
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayToastAsync(ex.Message, 1000); 
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }
            IsBusy = false;
        }









        /// <summary>
        /// There is nothing to do when leaving the page; the method exists to satisfy
        /// INavigationAware.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }
        #endregion
    }
}
