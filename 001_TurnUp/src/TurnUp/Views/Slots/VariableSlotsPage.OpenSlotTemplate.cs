/*
 * Builds the visual tree for one slot row: a grey frame holding a horizontal stack, with the user
 * name and start time stacked on the left and a red-bordered reserve button on the right. Every
 * colour, font, converter and the time format come from Application.Current.Resources, so a
 * missing key or a value of the wrong type fails here at build time. Each call creates a new,
 * unshared set of views with no bindings resolved yet; they pick up the item from the
 * BindingContext inherited through the frame.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots
{
    public partial class VariableSlotsPage : ContentPage
    {
        private object LoadDataTemplate()
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = (Color)Application.Current.Resources["lightGrey"],
                HasShadow = false
            };

            var stack = new StackLayout
            {
                Padding = new Thickness(5, 10, 10, 10),
                Orientation = StackOrientation.Horizontal
            };

            var slotInfoStack = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 10
            };

            var userName = new Label()
            { 
                FontFamily = (string)Application.Current.Resources["Manrope-Regular"].PlatformValue(),
                FontSize = 16
            };
            // The path is resolved against the inherited BindingContext, so the item must expose a
            // userName property or the label stays empty.
            userName.SetBinding(Label.TextProperty, new Binding("userName"));

            userName.TextColor = (Color)Application.Current.Resources["LineColor"];

            // SlotStartTime
            var slotTime = new Label()
            {
                FontFamily = (string)Application.Current.Resources["Manrope-Regular"].PlatformValue(),
                FontSize = 16
            };

            // The converter turns the raw startsAt value into the displayed text.
            slotTime.SetBinding(Label.TextProperty,
                new Binding("startsAt", converter: (IValueConverter)Application.Current.Resources["SlotTimeConverter"]));

            slotTime.TextColor = (Color)Application.Current.Resources["BackgroundColor"];

            slotInfoStack.Children.Add(userName);
            slotInfoStack.Children.Add(slotTime);

            var reserveBorder = new Syncfusion.XForms.Border.SfBorder
            {
                Padding = new Thickness(10),
                BackgroundColor = Color.Transparent,
                BorderColor = (Color)Application.Current.Resources["RedButtonColor"],
                BorderWidth = 2,
                CornerRadius = new Thickness(5),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Each built row gets its own recognizer, and every one feeds the same
            // OpenSlotReservation handler, which receives the tapped border as sender.
            tapGestureRecognizer.Tapped += OpenSlotReservation;

            reserveBorder.GestureRecognizers.Add(tapGestureRecognizer);

            var reserveText = new Label()
            {
                FontFamily = (string)Application.Current.Resources["Manrope-Regular"].PlatformValue(),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center
            };

            // The "." path passes the whole item to the converter, so the button text can depend
            // on any of its properties.
            reserveText.SetBinding(Label.TextProperty, new Binding(".", 
                converter: (IValueConverter)Application.Current.Resources["CalendarReservesButton"]));

            reserveText.TextColor = (Color)Application.Current.Resources["RedButtonColor"];

            reserveText.VerticalTextAlignment = TextAlignment.Center;

            reserveBorder.Content = reserveText;

            // Added first, the info stack expands to take the free width, leaving the border at
            // the end.
            stack.Children.Add(slotInfoStack);
            stack.Children.Add(reserveBorder);

            frame.Content = stack;

            return frame;
        }
    }
}
