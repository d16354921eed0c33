/*
 * Builds the item template for a list of company employees, where each row is a checkbox bound to
 * the item's "isChecked" and "name" values, wrapped in a grid, a horizontal stack, a white frame
 * and a padded outer stack. Colors come from page resources, falling back to application
 * resources.
 */
using System;
using Prism.Services;
using TurnUp.Services;
using Xamarin.Forms;
using Syncfusion.XForms.Buttons;
using TurnUp.ViewModels;
using Screen = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace TurnUp.Views.Slots
{
    public partial class GroupSlotsPage : ContentPage
    {
        /// <summary>
        /// Each call returns a new template whose factory lambda runs once per generated row, so
        /// every row gets its own controls and its own event subscription.
        /// </summary>
        private DataTemplate CreateCompanyEmployeeTemplate()
        {
            return new DataTemplate(() =>
            {
                var checkBox = new SfCheckBox
                {
                    StyleId = "companyEmployee_checkBox"
                };
                // The binding paths are resolved against each item's binding context, so the bound
                // item must expose members with exactly these names.
                checkBox.SetBinding(ToggleButton.IsCheckedProperty, "isChecked");
                // Every row subscribes the same page handler, so that handler receives state
                // changes from all rows.
                checkBox.StateChanged += SfCheckBox_StateChanged;
                checkBox.SetBinding(ToggleButton.TextProperty, "name");
                // The color is read once when the row is built, so a later resource change does
                // not recolor rows that already exist.
                checkBox.TextColor = GetResourceColor("BackgroundColor");

                var grid = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    ColumnSpacing = 0d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0d,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                grid.Children.Add(checkBox);

                var innerStack = new StackLayout
                {
                    Padding = new Thickness(0d),
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5d
                };
                innerStack.Children.Add(grid);

                var frame = new Frame
                {
                    Padding = new Thickness(0d),
                    BackgroundColor = Color.White,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill,
                    Content = innerStack
                };

                var outerStack = new StackLayout
                {
                    Padding = new Thickness(10d),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d
                };
                outerStack.Children.Add(frame);

                return outerStack;
            });
        }

        /// <summary>
        /// Looks in the page's dictionary first; if that is null or lacks the key, it uses the
        /// application dictionary, whose indexer throws when the key is missing, and the cast
        /// throws if the value is not a Color.
        /// </summary>
        private Color GetResourceColor(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (Color) value;
            }

            return (Color) Application.Current.Resources[key];
        }
    }
}
