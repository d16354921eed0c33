/*
 * Builds, in code, the item template for company search results in the dashboard view. Each item
 * becomes a card with the company name and location stacked on the left and an arrow image on the
 * right. Fonts come from a resource lookup that checks the view's own resources before the
 * application's. A tap on any row goes to the view's SearchResultCompany handler.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TurnUp.Views.DashBoard
{
    public partial class DashBoardView : ContentView
    {
        private DataTemplate CreateCompanySearchResultTemplate()
        {
            // The factory runs once for each item shown, so every row gets its own labels, layouts
            // and tap recognizer, and its bindings resolve against that row's BindingContext.
            return new DataTemplate(() =>
            {
                // If the font key is found in neither resource set, FindStaticResource returns
                // null and the cast yields null.
                var companyNameLabel = new Label
                {
                    FontFamily = (string)FindStaticResource("Manrope-Bold"),
                    FontSize = 18d,
                    TextColor = Color.Black
                };
                companyNameLabel.SetBinding(Label.TextProperty, "companyName");

                var locationLabel = new Label
                {
                    FontFamily = (string)FindStaticResource("Manrope-Regular"),
                    FontSize = 16d,
                    TextColor = Color.Black
                };
                locationLabel.SetBinding(Label.TextProperty, "Location");

                // StartAndExpand lets the text column take the free width in the horizontal row,
                // which pushes the arrow image to the row's end.
                var textStack = new StackLayout
                {
                    Padding = new Thickness(0d),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Spacing = 5d
                };
                textStack.Children.Add(companyNameLabel);
                textStack.Children.Add(locationLabel);

                var nextImage = new Image
                {
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 20d,
                    HorizontalOptions = LayoutOptions.End,
                    Source = ImageSource.FromFile("nextbtn.png"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 30d
                };

                var rowStack = new StackLayout
                {
                    Padding = new Thickness(10d),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d
                };
                rowStack.Children.Add(textStack);
                rowStack.Children.Add(nextImage);

                var card = new Frame
                {
                    Padding = new Thickness(0d),
                    BackgroundColor = new Color(0.9137254953384399, 0.9215686321258545, 0.9372549057006836, 1d),
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    Content = rowStack
                };

                var container = new StackLayout
                {
                    Margin = new Thickness(0d, 0d, 0d, 0d),
                    Padding = new Thickness(0d),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d,
                    VerticalOptions = LayoutOptions.Fill
                };
                // The recognizer is attached to the outer container rather than the frame, so a
                // tap anywhere on the card raises SearchResultCompany.
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += SearchResultCompany;
                container.GestureRecognizers.Add(tapGesture);
                container.Children.Add(card);

                return container;
            });
        }

        /// <summary>
        /// Checks this view's Resources first and the current application's second, returning the
        /// first match passed through PlatformValue, or null when neither source holds the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value.PlatformValue();
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value.PlatformValue();
            return null;
        }
    }
}
