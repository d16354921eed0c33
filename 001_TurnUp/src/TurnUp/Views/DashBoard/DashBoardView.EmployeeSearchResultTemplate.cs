/*
 * Builds, in code, the item template for the dashboard's employee search results and resolves the
 * fonts it uses. Each result is a grey frame holding name, company and location labels stacked
 * vertically, with an arrow image to their right. A tap anywhere on the row goes to
 * SearchResultEmployee. Fonts are looked up first in this view's resources and then in the
 * application's.
 */
using System;
using TurnUp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.DashBoard
{
    /// <summary>
    /// Class that contains logics related to DashBoardView.xaml
    /// </summary>
    public partial class DashBoardView : ContentView
    {
        /// <summary>
        /// Creates the template that shows one employee found by searching.
        /// </summary>
        /// <returns>The search result template.</returns>
        private DataTemplate CreateEmployeeSearchResultTemplate()
        {
            // The factory lambda runs once for each item the list displays, so every row gets its
            // own labels, layouts and tap recognizer rather than sharing them.
            return new DataTemplate(() =>
            {
                var userNameLabel = new Label
                {
                    FontFamily = this.GetFontFamily("Manrope-Bold"),
                    FontSize = 18d,
                    TextColor = Color.Black,
                };
                // Binding paths are resolved against each row's BindingContext and must match its
                // property names exactly, including case. A mismatch leaves the label blank
                // instead of throwing.
                userNameLabel.SetBinding(Label.TextProperty, "userName");

                var companyNameLabel = new Label
                {
                    FontFamily = this.GetFontFamily("Manrope-Bold"),
                    FontSize = 16d,
                    TextColor = Color.Black,
                };
                companyNameLabel.SetBinding(Label.TextProperty, "companyName");

                var locationLabel = new Label
                {
                    FontFamily = this.GetFontFamily("Manrope-Regular"),
                    FontSize = 16d,
                    TextColor = Color.Black,
                };
                locationLabel.SetBinding(Label.TextProperty, "Location");

                // StartAndExpand lets this column take all the spare width in the horizontal row,
                // which pushes the arrow image to the right edge.
                var detailsLayout = new StackLayout
                {
                    Padding = new Thickness(0d),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Spacing = 5d,
                };
                detailsLayout.Children.Add(userNameLabel);
                detailsLayout.Children.Add(companyNameLabel);
                detailsLayout.Children.Add(locationLabel);

                // The arrow has a fixed 30x20 size and is centred vertically, so it stays put
                // however many lines the labels wrap to.
                var nextImage = new Image
                {
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 20d,
                    HorizontalOptions = LayoutOptions.End,
                    Source = ImageSource.FromFile("nextbtn.png"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 30d,
                };

                // The 10-unit padding sits inside the frame, and the frame itself has zero
                // padding, so this is the only inset around the text.
                var contentLayout = new StackLayout
                {
                    Padding = new Thickness(10d),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d,
                };
                contentLayout.Children.Add(detailsLayout);
                contentLayout.Children.Add(nextImage);

                var frame = new Frame
                {
                    Padding = new Thickness(0d),
                    BackgroundColor = Color.FromHex("#E9EBEF"),
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    Content = contentLayout,
                };

                // The outer stack exists to carry the tap recognizer and hold the frame.
                var rootLayout = new StackLayout
                {
                    Margin = new Thickness(0d, 0d, 0d, 0d),
                    Padding = new Thickness(0d),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0d,
                    VerticalOptions = LayoutOptions.Fill,
                };

                var tapGesture = new TapGestureRecognizer();
                // The recognizer is attached to rootLayout, so the handler receives that layout as
                // its sender, and the layout carries the tapped row's BindingContext.
                tapGesture.Tapped += this.SearchResultEmployee;
                rootLayout.GestureRecognizers.Add(tapGesture);
                rootLayout.Children.Add(frame);

                return rootLayout;
            });
        }

        /// <summary>
        /// Looks up a font family resource on this view or the application.
        /// </summary>
        /// <param name="key">Resource key.</param>
        /// <returns>The font family.</returns>
        private string GetFontFamily(string key)
        {
            // Resources is null-checked before it is searched, so a view without its own
            // dictionary falls through to the application lookup.
            if (this.Resources != null && this.Resources.TryGetValue(key, out var value))
            {
                return (string)value.PlatformValue();
            }

            // This uses the indexer rather than TryGetValue, so a key missing from both
            // dictionaries is not handled here.
            return (string)Application.Current.Resources[key].PlatformValue();
        }
    }
}
