/*
 * Builds the row template for company employees as a check box bound to each item's "isChecked"
 * and "name" values. Toggling a check box calls the page's SfCheckBox_StateChanged handler. The
 * check box is then wrapped in a transparent grid, a horizontal stack, a grey frame and a padded
 * outer stack.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots
{
    public partial class CalendarPage : ContentPage
    {
        private DataTemplate CreateCompanyEmployeeTemplate()
        {
            // The factory runs for each row the list creates, so every row gets its own check box,
            // bindings and handler subscription.
            return new DataTemplate(() =>
            {
                var checkBox = new SfCheckBox
                {
                    StyleId = "companyEmployee_checkBox"
                };
                checkBox.SetBinding(ToggleButton.IsCheckedProperty, "isChecked");
                checkBox.StateChanged += SfCheckBox_StateChanged;
                checkBox.SetBinding(ToggleButton.TextProperty, "name");

                object textColor;
                // Looks in the page's resources first and falls back to the application's
                // resources only when the page has no such key and an application exists.
                if (!Resources.TryGetValue("BackgroundColor", out textColor) && Application.Current != null)
                {
                    Application.Current.Resources.TryGetValue("BackgroundColor", out textColor);
                }
                // If no resource is found, or the value is not a Color, the check box keeps its
                // default text color.
                if (textColor is Color color)
                {
                    checkBox.TextColor = color;
                }

                var grid = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                grid.Children.Add(checkBox);

                var innerStack = new StackLayout
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5
                };
                innerStack.Children.Add(grid);

                var frame = new Frame
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.FromHex("#E9EBEF"),
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    Content = innerStack
                };

                // The 10-unit padding spaces the framed rows apart.
                var outerStack = new StackLayout
                {
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                outerStack.Children.Add(frame);

                return outerStack;
            });
        }
    }
}
