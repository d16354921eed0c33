/*
 * Builds, in code, the item template for treatment tiles on the company detail page. Each tile is
 * a rounded border around a single-cell grid, layered as a white background, an icon, an overlay,
 * an asterisk marker, a title and a transparent tap frame. Bindings read isEnable, is24hSlotexist
 * and treatmentTitle from each item. Converters and the font name come from FindResource, which
 * looks in the page's resources before the application's.
 */
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Company
{
    public partial class CompanyDetailPage : ContentPage
    {
        private DataTemplate CreateTreatmentTemplate()
        {
            // The lambda runs once for each tile the template creates, so every tile gets fresh
            // views and its own tap subscription.
            return new DataTemplate(() =>
            {
                var tileLayout = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 15),
                    Spacing = 0
                };

                var tileBorder = new SfBorder
                {
                    Margin = new Thickness(0, 0, -5, 0),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    BorderColor = Color.Transparent,
                    BorderThickness = new Thickness(0),
                    CornerRadius = new Thickness(10),
                    HasShadow = false,
                    HeightRequest = 130,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // No rows or columns are set on the children added below, so all of them share the
                // one cell and each later child is drawn over the earlier ones.
                var tileGrid = new Grid
                {
                    Padding = new Thickness(0),
                    ColumnSpacing = 0
                };

                var background = new BoxView { BackgroundColor = Color.White };
                tileGrid.Children.Add(background);

                var tileIcon = new Image
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Source = ImageSource.FromFile("tile_icon.png"),
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 90
                };
                tileGrid.Children.Add(tileIcon);

                var overlay = new BoxView();
                // The overlay's colour and opacity both come from isEnable, through the BoxColor
                // and OpacityColor converters, so the item's enabled state drives both.
                overlay.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("isEnable", converter: (IValueConverter)FindResource("BoxColor")));
                overlay.SetBinding(VisualElement.OpacityProperty,
                    new Binding("isEnable", converter: (IValueConverter)FindResource("OpacityColor")));
                tileGrid.Children.Add(overlay);

                var slotMarker = new Label
                {
                    Margin = new Thickness(5, -10, 0, 0),
                    FontFamily = (string)FindResource("Manrope-Bold"),
                    FontSize = 40,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Text = "*",
                    VerticalTextAlignment = TextAlignment.Start
                };
                // The asterisk shows only when the item's is24hSlotexist is true, and its colour
                // follows isEnable the same way as the title's.
                slotMarker.SetBinding(VisualElement.IsVisibleProperty, new Binding("is24hSlotexist"));
                slotMarker.SetBinding(Label.TextColorProperty,
                    new Binding("isEnable", converter: (IValueConverter)FindResource("TileTextColor")));
                tileGrid.Children.Add(slotMarker);

                var titleLabel = new Label
                {
                    FontFamily = (string)FindResource("Manrope-Bold"),
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                titleLabel.SetBinding(Label.TextProperty, new Binding("treatmentTitle"));
                titleLabel.SetBinding(Label.TextColorProperty,
                    new Binding("isEnable", converter: (IValueConverter)FindResource("TileTextColor")));
                tileGrid.Children.Add(titleLabel);

                // Added last, this transparent frame is topmost and covers the whole cell, so a
                // tap anywhere on the tile reaches Treatment_Tapped through this frame rather than
                // through the labels or image.
                var tapFrame = new Frame
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    HasShadow = false
                };
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += Treatment_Tapped;
                tapFrame.GestureRecognizers.Add(tapGesture);
                tileGrid.Children.Add(tapFrame);

                tileBorder.Content = tileGrid;
                tileLayout.Children.Add(tileBorder);
                return tileLayout;
            });
        }

        /// <summary>
        /// Searches the page's own dictionary first, then the application's, so a page-level key
        /// hides an application-level key of the same name. A key found in neither yields null,
        /// which the casts above pass on as a null converter or font family.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value.PlatformValue();
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value.PlatformValue();
            return null;
        }
    }
}
