/*
 * Builds, in code rather than XAML, the card for one last-minute slot: a photo header with a
 * tinted overlay and company, user and location text, above a row holding the start time, a clock
 * icon with timer text, and a bordered reserve button. Every label binds by property name with no
 * explicit source, so the card takes its values from whatever BindingContext it is given. Fonts
 * and colors come from application resources, while the start-time converter is looked up through
 * FindResource. Taps on the reserve label and on its border are both routed to CreateReservation.
 */
using Syncfusion.XForms.Border;
using TurnUp.Helpers;
using TurnUp.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots
{
    public partial class VariableSlotsPage : ContentPage
    {
        /// <summary>
        /// InitializeComponent loads the page's XAML, including any page-level resources that
        /// FindResource checks first.
        /// </summary>
        public VariableSlotsPage()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// Looks in the page's own Resources first and falls back to Application.Current.Resources.
        /// The application dictionary's indexer throws KeyNotFoundException when the key exists in
        /// neither place, so a missing key fails here instead of returning null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Each call creates a new set of controls, so no view is shared between cards.
        /// </summary>
        private object LoadLastMinuteDataTemplate()
        {
            //Title
            var companyLabel = new Label { FontFamily = (string)Application.Current.Resources["Manrope-Bold"].PlatformValue(), FontSize = 20,
                Margin = new Thickness(0,0,0,0), TextColor = Color.White, VerticalTextAlignment = TextAlignment.End };
            // Binding paths are matched exactly, case included. A name that differs from the model
            // property, such as "userName" against "UserName", leaves the label empty without
            // raising an error.
            companyLabel.SetBinding(Label.TextProperty, "CompanyName");

            var userLabel = new Label { Margin = new Thickness(0,0,0,0), FontFamily = (string)Application.Current.Resources["Manrope-Regular"].PlatformValue(), FontSize = 16,
                TextColor = Color.White, VerticalTextAlignment = TextAlignment.End };
            userLabel.SetBinding(Label.TextProperty, "userName");

            var locationLabel = new Label { Margin = new Thickness(0,0,0,0), FontFamily = (string)Application.Current.Resources["Manrope-Regular"].PlatformValue(), FontSize = 16,
                TextColor = Color.White, VerticalTextAlignment = TextAlignment.End };
            locationLabel.SetBinding(Label.TextProperty, "CompanyLocation");

            var startTimeLabel = new Label { FontFamily = (string)Application.Current.Resources["Manrope-Regular"].PlatformValue(), FontSize = 16,
                TextColor = (Color)Application.Current.Resources["BackgroundColor"] };
            // The converter is resolved once, when the card is built, and it converts the bound
            // startTime value into the label text.
            startTimeLabel.SetBinding(Label.TextProperty, new Binding("startTime", converter: (IValueConverter)FindResource("SlotTimeConverter")));

            var timerLabel = new Label { FontFamily = (string)Application.Current.Resources["Manrope-Regular"].PlatformValue(), FontSize = 18,
                TextColor = (Color)Application.Current.Resources["BackgroundColor"] };
            timerLabel.SetBinding(Label.TextProperty, "Timer");

            var reserveLabel = new Label { FontSize = 16, FontFamily = (string)Application.Current.Resources["Manrope-Regular"].PlatformValue(), HorizontalOptions = LayoutOptions.Center,
                TextColor = (Color)Application.Current.Resources["RedButtonColor"], VerticalTextAlignment = TextAlignment.Center };
            // The translate extension is called directly with no service provider. Its BindingBase
            // result becomes the Text binding, so the button caption comes from the "ReserveBtn"
            // key rather than a fixed string.
            reserveLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "ReserveBtn" }).ProvideValue(null));
            var reserveLabelTap = new TapGestureRecognizer();
            reserveLabelTap.Tapped += CreateReservation;
            reserveLabel.GestureRecognizers.Add(reserveLabelTap);

            // The same handler is also attached to the border, so taps on its 10-unit padding
            // around the text count as well.
            var reserveBorder = new SfBorder { Content = reserveLabel, BorderColor = (Color)Application.Current.Resources["RedButtonColor"], BackgroundColor = Color.Transparent,
                BorderWidth = 2, CornerRadius = new Thickness(5), Padding = new Thickness(10,10), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End };
            var reserveBorderTap = new TapGestureRecognizer();
            reserveBorderTap.Tapped += CreateReservation;
            reserveBorder.GestureRecognizers.Add(reserveBorderTap);

            // The inner Grid has no row or column definitions, so the image, the 50%-opaque red
            // BoxView and the text stack all share one cell. Later children are drawn on top: the
            // tint covers the 300-wide photo, and the labels, aligned to the bottom with End, sit
            // over both.
            return new SfBorder { Margin = new Thickness(5,0,0,0), Padding = new Thickness(0,0,0,0), BackgroundColor = (Color)Application.Current.Resources["lightGrey"],
                BorderColor = Color.Transparent, BorderThickness = new Thickness(0), CornerRadius = new Thickness(5), HasShadow = false,
                Content = new StackLayout { Padding = new Thickness(0), Spacing = 0, Children =
                {
                    new Grid() { Padding = new Thickness(0,0,0,0),
                        Children = {
                            new Image { Source = "furniture1.jpg", WidthRequest = 300, Aspect = Aspect.AspectFill, BackgroundColor = Color.Transparent },
                            new BoxView() {BackgroundColor = (Color)Application.Current.Resources["red"],Opacity=0.5,WidthRequest=300},
                            new StackLayout { Margin =new Thickness(5,0,0,0), Padding = new Thickness(0,0,0,0), Spacing = 0,VerticalOptions = LayoutOptions.End, Children =
                            {
                                companyLabel,
                                userLabel,
                                locationLabel
                            }}
                        }},
                    new StackLayout { Padding = new Thickness(15,5),BackgroundColor = Color.Transparent, Orientation = StackOrientation.Horizontal, Children =
                    {
                        new StackLayout{Padding=new Thickness(0,10),HorizontalOptions=LayoutOptions.StartAndExpand,Spacing=10,Children=
                        {
                            startTimeLabel,
                            new StackLayout { Orientation=StackOrientation.Horizontal,
                                Children = {
                                    new Image { Source = "clock1.png", WidthRequest = 25},
                                    timerLabel
                                }}
                        }},
                        reserveBorder
                    }}
                }}
            };
        }
    }
}
