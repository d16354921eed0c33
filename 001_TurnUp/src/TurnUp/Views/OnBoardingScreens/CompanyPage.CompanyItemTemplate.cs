/*
 * Builds, in code, the view for one company row: a name label, a filled heart and an empty heart,
 * laid out horizontally inside a white frame. The label text and each heart's visibility come from
 * bindings on the returned view's BindingContext, so the row shows whatever item it is bound to.
 * Tapping a heart runs the page's add or remove favourite handler.
 */
using TurnUp.ViewModels.DashBoard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.OnBoardingScreens
{
    public partial class CompanyPage : ContentPage
    {
        /// <summary>
        /// Looks in the page's own resources first, so a page-level entry overrides an
        /// application-level one with the same key.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value.PlatformValue();
            // The application dictionary's indexer throws if the key is missing there as well.
            return Application.Current.Resources[key].PlatformValue();
        }

        private View CreateCompanyItemView()
        {
            var nameLabel = new Label
            {
                Margin = new Thickness(45, 0, 0, 0),
                FontFamily = (string)GetStaticResource("Manrope-Regular"),
                FontSize = 18,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Binding paths are matched case-sensitively against the bound item's property names.
            nameLabel.SetBinding(Label.TextProperty, "name");

            var favouriteImage = new Image
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                Source = "heart.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 30
            };
            // Each heart's visibility is bound to its own property, "isFavourite" here and
            // "IsNotFavouriteCompany" below. Whether one, both or neither heart shows depends
            // entirely on those two values.
            favouriteImage.SetBinding(VisualElement.IsVisibleProperty, "isFavourite");
            var removeFavouriteTap = new TapGestureRecognizer();
            // The filled heart removes the favourite and the empty heart adds it, so tapping
            // whichever heart is visible toggles the state.
            removeFavouriteTap.Tapped += RemoveFavouriteCompany;
            favouriteImage.GestureRecognizers.Add(removeFavouriteTap);

            var notFavouriteImage = new Image
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                Source = "heart_empty.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 30
            };
            notFavouriteImage.SetBinding(VisualElement.IsVisibleProperty, "IsNotFavouriteCompany");
            var addFavouriteTap = new TapGestureRecognizer();
            addFavouriteTap.Tapped += AddFavouriteCompany;
            notFavouriteImage.GestureRecognizers.Add(addFavouriteTap);

            var rowLayout = new StackLayout
            {
                Padding = new Thickness(5),
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Child order sets the left-to-right order: name, then the two hearts.
            rowLayout.Children.Add(nameLabel);
            rowLayout.Children.Add(favouriteImage);
            rowLayout.Children.Add(notFavouriteImage);

            // Zero padding and no shadow make the frame a plain white background around the row.
            var frame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Content = rowLayout
            };

            var itemLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Fill
            };
            itemLayout.Children.Add(frame);
            return itemLayout;
        }
    }
}
