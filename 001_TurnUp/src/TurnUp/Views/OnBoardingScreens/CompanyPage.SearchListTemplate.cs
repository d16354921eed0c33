/*
 * Builds the row template for the company search results in CompanyPage, showing each company's
 * name and location beside a heart toggle. The factory lambda creates a fresh set of controls and
 * tap recognizers for every row and wires them to the page's add, remove and open handlers. Two
 * bound visibility flags pick which heart a row shows, so the item type must expose
 * IsFavouriteCompany and IsNotFavouriteCompany as well as the name and location properties.
 */
using Xamarin.Forms;

namespace TurnUp.Views.OnBoardingScreens
{
	public partial class CompanyPage : ContentPage
	{
        private DataTemplate CreateSearchListTemplate()
        {
            // The lambda runs once per realized row, so no control or recognizer is shared between
            // rows; each handler's sender is the tapped view, whose BindingContext is that row's
            // item.
            return new DataTemplate(() =>
            {
                var addFavouriteSearchCompany = new TapGestureRecognizer();
                addFavouriteSearchCompany.Tapped += AddFavouriteCompanyFromSearchList;

                var removeFavouriteSearchCompany = new TapGestureRecognizer();
                removeFavouriteSearchCompany.Tapped += RemoveFavouriteCompanyFromSearchList;

                var companyResult = new TapGestureRecognizer();
                companyResult.Tapped += SearchResultCompany;

                var mainLayout = new StackLayout
                {
                    Margin = 0,
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Fill
                };

                var mainFrameContent = new Frame()
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.FromRgb(233, 235, 239),
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill
                };

                var mainStackLayout = new StackLayout()
                {
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };

                var labelContents = new StackLayout
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Spacing = 5
                };

                // Only the text column opens the company; the hearts are siblings of this stack,
                // so their taps go to their own recognizers instead.
                labelContents.GestureRecognizers.Add(companyResult);

                var companyNameLabel = new Label()
                {
                    FontSize = 18,
                    TextColor = Color.Black,
                };

                // A dynamic resource is looked up by key at runtime and follows later changes to
                // that resource.
                companyNameLabel.SetDynamicResource(Label.FontFamilyProperty, "Manrope-Bold");
                // Binding paths are case-sensitive and must match the item's property names
                // exactly, including the lowercase "companyName" against "Location" below.
                companyNameLabel.SetBinding(Label.TextProperty, "companyName");

                var companyLocation = new Label()
                {
                    FontSize = 16,
                    TextColor = Color.Black,
                };

                companyLocation.SetDynamicResource(Label.FontFamilyProperty, "Manrope-Regular");
                companyLocation.SetBinding(Label.TextProperty, "Location");

                var favouriteImage = new Image()
                {
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 50,
                    HorizontalOptions = LayoutOptions.End,
                    Source = new ImageSourceConverter().ConvertFromInvariantString("heart.png") as ImageSource,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 60,
                };

                // The filled heart shows only for favourites, so a tap on it removes the
                // favourite.
                favouriteImage.SetBinding(VisualElement.IsVisibleProperty, "IsFavouriteCompany");
                favouriteImage.GestureRecognizers.Add(removeFavouriteSearchCompany);

                var notFavouriteImage = new Image()
                {
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 50,
                    HorizontalOptions = LayoutOptions.End,
                    Source = new ImageSourceConverter().ConvertFromInvariantString("heart_empty.png") as ImageSource,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 60,
                };

                // Both hearts sit in the same slot; the flags must stay opposite, or both or
                // neither will appear.
                notFavouriteImage.SetBinding(VisualElement.IsVisibleProperty, "IsNotFavouriteCompany");
                notFavouriteImage.GestureRecognizers.Add(addFavouriteSearchCompany);

                labelContents.Children.Add(companyNameLabel);
                labelContents.Children.Add(companyLocation);

                // StartAndExpand on the text column takes the spare width and pushes both hearts
                // to the right edge.
                mainStackLayout.Children.Add(labelContents);
                mainStackLayout.Children.Add(favouriteImage);
                mainStackLayout.Children.Add(notFavouriteImage);

                mainFrameContent.Content = mainStackLayout;

                mainLayout.Children.Add(mainFrameContent);

                return mainLayout;
            });
        }
    }
}
