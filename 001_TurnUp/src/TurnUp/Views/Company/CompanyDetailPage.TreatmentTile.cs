/*
 * Builds, in code, the view for one treatment tile: a stack holding a rounded border around a grid
 * whose children are layered in the same cell. Each call creates a new set of controls. Every
 * binding reads isEnable, is24hSlotexist or treatmentTitle from whatever binding context the
 * returned layout receives. Fonts and converters are looked up by key through FindResource. A
 * transparent frame added last covers the tile and routes taps to Treatment_Tapped.
 */
namespace TurnUp.Views.Company
{
    using TurnUp.Helpers;
    using TurnUp.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class CompanyDetailPage : ContentPage
    {
        object LoadDataTemplate()
        {
            var mainStackLayout = new StackLayout()
            {
                Spacing = 0,
                Padding = new Thickness(0, 0, 0, 15)
            };

            // The negative left margin shifts the tile 5 units left of the stack's edge, and the
            // fixed height of 130 sets the tile's size.
            var tileBorder = new Syncfusion.XForms.Border.SfBorder
            {
                Margin = new Thickness(-5, 0, 0, 0),
                Padding = new Thickness(0),
                BorderColor = Color.Transparent,
                BorderThickness = new Thickness(0),
                CornerRadius = new Thickness(10),
                HasShadow = false,
                HeightRequest = 130,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            var tileGrid = new Grid()
            {
                Padding = new Thickness(0),
                ColumnSpacing = 0,
            };

            var background = new BoxView()
            {
                BackgroundColor = Color.White
            };

            // No rows or columns are defined, so every child shares one cell and each later child
            // draws over the earlier ones.
            tileGrid.Children.Add(background);

            var tileIcon = new Image()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = ImageSource.FromFile("tile_icon.png"),
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 90,
            };
            tileGrid.Children.Add(tileIcon);

            var overlay = new BoxView();
            // The overlay sits above the background and icon, so its color and opacity, converted
            // from isEnable, tint them while the text added afterwards stays on top.
            overlay.SetBinding(Label.BackgroundColorProperty, new Binding("isEnable", converter: (IValueConverter)FindResource("BoxColor")));
            overlay.SetBinding(Label.OpacityProperty, new Binding("isEnable", converter: (IValueConverter)FindResource("OpacityColor")));
            tileGrid.Children.Add(overlay);

            var slotMarker = new Label()
            {
                FontFamily = (string)FindResource("Manrope-Bold"),
                FontSize = 40,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(5, -10, 0, 0),
                Text = "*",
                VerticalTextAlignment = TextAlignment.Start
            };
            // The asterisk shows only when is24hSlotexist is true.
            slotMarker.SetBinding(Label.IsVisibleProperty, "is24hSlotexist");
            slotMarker.SetBinding(Label.TextColorProperty, new Binding("isEnable", converter: (IValueConverter)FindResource("TileTextColor")));

            tileGrid.Children.Add(slotMarker);

            var titleLabel = new Label()
            {
                FontFamily = (string)FindResource("Manrope-Bold"),
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "treatmentTitle");
            titleLabel.SetBinding(Label.TextColorProperty, new Binding("isEnable", converter: (IValueConverter)FindResource("TileTextColor")));
            tileGrid.Children.Add(titleLabel);

            var tapFrame = new Frame()
            {
                BackgroundColor = Color.Transparent,
                HasShadow = false,
                Padding = new Thickness(0),
            };
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += Treatment_Tapped;
            tapFrame.GestureRecognizers.Add(tapGesture);

            // Added last so it lies above both labels and receives taps anywhere on the tile.
            tileGrid.Children.Add(tapFrame);

            // Makes the grid the border's content through its bindable property.
            tileBorder.SetValue(ContentView.ContentProperty, tileGrid);
            mainStackLayout.Children.Add(tileBorder);

            return mainStackLayout;
        }
    }
}
