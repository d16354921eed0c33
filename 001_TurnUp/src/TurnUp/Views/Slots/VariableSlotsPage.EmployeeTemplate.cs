/*
 * Builds the row template for each employee in the page's list. Each row is a checkbox whose
 * checked state and label bind to the item's isChecked and name properties. The checkbox sits in a
 * grid, then a horizontal stack, then a light grey frame, then a padded outer stack. Checkbox
 * changes go to the page's SfCheckBox_StateChanged handler, and the label colour comes from
 * LookupColor, which turns a resource key into a Color.
 */
using Prism.Navigation;
using Syncfusion.XForms.Buttons;
using TurnUp.Models;
using Xamarin.Forms;
using TurnUp.ViewModels;
using MoreLinq;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots
{
    public partial class VariableSlotsPage : ContentPage
    {
        DataTemplate EmployeeItemTemplate()
        {
            // The factory runs for each row that is created, so every row gets its own controls
            // and its own StateChanged subscription.
            return new DataTemplate(() =>
            {
                var companyEmployeeCheckBox = new SfCheckBox
                {
                    StyleId = "companyEmployee_checkBox"
                };
                companyEmployeeCheckBox.SetBinding(ToggleButton.IsCheckedProperty, "isChecked");
                companyEmployeeCheckBox.StateChanged += SfCheckBox_StateChanged;
                companyEmployeeCheckBox.SetBinding(ToggleButton.TextProperty, "name");
                // The colour is read once when the row is built rather than bound, so a later
                // change to the resource does not recolour rows that already exist.
                companyEmployeeCheckBox.TextColor = LookupColor("BackgroundColor");

                var grid = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                grid.Children.Add(companyEmployeeCheckBox);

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
                    BackgroundColor = Color.FromHex("#E9EBEF"),
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    Content = innerLayout
                };

                var outerLayout = new StackLayout
                {
                    Padding = new Thickness(10),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };
                outerLayout.Children.Add(frame);

                return outerLayout;
            });
        }

        Color LookupColor(string key)
        {
            // Page-level resources take priority over application-level ones. A key that exists
            // but holds a value that is not a Color falls through to the next source.
            if (Resources != null && Resources.TryGetValue(key, out var value) && value is Color pageColor)
                return pageColor;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value) && value is Color appColor)
                return appColor;
            // When neither dictionary has a Color under the key, Color.Default leaves the control
            // at its platform default colour.
            return Color.Default;
        }
	
	}
}
