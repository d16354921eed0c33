/*
 * Backs the fifth of five onboarding steps, going by its button label, where the customer browses
 * nearby companies, searches them by text and marks or unmarks favourites before moving on to the
 * main tabs. Every load and search first reads the customer's stored location row from the app's
 * SQLite connection and stops when no row exists. The full list comes from getAllCompaniesAsync.
 * It runs once from the constructor and again after each successful favourite create or delete, so
 * the favourite flags are always reloaded from the server. Opening a company stores the chosen
 * company and employee pair, plus the next 30 days of open slots, in local tables before
 * navigating to the detail page.
 */
using MoreLinq;
using Prism.Navigation;
using Syncfusion.SfAutoComplete.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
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
    public class CompanyPageViewModel : BaseViewModel
    {
        #region --GLOBAL INIT--
        /// <summary>
        /// Variable to store the API's and instance
        /// </summary>
        bool searchView = false;
        bool searchTextVisible = false;
        private IOpenSlots _openslots { get; }
        string btnText = "";
        private INavigationService _navigationservice { get; }

        private ISearch _search { get; }
        private ICategory _category { get; }
        private ICompany _company { get; }

        private IFavouriteCompany _favouriteCompany { get; }
        #endregion
        LocationModel locationModel;
        ObservableCollection<SearchTestModel> searchList;
        ObservableCollection<Item> allCompanyList;
        ObservableCollection<CompanyCategoryList> companyCategoryList;
        public GetByCustomerIdOutput favouriteCompanyResult;

        #region --CONSTRUCTOR--
        /// <summary>
        /// Constructor
        /// </summary>
        public CompanyPageViewModel(INavigationService navigationservice, ISearch search, IOpenSlots openSlots, IFavouriteCompany favouriteCompany, ICategory category, ICompany company)
        {
            SearchList = new ObservableCollection<SearchTestModel>();
            _search = search;
            _category = category;
            _company = company;
            _favouriteCompany = favouriteCompany;
            _openslots = openSlots;
            _navigationservice = navigationservice;
            CompanyCategoryList = new ObservableCollection<CompanyCategoryList>();
            AllCompanyList = new ObservableCollection<Item>();
            // Next button label: the shared resource text followed by the step counter " 5/5".
            BtnText = Resources["OnBoardingNextButton"] + " 5/5";

            MainPageCommand = new Command(NavigationtonMainPage);
            // Started without awaiting, so the constructor returns at once; the method catches its
            // own exceptions and sets and clears IsBusy itself.
            _ = getAllCompaniesAsync();


        }
        #endregion

        #region --Command--
        public Command MainPageCommand { get; set; }
        #endregion

        #region --ON CLICK EVENTS--
        /// <summary>
        /// Marks a company as a favourite for App.Customer_ID. Only a successful create shows the
        /// toast and reloads the whole company list, which also sets and clears IsBusy on its own.
        /// An unsuccessful result shows nothing and changes nothing. An exception shows its message
        /// as a toast and is reported to App Center, and IsBusy is cleared after every path.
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
                if (createResult.success)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayToastAsync(Resources["CreateFavouriteCompany_Toast"], 1000);
                    await getAllCompaniesAsync();
                }
            }
            catch (Exception ex)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayToastAsync(ex.Message, 1000);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }
            IsBusy = false;
        }

        /// <summary>
        /// Remove Favourite
        /// </summary>
        /// <param name="favouriteCompanyId"></param>
        /// <returns></returns>
        public async Task RemoveFavouriteCompany(string favouriteCompanyId)
        {
            // Same flow as CreateFavouriteCompany, but the key is the favourite record's id as a
            // string, the favouriteCompanyId carried by each list item, rather than the company
            // id.
            IsBusy = true;
            try
            {
                DeleteOutput deleteResult = await _favouriteCompany.Delete(favouriteCompanyId);
                if (deleteResult.success)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayToastAsync(Resources["RemoveFavouriteCompany_Toast"], 1000);
                    await getAllCompaniesAsync();
                }
            }
            catch (Exception ex)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayToastAsync(ex.Message, 1000);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }
            IsBusy = false;
        }

        /// <summary>
        /// Set by SearchResult: true when the last search left SearchList empty or failed, false
        /// when it holds rows.
        /// </summary>
        public bool SearchTextVisible
        {
            get => searchTextVisible;
            set
            {
                searchTextVisible = value;
                NotifyPropertyChanged("SearchTextVisible");
            }
        }
        public bool SearchView
        {
            get => searchView;
            set
            {
                searchView = value;
                NotifyPropertyChanged("SearchView");
            }
        }
        #endregion

        #region --SEARCH METHODS--

        public ObservableCollection<SearchTestModel> SearchList
        {
            get => searchList;
            set
            {
                searchList = value;
                NotifyPropertyChanged("SearchList");
            }
        }

        /// <summary>
        /// Searching companies and employees around the stored location
        /// </summary>
        /// <param name="SearchText"></param>
        /// <returns></returns>
        public async Task SearchResult(string SearchText)
        {
            // Trimmed once here; both the keyword and the client-side filter below use this
            // trimmed text. A null argument throws here, before the try block, so the caller
            // receives the exception.
            SearchText = SearchText.Trim();
            // The first stored location row for App.Customer_ID is also kept in the field, so
            // CompanyDetail later reuses the same coordinates. Without a row the search returns at
            // once, and SearchList and SearchTextVisible keep their previous values.
            locationModel = (Xamarin.Forms.Application.Current as App).SQLiteConnection.Table<LocationModel>().Where(x => x.customer_ID == App.Customer_ID).FirstOrDefault();
            if (locationModel == null)
            {
                return;
            }
            PostSearchModel postSearch = new PostSearchModel();
            postSearch.customerId = App.Customer_ID;
            // The text is wrapped in percent signs on both sides; for example, "cut" is sent as
            // "%cut%".
            postSearch.keyword = "%" + SearchText.Trim() + "%";
            postSearch.lat = locationModel == null ? 50.7503 : locationModel.latitude;
            postSearch.@long = locationModel == null ? 3.6168 : locationModel.longitude;
            postSearch.skipCount = 0;
            // Asks for a single page from offset 0 with a very large maximum count and a radius of
            // 100, much narrower than the 10000 used by getAllCompaniesAsync.
            postSearch.maxResultCount = 999999999;
            postSearch.radius = 100;
            try
            {
                SearchResponseModel searchResult = await _search.GetSearchResult(postSearch);
                if (searchResult != null)
                {
                    // A null response leaves SearchList untouched; an empty item list clears it in
                    // the else branch.
                    if (searchResult.result.items.Count != 0)
                    {
                        SearchList.Clear();
                        // The server answer is filtered again on the client: an item stays if its
                        // company name or its user name contains the search text, ignoring case.
                        List<SearchResponseModel.Item> matchingItems = searchResult.result.items.Where(x => x.companyName.ToLower().Contains(SearchText.ToLower()) || x.userName.ToLower().Contains(SearchText.ToLower())).ToList();
                        // Sorted by company name, keeping only the first row for each name.
                        // Example with text "a": rows Acme/Ann, Acme/Bob and Beta/Cy all match,
                        // and if Ann came first in the server order the result is Acme, carrying
                        // Ann's user data, followed by Beta.
                        List<SearchResponseModel.Item> companyItems = matchingItems.OrderBy(item => item.companyName).DistinctBy(item => item.companyName).ToList();
                        if (companyItems.Count > 0)
                        {
                            foreach (var item in companyItems)
                            {
                                // Every row is typed as a company. The two favourite flags are
                                // always opposites, both taken from whether favoriteCompanyId is
                                // null, and the user name joins first and last name with a space.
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
                                    IsNotFavouriteCompany = item.favoriteCompanyId != null ? false : true,
                                });
                            }
                        }
                    }
                    else
                    {
                        if (SearchList != null)
                        {
                            SearchList.Clear();
                        }
                    }
                }
                // Reached whether or not the response was null, so the no-result hint always
                // follows what SearchList holds now.
                if (SearchList.Count > 0)
                {
                    SearchTextVisible = false;
                }
                else
                {
                    SearchTextVisible = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the service call, empties the list and shows the
                // no-result hint before reporting to App Center.
                if (SearchList != null)
                {
                    SearchList.Clear();
                }
                SearchTextVisible = true;
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }
        }


        /// <summary>
        /// Being async void, this hands control back to the caller at the first await, and
        /// completion cannot be observed. The EmployeeCompanyModel table is emptied before the
        /// insert, so it holds only this one selection.
        /// </summary>
        public async void CompanyDetail(int companyID, int UserId)
        {
            IsBusy = true;
            EmployeeCompanyModel model = new EmployeeCompanyModel
            {
                companyID = companyID,
                employeeID = UserId

            };
            (Xamarin.Forms.Application.Current as App).SQLiteConnection.DeleteAll<EmployeeCompanyModel>();
            (Xamarin.Forms.Application.Current as App).SQLiteConnection.Insert(model);
            // The slot window runs from now to 30 days ahead, with both ends in the universal
            // sortable "u" format.
            string today = DateTime.Now.ToString("u");
            string endDate = DateTime.Now.AddDays(30).ToString("u");
            // Coordinates come from the locationModel field loaded by the last search or company
            // load, falling back to fixed coordinates when it was never set. The radius here is
            // 10000.
            double latitude = locationModel == null ? 50.7503 : locationModel.latitude;
            double longitude = locationModel == null ? 3.6168 : locationModel.longitude;
            int radius = 10000;
            try
            {
                GetAllOpenSlotsModel getSlotsMonthly = await _openslots.GetSlotsWithOutPagination(today, endDate, latitude, longitude, radius, companyID, UserId);
                if (getSlotsMonthly != null)
                {
                    // A non-empty answer replaces the cached slot table, with InsertAll run in one
                    // transaction. An empty answer clears the table, and a null answer leaves the
                    // previous cache in place.
                    if (getSlotsMonthly.result.Count != 0)
                    {
                        ObservableCollection<GetAllOpenSlotsModel.Result> slots = new ObservableCollection<GetAllOpenSlotsModel.Result>(getSlotsMonthly.result);
                        (Xamarin.Forms.Application.Current as App).SQLiteConnection.DeleteAll<GetAllOpenSlotsModel.Result>();
                        (Xamarin.Forms.Application.Current as App).SQLiteConnection.InsertAll(slots, true);
                    }
                    else
                    {
                        (Xamarin.Forms.Application.Current as App).SQLiteConnection.DeleteAll<GetAllOpenSlotsModel.Result>();
                    }
                }
                // Navigation follows any of those three cases, but is skipped if the request or
                // the caching threw.
                await _navigationservice.NavigateAsync("CompanyDetailPage");
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }
            IsBusy = false;
        }

        private async void NavigationtonMainPage(object obj)
        {
            // The absolute path starting with "/" makes Prism rebuild the navigation stack with
            // the main tabs as its root, so the onboarding pages are not kept behind it.
            await _navigationservice.NavigateAsync("/NavigationPage/MainTabPage", useModalNavigation: false, animated: true);
        }

        /// <summary>
        /// Loads every company around the stored location into AllCompanyList. With no stored
        /// location it returns before touching IsBusy or the list.
        /// </summary>
        public async Task getAllCompaniesAsync()
        {

            locationModel = (Xamarin.Forms.Application.Current as App).SQLiteConnection.Table<LocationModel>().Where(x => x.customer_ID == App.Customer_ID).FirstOrDefault();
            if (locationModel == null) return;

            PostSearchModel postSearch = new PostSearchModel();
            postSearch.customerId = App.Customer_ID;
            postSearch.skipCount = 0;
            postSearch.maxResultCount = 100000;
            postSearch.radius = 10000;
            // This is the same pattern SearchResult builds from an empty text. The count of 100000
            // and radius of 10000 are far wider than the ones SearchResult uses.
            postSearch.keyword = "%%";
            postSearch.lat = locationModel == null ? 50.7503 : locationModel.latitude;
            postSearch.@long = locationModel == null ? 3.6168 : locationModel.longitude;
            // IsBusy is set only after the location check, so the early return above never leaves
            // it set.
            IsBusy = true;

            try
            {
                var searchResult = await _search.GetSearchResult(postSearch);
                // Rows that share a company id collapse to the first one; for example, three rows
                // for company 7 become one item. As in SearchResult, the two favourite flags are
                // opposites taken from whether favoriteCompanyId is null.
                var newItems = searchResult.result.items.DistinctBy(i => i.companyId).Select(i => new Item
                {
                    name = i.companyName,
                    companyCategoryName = i.categoryName,
                    categoryId = i.categoryId,
                    id = i.companyId,
                    favouriteCompanyId = i.favoriteCompanyId.ToString(),
                    isFavourite = i.favoriteCompanyId == null ? false : true,
                    IsNotFavouriteCompany = i.favoriteCompanyId == null ? true : false
                }).ToList();

                // A new collection replaces the old one instead of being edited in place, so the
                // setter raises AllCompanyList and bound views pick up the new instance.
                AllCompanyList = new ObservableCollection<Item>(newItems);
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayToastAsync(ex.Message, 1000);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, new Dictionary<string, string> { { "Message:", ex.Message } });
            }

            IsBusy = false;
        }
        #endregion

        public ObservableCollection<Item> AllCompanyList
        {
            get => allCompanyList;
            set
            {
                allCompanyList = value;
                NotifyPropertyChanged("AllCompanyList");
            }
        }

        public ObservableCollection<CompanyCategoryList> CompanyCategoryList
        {
            get => companyCategoryList;
            set
            {
                companyCategoryList = value;
                NotifyPropertyChanged("CompanyCategoryList");
            }
        }


        public string BtnText
        {
            get => btnText;
            set
            {
                btnText = value;
                NotifyPropertyChanged("BtnText");
            }
        }
    }
}
