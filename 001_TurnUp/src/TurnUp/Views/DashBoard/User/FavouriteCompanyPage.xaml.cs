/*
 * Code-behind for a page where the user searches companies and adds or removes favourites, passing
 * each action to the view model it holds. Focusing the search entry shows the close button.
 * Completing a non-empty search awaits the view model's SearchResult while IsBusy is set. Each add
 * or remove handler reads the tapped element's BindingContext: Item for favourites rows and
 * SearchTestModel for search rows. Every add or remove handler then calls searchclose_Clicked to
 * reset the search UI.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TurnUp.ViewModels.OnBoarding;
using TurnUp.Models.TestModel;
using TurnUp.Models.CompanyModel;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.Extensions;
using Prism;

namespace TurnUp.Views.DashBoard.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavouriteCompanyPage : ContentPage
    {
        FavouriteCompanyPageViewModel viewModel;

        public FavouriteCompanyPage(FavouriteCompanyPageViewModel vm)
        {
            InitializeComponent();
            viewModel = vm;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as cast sets viewModel to null when the binding context is another type, and
            // this replaces the instance given to the constructor.
            viewModel = this.BindingContext as FavouriteCompanyPageViewModel;

        }

        void SearchResultCompany(System.Object sender, System.EventArgs e)
        {
            // A row bound to an Item gives null here, so the tap does nothing.
            var company = (sender as BindableObject).BindingContext as SearchTestModel;
            if (company != null)
            {
                viewModel.CompanyDetail(company.companyId, 0);
            }
        }

        void SearchText_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            searchicon.IsVisible = false;
            viewModel.SearchView = true;
            searchclose.IsVisible = true;
        }

        void searchclose_Clicked(System.Object sender, System.EventArgs e)
        {
            searchicon.IsVisible = true;
            viewModel.SearchView = false;
            viewModel.SearchTextVisible = false;
            // Both checks let closing work before any search has filled SearchList.
            if(viewModel.SearchList != null)
            {
                if (viewModel.SearchList.Count != 0)
                { viewModel.SearchList.Clear(); }
            }
            searchclose.IsVisible = false;
            // Clearing the text means the next Completed event starts from an empty entry.
            SearchText.Text = string.Empty;
        }

        async void SearchText_Completed(System.Object sender, System.EventArgs e)
        {
            SearchText = sender as Controls.BorderlessEntry;
            if (!string.IsNullOrEmpty(SearchText.Text))
            {
                // IsBusy goes back to false only after SearchResult finishes.
                viewModel.IsBusy = true;
                viewModel.SearchView = true;
                await viewModel.SearchResult(SearchText.Text);
                viewModel.IsBusy = false;

            }
            else
            {
                // A null or empty keyword shows a toast for 1000 ms instead of starting a search.
                await Xamarin.Forms.Application.Current.MainPage.DisplayToastAsync("Enter a keyword", 1000);
            }
        }

        void AddFavouriteCompany(System.Object sender, System.EventArgs e)
        {
           
            var company = (sender as BindableObject).BindingContext as Item;
            if (company != null)
            {
                viewModel.CreateFavouriteCompany(company.id);
            }
            // Null arguments work here because searchclose_Clicked reads neither sender nor e.
            searchclose_Clicked(null, null);
        }

        void RemoveFavouriteCompany(System.Object sender, System.EventArgs e)
        {
            var company = (sender as BindableObject).BindingContext as Item;
            if (company != null)
            {
                // Favourites rows are removed by favouriteCompanyId, not by the company's id.
                viewModel.RemoveFavouriteCompany(company.favouriteCompanyId).GetAwaiter();
            }
            searchclose_Clicked(null, null);
        }

        void AddFavouriteCompanyFromSearchList(System.Object sender, System.EventArgs e)
        {
            var company = (sender as BindableObject).BindingContext as SearchTestModel;
            if (company != null)
            {
                viewModel.CreateFavouriteCompany(company.companyId).GetAwaiter();
            }
            searchclose_Clicked(null, null);
        }

        void RemoveFavouriteCompanyFromSearchList(System.Object sender, System.EventArgs e)
        {
            var company = (sender as BindableObject).BindingContext as SearchTestModel;
            // Unlike the other handlers, company is dereferenced before any null check.
            var companyId = company.favoriteCompanyId;
            if (companyId != null)
            {
                // Search rows carry their own favoriteCompanyId, which is the key passed for
                // removal.
                viewModel.RemoveFavouriteCompany(companyId).GetAwaiter();
            }
            searchclose_Clicked(null, null);
        }


    }
}
