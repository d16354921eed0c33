/*
 * Builds in code the data template for a list of companies on the category detail page. Each item
 * becomes a tappable card: a red-tinted image with the name, category and location over it, and a
 * footer with a distance and a go-to-company button. Values come from bindings on the item, and
 * three of them pass the whole item through converters. Colours, fonts and converters are fetched
 * by key through GetResource, and fixed texts come through Translate. The card and the button
 * label both send taps to the same page handler, TapGestureRecognizer_Tapped_1.
 */
using Syncfusion.XForms.Border;
using TurnUp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Category
{
    public partial class CategoryDetailPage : ContentPage
    {
        /// <summary>
        /// The DataTemplate keeps a delegate rather than a view, so CreateCompanyItemView runs
        /// again for each item the list realises, and no control or gesture recognizer is shared
        /// between items.
        /// </summary>
        private DataTemplate CreateCompanyItemTemplate()
        {
            return new DataTemplate(CreateCompanyItemView);
        }

        private View CreateCompanyItemView()
        {
            // Tapping anywhere on the outer layout raises the page handler with that layout as
            // sender; its BindingContext is the item.
            var itemTapGesture = new TapGestureRecognizer();
            itemTapGesture.Tapped += TapGestureRecognizer_Tapped_1;

            var itemLayout = new StackLayout
            {
                Padding = new Thickness(0, 10),
                Spacing = 0
            };
            itemLayout.GestureRecognizers.Add(itemTapGesture);

            var cardBorder = new SfBorder
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = (Color)GetResource("lightGrey"),
                BorderColor = Color.Transparent,
                CornerRadius = new Thickness(5),
                HasShadow = false,
                HeightRequest = 200
            };
            // Zero thickness is set through the bindable property, so only the background colour
            // and corner radius mark the card's edge.
            cardBorder.SetValue(SfBorder.BorderThicknessProperty, new Thickness(0));

            var cardLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0
            };

            // The grid has no rows or columns, so each child lands in the one cell, stacked in add
            // order: the image at the bottom, the tint over it, the info labels on top.
            var imageGrid = new Grid
            {
                Padding = new Thickness(0)
            };

            var companyImage = new Image
            {
                Aspect = Aspect.AspectFill,
                BackgroundColor = Color.Transparent,
                Source = ImageSource.FromFile("furniture1.jpg")
            };
            imageGrid.Children.Add(companyImage);

            // At opacity 0.5 the red covers the image only halfway, leaving it visible beneath.
            var overlay = new BoxView
            {
                BackgroundColor = (Color)GetResource("red"),
                Opacity = 0.5
            };
            imageGrid.Children.Add(overlay);

            // End alignment pins the label stack to the bottom of the image cell.
            var infoLayout = new StackLayout
            {
                Margin = new Thickness(5, 0, 0, 0),
                Padding = new Thickness(0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.End
            };

            var companyNameLabel = new Label
            {
                Margin = new Thickness(0),
                FontFamily = (string)GetResource("Manrope-Bold"),
                FontSize = 20,
                TextColor = Color.White
            };
            // Bound to the item's companyName property by that exact name.
            companyNameLabel.SetBinding(Label.TextProperty, new Binding("companyName"));
            infoLayout.Children.Add(companyNameLabel);

            var categoryLabel = new Label
            {
                Margin = new Thickness(0),
                FontFamily = (string)GetResource("Manrope-Regular"),
                FontSize = 16,
                TextColor = Color.White
            };
            // The path "." hands the whole item to the converter rather than one property, so the
            // converter decides what text appears; the location and distance labels work the same
            // way.
            categoryLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)GetResource("SlotCategoryNameConverter")));
            infoLayout.Children.Add(categoryLabel);

            var locationLabel = new Label
            {
                Margin = new Thickness(0),
                FontFamily = (string)GetResource("Manrope-Regular"),
                FontSize = 16,
                TextColor = Color.White
            };
            locationLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)GetResource("LocationConverter")));
            infoLayout.Children.Add(locationLabel);

            imageGrid.Children.Add(infoLayout);
            cardLayout.Children.Add(imageGrid);

            var footerLayout = new StackLayout
            {
                Padding = new Thickness(15, 5),
                BackgroundColor = Color.Transparent,
                Orientation = StackOrientation.Horizontal
            };

            // StartAndExpand gives the distance group the spare width, which keeps the End-aligned
            // button border at the right edge.
            var distanceLayout = new StackLayout
            {
                Padding = new Thickness(0, 10),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            var distanceLabel = new Label
            {
                FontFamily = (string)GetResource("Manrope-Bold"),
                FontSize = 22,
                TextColor = (Color)GetResource("BackgroundColor")
            };
            distanceLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)GetResource("DistanceConverter")));
            distanceLayout.Children.Add(distanceLabel);

            var unitLabel = new Label
            {
                FontFamily = (string)GetResource("Manrope-Bold"),
                FontSize = 22,
                TextColor = (Color)GetResource("BackgroundColor")
            };
            // The unit is a translated text binding rather than a literal, so it follows the app
            // language like the button caption.
            unitLabel.SetBinding(Label.TextProperty, Translate("Km"));
            distanceLayout.Children.Add(unitLabel);

            footerLayout.Children.Add(distanceLayout);

            var buttonBorder = new SfBorder
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.Transparent,
                BorderColor = (Color)GetResource("RedButtonColor"),
                BorderWidth = 2,
                CornerRadius = new Thickness(5),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };

            var goToCompanyLabel = new Label
            {
                FontFamily = (string)GetResource("Manrope-Regular"),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = (Color)GetResource("RedButtonColor"),
                VerticalTextAlignment = TextAlignment.Center
            };
            goToCompanyLabel.SetBinding(Label.TextProperty, Translate("GoToComapny"));

            // A separate recognizer on the label uses the same handler; here the sender is the
            // label, which inherits the item as its BindingContext.
            var buttonTapGesture = new TapGestureRecognizer();
            buttonTapGesture.Tapped += TapGestureRecognizer_Tapped_1;
            goToCompanyLabel.GestureRecognizers.Add(buttonTapGesture);

            buttonBorder.Content = goToCompanyLabel;
            footerLayout.Children.Add(buttonBorder);

            cardLayout.Children.Add(footerLayout);
            cardBorder.Content = cardLayout;
            itemLayout.Children.Add(cardBorder);

            return itemLayout;
        }

        /// <summary>
        /// Turns the TranslateExtension markup extension into a binding from code by calling
        /// ProvideValue through its typed interface, passing null where XAML would supply a service
        /// provider.
        /// </summary>
        private static BindingBase Translate(string text)
        {
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = text }).ProvideValue(null);
        }

        /// <summary>
        /// Looks the key up first in the page's own Resources, then in the application's, so a page
        /// entry overrides an application entry with the same key; a found value goes through
        /// PlatformValue before being returned.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value.PlatformValue();
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value.PlatformValue();
            }

            // A key missing from both dictionaries gives null. The callers above cast the result
            // to Color, string or IValueConverter, and a null cannot be unboxed to Color, so every
            // colour key used here must exist in one of the dictionaries.
            return null;
        }
    }
}
