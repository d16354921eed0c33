/*
 * Builds in code the data template for the dashboard's last-minute cards. Each item becomes a
 * rounded border holding a tappable header, with an image, a tinted overlay and bound text, above
 * a footer showing the distance and an action button. Colours, fonts and converters are looked up
 * by key through FindDashBoardResource, and translated text comes from TranslateBinding. Labels
 * that must vanish for promotions share the trigger style from CreateHiddenOnPromotionStyle. Taps
 * on the content, the header and the action label go to GoToCompanyPage, while the
 * more-last-minutes label has its own handler.
 */
using FFImageLoading.Svg.Forms;
using Syncfusion.XForms.Border;
using TurnUp.Helpers;
using TurnUp.Views.Style;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.DashBoard
{
    [XamlFilePath("Views\\DashBoard\\DashBoardView.xaml")]
    public partial class DashBoardView : ContentView
    {
        /// <summary>
        /// Returns a template whose factory runs once per displayed item, so every card gets its
        /// own view tree, gesture recognizers and style instances rather than sharing them between
        /// items.
        /// </summary>
        private DataTemplate CreateLastMinuteTemplate()
        {
            // Every resource lookup inside the factory happens when a card is built, not when the
            // template is created, so a missing key only fails once an item is rendered.
            return new DataTemplate(() =>
            {
                var card = new SfBorder
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    Padding = new Thickness(0),
                    BackgroundColor = (Color)FindDashBoardResource("lightGrey"),
                    BorderColor = Color.Transparent,
                    CornerRadius = new Thickness(5),
                    HasShadow = false
                };
                card.SetValue(SfBorder.BorderThicknessProperty, new Thickness(0));

                var content = new StackLayout
                {
                    Padding = new Thickness(0),
                    Spacing = 0
                };
                // The same handler is attached to the whole content stack, the header and the
                // action label below, so several areas of the card lead to the company page.
                var contentTap = new TapGestureRecognizer();
                contentTap.Tapped += GoToCompanyPage;
                content.GestureRecognizers.Add(contentTap);

                // No rows or columns are defined and no child sets a cell, so the image, overlay,
                // details and more-last-minutes label all sit in the single cell, layered in the
                // order they are added, with later children drawn on top.
                var header = new Grid
                {
                    Padding = new Thickness(0)
                };
                var headerTap = new TapGestureRecognizer();
                headerTap.Tapped += GoToCompanyPage;
                header.GestureRecognizers.Add(headerTap);

                var image = new SvgCachedImage
                {
                    Aspect = Aspect.AspectFill,
                    WidthRequest = 300,
                    HeightRequest = 180
                };
                // The item's ImageSource goes through the named converter before reaching the SVG
                // image's source.
                image.SetBinding(SvgCachedImage.SourceProperty, new Binding("ImageSource",
                    converter: (IValueConverter)FindDashBoardResource("DashBoadPromotionImageConverter")));
                header.Children.Add(image);

                // Placed over the image at the same 300 by 180 size, it gives a translucent red
                // tint at 20 percent opacity. It sits under the text, which is added afterwards.
                var overlay = new BoxView
                {
                    BackgroundColor = Color.Red,
                    Opacity = 0.2,
                    WidthRequest = 300,
                    HeightRequest = 180
                };
                header.Children.Add(overlay);

                // End vertical alignment pins the text block to the bottom of the shared header
                // cell, over the lower part of the image.
                var details = new StackLayout
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    Padding = new Thickness(0),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.End
                };

                var companyName = new Label
                {
                    Margin = new Thickness(0),
                    FontFamily = (string)FindDashBoardResource("Manrope-Bold"),
                    FontSize = 20,
                    TextColor = Color.White
                };
                // Binds to the lower-case member companyName as spelled; the binding path must
                // match the item's member name exactly.
                companyName.SetBinding(Label.TextProperty, new Binding("companyName"));
                details.Children.Add(companyName);

                var categoryName = new Label
                {
                    Margin = new Thickness(0),
                    FontFamily = (string)FindDashBoardResource("Manrope-Regular"),
                    FontSize = 16,
                    TextColor = Color.White
                };
                // The "." path hands the whole item to the converter, so the category text can be
                // derived from any of its members.
                categoryName.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindDashBoardResource("SlotCategoryNameConverter")));
                details.Children.Add(categoryName);

                var location = new Label
                {
                    Margin = new Thickness(0, 0, 0, 3),
                    FontFamily = (string)FindDashBoardResource("Manrope-Regular"),
                    FontSize = 16,
                    TextColor = Color.White
                };
                location.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindDashBoardResource("LastMinuteLocationConvert")));
                details.Children.Add(location);

                header.Children.Add(details);

                // Added last to the header, so it draws above the image and the details; promotion
                // items hide it through the shared style.
                var moreLastMinutes = new Label
                {
                    Margin = new Thickness(10, 10, 10, 0),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 15,
                    TextColor = Color.White,
                    Style = CreateHiddenOnPromotionStyle()
                };
                moreLastMinutes.SetBinding(Label.TextProperty, TranslateBinding("MoreLastMinutes"));
                var moreLastMinutesTap = new TapGestureRecognizer();
                moreLastMinutesTap.Tapped += TapGestureRecognizer_Tapped_2;
                moreLastMinutes.GestureRecognizers.Add(moreLastMinutesTap);
                header.Children.Add(moreLastMinutes);

                content.Children.Add(header);

                var footer = new StackLayout
                {
                    Padding = new Thickness(15, 5),
                    BackgroundColor = Color.Transparent,
                    Orientation = StackOrientation.Horizontal
                };

                var distancePanel = new StackLayout
                {
                    Padding = new Thickness(0, 10),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };

                // The number and its translated unit are separate labels in a horizontal stack
                // with no spacing. Both carry the promotion style, so they hide together.
                var distance = new Label
                {
                    FontFamily = (string)FindDashBoardResource("Manrope-Bold"),
                    FontSize = 22,
                    TextColor = (Color)FindDashBoardResource("BackgroundColor"),
                    Style = CreateHiddenOnPromotionStyle()
                };
                distance.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindDashBoardResource("DistanceConverter")));
                distancePanel.Children.Add(distance);

                var distanceUnit = new Label
                {
                    FontFamily = (string)FindDashBoardResource("Manrope-Bold"),
                    FontSize = 22,
                    TextColor = (Color)FindDashBoardResource("BackgroundColor"),
                    Style = CreateHiddenOnPromotionStyle()
                };
                distanceUnit.SetBinding(Label.TextProperty, TranslateBinding("Km"));
                distancePanel.Children.Add(distanceUnit);

                footer.Children.Add(distancePanel);

                var buttonBorder = new SfBorder
                {
                    Padding = new Thickness(10),
                    BackgroundColor = Color.Transparent,
                    BorderColor = (Color)FindDashBoardResource("RedButtonColor"),
                    BorderWidth = 2,
                    CornerRadius = new Thickness(5),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };

                // The two triggers pick the button caption from ButtonText: a value matching "2"
                // shows the BookTicket translation and "1" shows AddToQueue. Any other value,
                // including null, keeps the style's default setter, the GoToComapny translation.
                var bookTicketTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("ButtonText"),
                    Value = "2"
                };
                // The setter's value is a binding, so the trigger applies the translated binding
                // to Text instead of a fixed string.
                bookTicketTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = TranslateBinding("BookTicket") });

                var addToQueueTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("ButtonText"),
                    Value = "1"
                };
                addToQueueTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = TranslateBinding("AddToQueue") });

                var buttonStyle = new Xamarin.Forms.Style(typeof(Label));
                buttonStyle.Triggers.Add(bookTicketTrigger);
                buttonStyle.Triggers.Add(addToQueueTrigger);
                buttonStyle.Setters.Add(new Setter { Property = Label.TextProperty, Value = TranslateBinding("GoToComapny") });

                var buttonLabel = new Label
                {
                    FontFamily = (string)FindDashBoardResource("Manrope-Regular"),
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = (Color)FindDashBoardResource("RedButtonColor"),
                    VerticalTextAlignment = TextAlignment.Center,
                    Style = buttonStyle
                };
                var buttonTap = new TapGestureRecognizer();
                buttonTap.Tapped += GoToCompanyPage;
                buttonLabel.GestureRecognizers.Add(buttonTap);

                buttonBorder.Content = buttonLabel;
                footer.Children.Add(buttonBorder);

                content.Children.Add(footer);

                card.Content = content;
                return card;
            });
        }

        /// <summary>
        /// A new style is built on each call, so each label owns its instance. The default setter
        /// makes the label visible, and the trigger hides it while the bound IsPromotion matches
        /// "1". Any other value leaves it visible.
        /// </summary>
        private static Xamarin.Forms.Style CreateHiddenOnPromotionStyle()
        {
            var promotionTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsPromotion"),
                Value = "1"
            };
            promotionTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });

            var style = new Xamarin.Forms.Style(typeof(Label));
            style.Triggers.Add(promotionTrigger);
            style.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            return style;
        }

        /// <summary>
        /// Builds the same binding the TranslateExtension markup extension would produce for the
        /// key, without a service provider. This lets code-built views use translation keys the way
        /// XAML does.
        /// </summary>
        private static BindingBase TranslateBinding(string key)
        {
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Looks in the view's own resources first and falls back to the application's resources.
        /// The application lookup uses the dictionary indexer, which throws when the key is absent
        /// there too. Either result passes through PlatformValue before being cast by the caller.
        /// </summary>
        private object FindDashBoardResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value.PlatformValue();
            return Application.Current.Resources[key].PlatformValue();
        }
    }
}
