/*
 * Code-behind for a company list page with a search box. The constructor builds the group header
 * and item templates for the list and the template for search results. The event handlers pass
 * search, detail and favourite actions to the CompanyPageViewModel taken from the binding context.
 * Searching sets the view model's search flags and fills its search list; closing the search
 * resets those flags, empties the list and clears the entry. All four favourite add and remove
 * handlers end by closing the search.
 */
using System;
using TurnUp.Controls;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.TestModel;
using TurnUp.ViewModels.OnBoarding;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.OnBoardingScreens
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompanyPage : ContentPage
    {
        /// <summary>
        /// Set in OnBindingContextChanged; the handlers below use it, so they depend on the binding
        /// context being a CompanyPageViewModel.
        /// </summary>
        private CompanyPageViewModel viewModel;

        public CompanyPage()
        {
            // If building the templates fails, the error and stack trace are written to the
            // console and the page is still constructed.
            try
            {
                InitializeComponent();
                ((TemplateSelector)Resources["SearchTemplate"]).CompanyTemplate = CreateSearchListTemplate();
                companyList.GroupHeaderTemplate = CreateCategoryHeaderTemplate();
                // Each list item view is built in code by CreateCompanyItemView rather than from a
                // XAML template.
                companyList.ItemTemplate = new DataTemplate(CreateCompanyItemView);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            viewModel = BindingContext as CompanyPageViewModel;
        }

        private async void SearchText_Completed(object sender, System.EventArgs e)
        {
            // Keeps the entry that raised the event so searchclose_Clicked can clear its text
            // later.
            SearchText = sender as BorderlessEntry;
            if (!string.IsNullOrEmpty(SearchText.Text))
            {
                // IsBusy stays true while SearchResult runs and is set back to false only after it
                // completes.
                viewModel.IsBusy = true;
                viewModel.SearchView = true;
                await viewModel.SearchResult(SearchText.Text);
                viewModel.IsBusy = false;
             }
            else
            {
                // A null or empty keyword runs no search; a toast is shown for 1000 ms instead.
                await Application.Current.MainPage.DisplayToastAsync("Enter a keyword", 1000);
            }

        }

        private void SearchText_Focused(object sender, FocusEventArgs e)
        {
            // Focusing the entry switches to search mode and swaps the search icon for the close
            // button.
            searchicon.IsVisible = false;
            viewModel.SearchView = true;
            searchclose.IsVisible = true;
        }

        private void searchclose_Clicked(object sender, System.EventArgs e)
        {
            searchicon.IsVisible = true;
            viewModel.SearchView = false;
            viewModel.SearchTextVisible = false;
            // The search list is cleared only when it exists and has items.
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

        private void SearchResultCompany(object sender, System.EventArgs e)
        {
            // The tapped row's binding context is read as a SearchTestModel; any other context is
            // ignored.
            var selectedCompany = (sender as BindableObject).BindingContext as SearchTestModel;
            if (selectedCompany != null)
            {
                viewModel.CompanyDetail(selectedCompany.companyId, 0);
            }
        }

        private void AddFavouriteCompanyFromSearchList(object sender, System.EventArgs e)
        {
            var selectedCompany = (sender as BindableObject).BindingContext as SearchTestModel;
            if (selectedCompany != null)
            {
                // GetAwaiter() does not wait for the task, so the search is closed while the
                // request may still be running.
                viewModel.CreateFavouriteCompany(selectedCompany.companyId).GetAwaiter();
            }
            // Passes null arguments because the close handler ignores them; it only resets the
            // search state.
            searchclose_Clicked(null, null);
        }

        private void RemoveFavouriteCompanyFromSearchList(object sender, System.EventArgs e)
        {
            var selectedCompany = (sender as BindableObject).BindingContext as SearchTestModel;
            var favouriteCompanyId = selectedCompany.favoriteCompanyId;
            // A search row with no favourite id sends no remove request.
            if (favouriteCompanyId != null)
            {
                viewModel.RemoveFavouriteCompany(favouriteCompanyId).GetAwaiter();
            }
            searchclose_Clicked(null, null);
        }

        private void AddFavouriteCompany(object sender, System.EventArgs e)
        {
            
            // Rows of the main list are bound to Item rather than SearchTestModel, so the id and
            // favouriteCompanyId come from that type.
            var company = (sender as BindableObject).BindingContext as Item;
            if (company != null)
            {
                viewModel.CreateFavouriteCompany(company.id).GetAwaiter();
            }
            searchclose_Clicked(null, null);
        }

        private void RemoveFavouriteCompany(object sender, System.EventArgs e)
        {
            
            var company = (sender as BindableObject).BindingContext as Item;
             var favouriteCompanyId = company.favouriteCompanyId;
            if (favouriteCompanyId != null)
            {
                viewModel.RemoveFavouriteCompany(favouriteCompanyId).GetAwaiter();
            }
            searchclose_Clicked(null, null);
        }
    }
}
