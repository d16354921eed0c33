/*
 * Builds, in code, the visual tree for one slot card on GroupSlotsPage: a background image under a
 * translucent red overlay and a stack of caption labels, above a row that shows seat counts and a
 * reserve control. Each call to LoadDataTemplate builds a new tree and returns its outer
 * StackLayout, so every item gets its own controls. Colors, fonts and converters come through
 * FindResource, which looks in the page's resources before the application's. For that reason root
 * must be set before LoadDataTemplate runs. Taps on the reserve label and on its border both go to
 * the page's CreateReservation handler.
 */
using Prism.Navigation;
using Syncfusion.XForms.Border;
using TurnUp.Helpers;
using TurnUp.Models;
using TurnUp.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots
{
    public partial class GroupSlotsPage : ContentPage
    {
        private sealed partial class SlotItemTemplate
        {
            /// <summary>
            /// The owning page. FindResource reads its resources, and its CreateReservation handler
            /// receives taps. While this is null, the first FindResource call in LoadDataTemplate
            /// throws.
            /// </summary>
            internal GroupSlotsPage root;

            internal object LoadDataTemplate()
            {
                // The string converts implicitly to a file image source, so every card shows the
                // same picture whatever its item holds.
                var backgroundImage = new Image
                {
                    Aspect = Aspect.AspectFill,
                    BackgroundColor = Color.Transparent,
                    Source = "furniture1.jpg"
                };

                // The overlay is added to the grid after the image, so it draws on top of it; at
                // half opacity it tints the picture instead of hiding it.
                var overlay = new BoxView
                {
                    BackgroundColor = (Color)FindResource("red"),
                    Opacity = 0.5
                };

                var companyNameLabel = new Label
                {
                    Margin = new Thickness(0),
                    FontFamily = (string)FindResource("Manrope-Bold"),
                    FontSize = 20,
                    TextColor = Color.White
                };
                // Binding paths resolve against each card's BindingContext and are case sensitive,
                // so "CompanyName" and "userName" must match the item's property names exactly. A
                // path that matches no property leaves the label without text instead of throwing.
                companyNameLabel.SetBinding(Label.TextProperty, "CompanyName");

                var userNameLabel = new Label
                {
                    Margin = new Thickness(0),
                    FontFamily = (string)FindResource("Manrope-Regular"),
                    FontSize = 16,
                    TextColor = Color.White
                };
                userNameLabel.SetBinding(Label.TextProperty, "userName");

                var companyLocationLabel = new Label
                {
                    Margin = new Thickness(0),
                    FontFamily = (string)FindResource("Manrope-Regular"),
                    FontSize = 16,
                    TextColor = Color.White
                };
                companyLocationLabel.SetBinding(Label.TextProperty, "CompanyLocation");

                var startTimeLabel = new Label
                {
                    Margin = new Thickness(0),
                    FontFamily = (string)FindResource("Manrope-Regular"),
                    FontSize = 16,
                    TextColor = Color.White
                };
                // The path "." hands the whole item to the converter instead of a single property,
                // so the converter chooses which fields to format. The end time and reserve text
                // labels below are bound the same way.
                startTimeLabel.SetBinding(Label.TextProperty,
                    new Binding(".", converter: (IValueConverter)FindResource("DateTimeConverter")));

                var endTimeLabel = new Label
                {
                    Margin = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    FontFamily = (string)FindResource("Manrope-Regular"),
                    FontSize = 16,
                    TextColor = Color.White
                };
                endTimeLabel.SetBinding(Label.TextProperty,
                    new Binding(".", converter: (IValueConverter)FindResource("GroupSlotsEndDateTimeConverter")));

                // End alignment keeps the captions at the bottom of the grid cell, over the lower
                // part of the image.
                var captionStack = new StackLayout
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    Padding = new Thickness(0),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.End
                };
                captionStack.Children.Add(companyNameLabel);
                captionStack.Children.Add(userNameLabel);
                captionStack.Children.Add(companyLocationLabel);
                captionStack.Children.Add(startTimeLabel);
                captionStack.Children.Add(endTimeLabel);

                // The grid defines no rows or columns, so image, overlay and captions all share
                // one cell and are layered in the order they are added.
                var imageGrid = new Grid
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0)
                };
                imageGrid.Children.Add(backgroundImage);
                imageGrid.Children.Add(overlay);
                imageGrid.Children.Add(captionStack);

                var availableSeatsLabel = new Label
                {
                    FontFamily = (string)FindResource("Manrope-Bold"),
                    FontSize = 16,
                    TextColor = (Color)FindResource("BackgroundColor")
                };
                // Available and total seat counts each sit in their own horizontal stack. Their
                // text color is the resource named "BackgroundColor".
                availableSeatsLabel.SetBinding(Label.TextProperty, "availableSeats");

                var availableSeatsStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                availableSeatsStack.Children.Add(availableSeatsLabel);

                var totalSeatsLabel = new Label
                {
                    FontFamily = (string)FindResource("Manrope-Bold"),
                    FontSize = 16,
                    TextColor = (Color)FindResource("BackgroundColor")
                };
                totalSeatsLabel.SetBinding(Label.TextProperty, "totalNoOfSeats");

                var totalSeatsStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                totalSeatsStack.Children.Add(totalSeatsLabel);

                var seatsStack = new StackLayout
                {
                    Padding = new Thickness(0, 10),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0
                };
                seatsStack.Children.Add(availableSeatsStack);
                seatsStack.Children.Add(totalSeatsStack);

                var reserveLabel = new Label
                {
                    FontFamily = (string)FindResource("Manrope-Regular"),
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = (Color)FindResource("RedButtonColor"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                reserveLabel.SetBinding(Label.TextProperty,
                    new Binding(".", converter: (IValueConverter)FindResource("ReserveBtnTextConverter")));
                var reserveLabelTap = new TapGestureRecognizer();
                // The label and the border around it each carry a recognizer wired to the same
                // handler. A tap on the border's 10-unit padding, outside the label, therefore
                // still reaches CreateReservation. Each subscription also keeps a reference from
                // the card's controls to the page.
                reserveLabelTap.Tapped += root.CreateReservation;
                reserveLabel.GestureRecognizers.Add(reserveLabelTap);

                var reserveButton = new SfBorder
                {
                    Padding = new Thickness(10),
                    BackgroundColor = Color.Transparent,
                    BorderColor = (Color)FindResource("RedButtonColor"),
                    BorderWidth = 2,
                    CornerRadius = new Thickness(5),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center
                };
                var reserveButtonTap = new TapGestureRecognizer();
                reserveButtonTap.Tapped += root.CreateReservation;
                reserveButton.GestureRecognizers.Add(reserveButtonTap);
                reserveButton.Content = reserveLabel;

                // The negative bottom margin lets this row extend 5 units below the space its
                // parent gives it.
                var detailsStack = new StackLayout
                {
                    Margin = new Thickness(0, 0, 0, -5),
                    Padding = new Thickness(15, 5),
                    BackgroundColor = Color.Transparent,
                    Orientation = StackOrientation.Horizontal
                };
                detailsStack.Children.Add(seatsStack);
                detailsStack.Children.Add(reserveButton);

                var contentStack = new StackLayout
                {
                    Padding = new Thickness(0),
                    Spacing = 0
                };
                contentStack.Children.Add(imageGrid);
                contentStack.Children.Add(detailsStack);

                // HeightRequest fixes the card at 200 units, which the image grid and the details
                // row share between them.
                var cardBorder = new SfBorder
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    BackgroundColor = (Color)FindResource("lightGrey"),
                    BorderColor = Color.Transparent,
                    CornerRadius = new Thickness(5),
                    HasShadow = false,
                    HeightRequest = 200,
                    Content = contentStack
                };
                // A zero thickness together with the transparent border color means no outline is
                // drawn. The only visible edge is the rounded light grey background.
                cardBorder.SetValue(SfBorder.BorderThicknessProperty, new Thickness(0));

                var card = new StackLayout
                {
                    Padding = new Thickness(0, 10),
                    Spacing = 0
                };
                card.Children.Add(cardBorder);

                // Each card gets its own name scope, so looking up "test" inside one card finds
                // only that card's details row. Its StyleId is set to the same name only if
                // nothing has set one already.
                var nameScope = new NameScope();
                NameScope.SetNameScope(card, nameScope);
                ((INameScope)nameScope).RegisterName("test", detailsStack);
                if (detailsStack.StyleId == null)
                    detailsStack.StyleId = "test";

                return card;
            }

            /// <summary>
            /// Looks in the page's dictionary first and falls back to the application's. The
            /// application indexer throws when the key is missing there too. Every result passes
            /// through PlatformValue before it is returned, and callers cast it directly, so a
            /// value of the wrong type throws InvalidCastException at the call site.
            /// </summary>
            private object FindResource(string key)
            {
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value.PlatformValue();
                return Application.Current.Resources[key].PlatformValue();
            }
        }
    }
}
