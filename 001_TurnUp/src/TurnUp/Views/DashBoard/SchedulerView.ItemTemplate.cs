/*
 * Builds, in code, one entry of a timeline-style reservation list: a vertical line with a dot on
 * the left, then a date heading and a tappable card. The card shows a bound promotion image under
 * a half-transparent red overlay with company, treatment and user text. Below that, a footer holds
 * the time and a cancel label. GetResource supplies colours, fonts and converters to every part,
 * preferring the view's own resources over the application's. Every text, image and visibility
 * value comes from bindings, so the entry shows data only once a BindingContext carrying those
 * property names is set.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Shapes;
using TurnUp.Models;
using Prism.Events;
using TurnUp.Helpers;
using Syncfusion.XForms.Border;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;


namespace TurnUp.Views.DashBoard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchedulerView : ContentView
    {
        public SchedulerView()
        {
            // InitializeComponent has to run first because it fills the view's local Resources,
            // which GetResource reads while LoadDataTemplate builds the entry.
            InitializeComponent();
            LoadDataTemplate();
        }

        /// <summary>
        /// Looks a key up in this view's Resources first and falls back to the application-wide
        /// dictionary. A key missing from both makes the application indexer throw. A stored value
        /// that doesn't match T fails the cast.
        /// </summary>
        private T GetResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var localValue))
                return (T)localValue.PlatformValue();
            return (T)Application.Current.Resources[key].PlatformValue();
        }

        /// <summary>
        /// Builds the whole entry and returns its root grid. Element order matters because later
        /// children of a Grid or layout are drawn above earlier ones.
        /// </summary>
        private View LoadDataTemplate()
        {
            // No child sets a row or column, so all of them share the grid's single cell. The top
            // padding of 10 pushes the dot and content down.
            var rootGrid = new Grid
            {
                Padding = new Thickness(0, 10, 0, 0),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var timeLine = new BoxView
            {
                Margin = new Thickness(7, -10, 0, 0),
                BackgroundColor = GetResource<Color>("BackgroundColor"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                WidthRequest = 1
            };
            rootGrid.Children.Add(timeLine);

            var timeLineDot = new Ellipse
            {
                Margin = new Thickness(0, 4, 0, 0),
                BackgroundColor = Color.Transparent,
                Fill = new SolidColorBrush(Color.Black),
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 15
            };
            // Added after the line so the dot is drawn over it.
            rootGrid.Children.Add(timeLineDot);

            var entryLayout = new StackLayout
            {
                Margin = new Thickness(30, 0, 0, 0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10
            };

            var dateLabel = new Label
            {
                FontFamily = GetResource<string>("Manrope-Bold"),
                FontSize = 18,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            dateLabel.SetBinding(Label.TextProperty, new Binding("ReservationDate"));
            entryLayout.Children.Add(dateLabel);

            var card = new SfBorder
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = GetResource<Color>("lightGrey"),
                BorderColor = Color.Transparent,
                BorderThickness = new Thickness(0),
                CornerRadius = new Thickness(5),
                HasShadow = false
            };

            var cardContent = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0
            };
            // Tapping anywhere on the card body raises TapGestureRecognizer_Tapped, with the card
            // content as sender.
            var cardTap = new TapGestureRecognizer();
            cardTap.Tapped += TapGestureRecognizer_Tapped;
            cardContent.GestureRecognizers.Add(cardTap);

            var imageGrid = new Grid
            {
                Padding = new Thickness(0)
            };

            var promotionImage = new SvgCachedImage
            {
                Aspect = Aspect.AspectFill,
                BackgroundColor = Color.Transparent,
                WidthRequest = 300,
                HeightRequest = 180
            };
            promotionImage.SetBinding(CachedImage.SourceProperty,
                new Binding("ImageSource", converter: GetResource<IValueConverter>("DashBoadPromotionImageConverter")));
            imageGrid.Children.Add(promotionImage);

            var imageOverlay = new BoxView
            {
                BackgroundColor = GetResource<Color>("red"),
                Opacity = 0.5
            };
            // Added after the image so the red tint at 0.5 opacity covers it. The details stack
            // added later sits on top of both.
            imageGrid.Children.Add(imageOverlay);

            var detailsLayout = new StackLayout
            {
                Margin = new Thickness(5, 0, 0, 0),
                Padding = new Thickness(0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.End
            };

            var companyLabel = new Label
            {
                Margin = new Thickness(0),
                FontFamily = GetResource<string>("Manrope-Bold"),
                FontSize = 20,
                TextColor = Color.White
            };
            companyLabel.SetBinding(Label.TextProperty, new Binding("CompanyName"));
            detailsLayout.Children.Add(companyLabel);

            var treatmentLabel = new Label
            {
                Margin = new Thickness(0),
                FontFamily = GetResource<string>("Manrope-Regular"),
                FontSize = 16,
                TextColor = Color.White
            };
            treatmentLabel.SetBinding(Label.TextProperty, new Binding("TreatmentName"));
            detailsLayout.Children.Add(treatmentLabel);

            var userLabel = new Label
            {
                Margin = new Thickness(0),
                FontFamily = GetResource<string>("Manrope-Regular"),
                FontSize = 16,
                TextColor = Color.White
            };
            // The binding path is "userName" in lower camel case, unlike the other paths. It must
            // match the bound object's property name exactly or the label stays empty.
            userLabel.SetBinding(Label.TextProperty, new Binding("userName"));
            detailsLayout.Children.Add(userLabel);

            imageGrid.Children.Add(detailsLayout);
            cardContent.Children.Add(imageGrid);

            var footerLayout = new StackLayout
            {
                Padding = new Thickness(15, 10),
                BackgroundColor = Color.Transparent,
                Orientation = StackOrientation.Horizontal
            };

            var timeLayout = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 10
            };

            var timeLabel = new Label
            {
                FontFamily = GetResource<string>("Manrope-Bold"),
                FontSize = 18,
                TextColor = Color.FromHex("#A8ADC0")
            };
            timeLabel.SetBinding(Label.TextProperty, new Binding("Time"));
            timeLayout.Children.Add(timeLabel);
            footerLayout.Children.Add(timeLayout);

            var cancelLabel = new Label
            {
                FontFamily = GetResource<string>("Manrope-Regular"),
                FontSize = 18
            };
            // Whether the cancel label appears depends only on LastMinuteId as run through
            // CancelButtonVisibilityConverter.
            cancelLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("LastMinuteId", converter: GetResource<IValueConverter>("CancelButtonVisibilityConverter")));
            // The "." path passes the whole bound object to each converter, so both the text and
            // its colour can depend on several of its properties.
            cancelLabel.SetBinding(Label.TextProperty,
                new Binding(".", converter: GetResource<IValueConverter>("TextConverter")));
            cancelLabel.SetBinding(Label.TextColorProperty,
                new Binding(".", converter: GetResource<IValueConverter>("TextColorConverter")));
            var cancelTap = new TapGestureRecognizer();
            // This label has its own tap handler, TapGestureRecognizer_Tapped_1, separate from the
            // card-wide handler set on its parent.
            cancelTap.Tapped += TapGestureRecognizer_Tapped_1;
            cancelLabel.GestureRecognizers.Add(cancelTap);
            footerLayout.Children.Add(cancelLabel);

            cardContent.Children.Add(footerLayout);
            card.Content = cardContent;
            entryLayout.Children.Add(card);
            rootGrid.Children.Add(entryLayout);

            // The root grid holds the full entry: line, dot, date and card.
            return rootGrid;
        }
    }
}
