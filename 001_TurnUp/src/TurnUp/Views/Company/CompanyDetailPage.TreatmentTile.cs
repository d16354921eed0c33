namespace TurnUp.Views.Company
{
    using TurnUp.Helpers;
    using TurnUp.ViewModels;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class CompanyDetailPage : ContentPage
    {
        /// <summary>
        /// Builds one tile per bound treatment; every child shares a single grid cell, so the order
        /// of adding sets what is drawn over what.
        /// </summary>
        object LoadDataTemplate()
        {
            var mainStackLayout = new StackLayout()
            {
                Spacing = 0,
                Padding = new Thickness(0, 0, 0, 15)
            };

            // The negative left margin pulls the tile 5 units left to offset spacing from its
            // container.
            var inputLayout = new Syncfusion.XForms.Border.SfBorder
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

            var gridInput = new Grid()
            {
                Padding = new Thickness(0),
                ColumnSpacing = 0,
            };

            var backgroundColorInputBox = new BoxView()
            {
                BackgroundColor = Color.White
            };

            gridInput.Children.Add(backgroundColorInputBox);

            var assetsIcon = new Image()
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = ImageSource.FromFile("tile_icon.png"),
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 90,
            };
            gridInput.Children.Add(assetsIcon);

            // This overlay sits above the white background and icon, and its converted colour and
            // opacity dim the tile when the treatment is not enabled.
            var boxColorTile = new BoxView();
            // Binding on Label properties works here because both are inherited from
            // VisualElement, which BoxView shares.
            boxColorTile.SetBinding(Label.BackgroundColorProperty, new Binding("isEnable", converter: (IValueConverter)FindResource("BoxColor")));
            boxColorTile.SetBinding(Label.OpacityProperty, new Binding("isEnable", converter: (IValueConverter)FindResource("OpacityColor")));
            gridInput.Children.Add(boxColorTile);

            var carPark = new Label()
            {
                FontFamily = (string)FindResource("Manrope-Bold"),
                FontSize = 40,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(5, -10, 0, 0),
                Text = "*",
                VerticalTextAlignment = TextAlignment.Start
            };
            // The asterisk only shows when a 24-hour slot exists, and uses the same enabled-state
            // text colour as the title.
            carPark.SetBinding(Label.IsVisibleProperty, "is24hSlotexist");
            carPark.SetBinding(Label.TextColorProperty, new Binding("isEnable", converter: (IValueConverter)FindResource("TileTextColor")));

            gridInput.Children.Add(carPark);

            var titleAssets = new Label()
            {
                FontFamily = (string)FindResource("Manrope-Bold"),
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleAssets.SetBinding(Label.TextProperty, "treatmentTitle");
            titleAssets.SetBinding(Label.TextColorProperty, new Binding("isEnable", converter: (IValueConverter)FindResource("TileTextColor")));
            gridInput.Children.Add(titleAssets);

            var innerFrameInput = new Frame()
            {
                BackgroundColor = Color.Transparent,
                HasShadow = false,
                Padding = new Thickness(0),
            };
            var innerInputGestureRecognizer = new TapGestureRecognizer();
            innerInputGestureRecognizer.Tapped += Treatment_Tapped;
            innerFrameInput.GestureRecognizers.Add(innerInputGestureRecognizer);

            // The transparent frame is added last so it sits on top of every other child and
            // catches taps anywhere on the tile; added earlier, the label or image above it would
            // receive the touch instead.
            gridInput.Children.Add(innerFrameInput);

            inputLayout.SetValue(ContentView.ContentProperty, gridInput);
            mainStackLayout.Children.Add(inputLayout);

            return mainStackLayout;
        }
    }
}
