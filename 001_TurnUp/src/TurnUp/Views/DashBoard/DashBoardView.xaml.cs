/*
 * Code-behind for a dashboard view that turns taps, search-box events and list loads into calls on
 * the bound MainTabPageViewModel. The view model is captured when the binding context changes, so
 * every handler relies on OnBindingContextChanged having run with a MainTabPageViewModel bound.
 * Handlers read the tapped element's BindingContext to decide what to open, and set IsBusy before
 * asynchronous work or navigation. IsBusy is cleared here only on paths that end in this view,
 * such as alerts and finished searches. The search handlers toggle the search icon, the close
 * button and the view model's SearchView flag together.
 */
using System;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using TurnUp.Controls;
using TurnUp.Models.CategoryModel;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.LocalModels;
using TurnUp.Models.TestModel;
using TurnUp.ViewModels.DashBoard;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.DashBoard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashBoardView : ContentView
    {
        /// <summary>
        /// Stays null until a MainTabPageViewModel is bound, because the cast uses "as" and leaves
        /// null for any other context type.
        /// </summary>
        MainTabPageViewModel viewModel;
        public DashBoardView()
        {
            // Exceptions from InitializeComponent are written to the console and swallowed, so the
            // view can still be created with its named elements unset.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }

        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            viewModel = this.BindingContext as MainTabPageViewModel;
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            viewModel.IsBusy = true;
            string categoryName = "";
            var data = (sender as BindableObject).BindingContext as GetCategoriesModel.Result;
            if (data != null)
            {
                // data.name holds a JSON object with nl, fr and en entries. The language check is
                // case-insensitive, so "FR" picks fr, and any language other than nl or fr falls
                // back to en.
                var categoryNames = JsonConvert.DeserializeObject<CompanyNameLocaleModel>(data.name);
                if (categoryNames != null)
                {
                    if (App.CurrentLanguage.ToLower() == "nl")
                    {
                        categoryName = categoryNames.nl;
                    }
                    else if (App.CurrentLanguage.ToLower() == "fr")
                    {
                        categoryName = categoryNames.fr;
                    }
                    else
                    {
                        categoryName = categoryNames.en;
                    }
                }
                // Only categories whose state is true open details. Others show a "coming soon"
                // alert with the localized name in front, and IsBusy is cleared before that alert
                // so the busy state does not stay on behind it.
                if (data.state == true)
                {
                    viewModel.Categorydetail(data);
                }
                else
                {
                    viewModel.IsBusy = false;
                    await Application.Current.MainPage.DisplayAlert(viewModel.Resources["AlertTxt"], categoryName + " " + viewModel.Resources["ComingSoonText"], "Ok");
                }
            }
        }
        private async void SearchText_Completed(object sender, EventArgs e)
        {
            // Stores the sender in the SearchText field, which searchclose_Clicked later clears.
            // Null or empty text shows a 1000 ms toast instead of starting a search.
            SearchText = sender as BorderlessEntry;
            if (!string.IsNullOrEmpty(SearchText.Text))
            {
                viewModel.IsBusy = true;
                viewModel.SearchView = true;
                await viewModel.SearchResult(SearchText.Text);
                viewModel.IsBusy = false;
            }
            else
            {
                await Application.Current.MainPage.DisplayToastAsync("Enter a keyword", 1000);
            }
        }

        private void SearchText_Focused(object sender, FocusEventArgs e)
        {
            searchicon.IsVisible = false;
            viewModel.SearchView = true;
            searchclose.IsVisible = true;
        }

        private void searchclose_Clicked(object sender, EventArgs e)
        {
            searchicon.IsVisible = true;
            viewModel.SearchView = false;
            viewModel.SearchTextVisible = false;
            // SearchList can be null here, so it is cleared only when it exists and has items.
            if (viewModel.SearchList != null)
            {
                if (viewModel.SearchList.Count != 0)
                {
                    viewModel.SearchList.Clear();
                }
            }
            searchclose.IsVisible = false;
            SearchText.Text = string.Empty;
        }

        /// <summary>
        /// Does the same as SearchText_Focused, so that a tap also enters search mode.
        /// </summary>
        private void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            searchicon.IsVisible = false;
            viewModel.SearchView = true;
            searchclose.IsVisible = true;
        }

        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            var model = (sender as BindableObject).BindingContext as GetBlocksSPOutput.Item;
            if (model != null)
            {
                viewModel.IsBusy = true;
                // A timer of "00:00:00" means the reservation countdown has run out. In that case
                // an alert is shown and the last-minute companies are reloaded; otherwise the
                // treatment is loaded. IsBusy is cleared after either await.
                if (model.Timer == "00:00:00")
                {
                    await Application.Current.MainPage.DisplayAlert(viewModel.Resources["AlertTxt"], "Reservation expired", "Ok");
                    await viewModel.LoadLastMinuteCompanies();
                }
                else
                {
                    await viewModel.GetTreatment(model);
                }
                viewModel.IsBusy = false;
            }

        }

        private void SearchResultCompany(object sender, EventArgs e)
        {
            var searchResult = (sender as BindableObject).BindingContext as SearchTestModel;
            if (searchResult != null)
            {
                // Passes 0 as the second argument because a company result has no user attached.
                viewModel.CompanyDetail(searchResult.companyId, 0);
            }
        }

        private void horizontalList_Loaded(object sender, ListViewLoadedEventArgs e)
        {
            // Only on Android, a platform service is resolved to enable nested scrolling on
            // horizontalList.
            if (Device.RuntimePlatform == Device.Android)
                DependencyService.Get<ISFListScrollEnable>().SetNestedScrollingEnabled(horizontalList);
        }

        private void SearchResultEmployee(object sender, EventArgs e)
        {


            var searchResult = (sender as BindableObject).BindingContext as SearchTestModel;
            if (searchResult != null)
            {
                // An employee result passes both its companyId and its userId.
                viewModel.CompanyDetail(searchResult.companyId, searchResult.userId);
            }
        }

        private async void GoToCompanyPage(object sender, EventArgs e)
        {
            var data = (sender as BindableObject).BindingContext as GetBlocksSPOutput.Item;
            if(viewModel != null)
            {
                if(data != null)
                {
                    // Blocks with a Link open through Launcher without touching the busy state.
                    // Other blocks replace the stored EmployeeCompanyModel rows before navigating.
                    if(!string.IsNullOrEmpty(data.Link))
                    {
                        await Launcher.OpenAsync(data.Link);
                    }
                    else
                    {
                        viewModel.IsBusy = true;
                        // DeleteAll followed by Insert leaves exactly one row, holding this
                        // company and employee 0.
                        EmployeeCompanyModel model = new EmployeeCompanyModel()
                        {
                            companyID = data.companyId,
                            employeeID = 0,
                        };
                        (Application.Current as App).SQLiteConnection.DeleteAll<EmployeeCompanyModel>();
                        (Application.Current as App).SQLiteConnection.Insert(model);
                        viewModel.CompanyDetail(data.companyId, 0);
                    }

                }
               
            }
        }
    }

}
