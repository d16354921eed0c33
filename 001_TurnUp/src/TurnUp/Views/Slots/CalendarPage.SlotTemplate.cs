/*
 * Builds, in code, the view for one calendar slot: a light grey frame around a horizontal row,
 * with the slot's user name and start time on the left and a bordered reserve button on the right.
 * Each label takes its text from a binding on the view's binding context, so one template serves
 * any slot object it is bound to. Fonts, colors and converters come from FindStaticResource, which
 * looks in the page's resources before the application's.
 */
using System;
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots
{
    public partial class CalendarPage : ContentPage
    {
        public CalendarPage()
        {
            // InitializeComponent loads the page's XAML, which fills the page resources that
            // FindStaticResource searches first.
            this.InitializeComponent();
        }

        private View CreateSlotView()
        {
            // The resource casts are direct, so a key holding a value of another type throws
            // InvalidCastException while the view is built.
            var userNameLabel = new Label
            {
                FontFamily = (string)FindStaticResource("Manrope-Regular"),
                FontSize = 16,
                TextColor = (Color)FindStaticResource("LineColor")
            };
            userNameLabel.SetBinding(Label.TextProperty, "userName");

            var startsAtLabel = new Label
            {
                FontFamily = (string)FindStaticResource("Manrope-Regular"),
                FontSize = 16,
                TextColor = (Color)FindStaticResource("BackgroundColor")
            };
            // A converter looked up here must exist when the view is created, so a missing key
            // fails at build time, not when the binding first updates.
            startsAtLabel.SetBinding(Label.TextProperty, new Binding("startsAt", converter: (IValueConverter)FindStaticResource("SlotTimeConverter")));

            var slotInfoLayout = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 10
            };
            slotInfoLayout.Children.Add(userNameLabel);
            slotInfoLayout.Children.Add(startsAtLabel);

            var reserveLabel = new Label
            {
                FontFamily = (string)FindStaticResource("Manrope-Regular"),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = (Color)FindStaticResource("RedButtonColor"),
                VerticalTextAlignment = TextAlignment.Center
            };
            // The "." path binds the whole slot object, so the converter can pick the button text
            // from any of its members.
            reserveLabel.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindStaticResource("CalendarReservesButton")));

            var reserveBorder = new SfBorder
            {
                Padding = new Thickness(10),
                BorderColor = (Color)FindStaticResource("RedButtonColor"),
                BorderWidth = 2,
                CornerRadius = new Thickness(5),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Content = reserveLabel
            };
            reserveBorder.SetValue(SfBorder.BackgroundColorProperty, Color.Transparent);
            var reserveTap = new TapGestureRecognizer();
            // Each call makes a new recognizer, so every slot view raises OpenSlotReservation from
            // its own border.
            reserveTap.Tapped += OpenSlotReservation;
            reserveBorder.GestureRecognizers.Add(reserveTap);

            var rowLayout = new StackLayout
            {
                Padding = new Thickness(5, 10, 10, 10),
                Orientation = StackOrientation.Horizontal
            };
            rowLayout.Children.Add(slotInfoLayout);
            rowLayout.Children.Add(reserveBorder);

            return new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = (Color)FindStaticResource("lightGrey"),
                HasShadow = false,
                Content = rowLayout
            };
        }

        private object FindStaticResource(string key)
        {
            // Page resources win, so a page key hides an application key with the same name.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value.PlatformValue();
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value.PlatformValue();
            // Reached when neither dictionary has the key, so any misspelled resource name stops
            // view creation.
            throw new InvalidOperationException($"StaticResource not found for key {key}");
        }
    }
}
