/*
 * Builds a company-employee list item in code as a name-labelled checkbox nested in a grid, a
 * horizontal stack, a white frame and a padded stack. Resources are looked up on the page before
 * the application.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace TurnUp.Views.Slots
{
    public partial class LastMinutesPage : ContentPage
    {
        /// <summary>
        /// Each call returns a new template whose factory runs once per realized item, so each row
        /// gets its own controls and handler subscription.
        /// </summary>
        DataTemplate CreateCompanyEmployeeItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var checkBox = new SfCheckBox { StyleId = "companyEmployee_checkBox" };
                checkBox.SetBinding(SfCheckBox.IsCheckedProperty, "isChecked");
                // All rows subscribe the same page handler.
                checkBox.StateChanged += SfCheckBox_StateChanged;
                checkBox.SetBinding(SfCheckBox.TextProperty, "name");
                // The color is read once as the row is built, so later resource changes don't
                // recolor existing rows.
                checkBox.TextColor = (Color)FindResourceValue("BackgroundColor");

                var grid = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                grid.Children.Add(checkBox);

                var innerLayout = new StackLayout
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5
                };
                innerLayout.Children.Add(grid);

                var frame = new Frame
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    Content = innerLayout
                };

                // Padding of 10 on every side sets the gap around each frame.
                var itemLayout = new StackLayout
                {
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                itemLayout.Children.Add(frame);

                return itemLayout;
            });
        }

        object FindResourceValue(string key)
        {
            // A page-level key overrides an application key of the same name.
            if (Resources != null && Resources.TryGetValue(key, out var value)) return value;
            // This indexer throws KeyNotFoundException when the key is absent here too.
            return Application.Current.Resources[key];
        }

    }
}
