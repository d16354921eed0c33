/*
 * Builds in code the data template that renders each dashboard category: an image under a tinted
 * overlay with a centred name, inside a rounded border, with a transparent frame on top that sends
 * taps to TapGestureRecognizer_Tapped. Converters, the font and the background colour are looked
 * up by key through FindResource, which checks the view's own resources before the application's.
 * A reflection helper gathers every value of a given type from an object's public properties,
 * searching into collections.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Syncfusion.XForms.Border;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using TurnUp.Controls;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.DashBoard
{
    public partial class DashBoardView : ContentView
    {
        /// <summary>
        /// Reads each public property once. A value that is a collection of reference types is
        /// walked item by item: items of type T are kept, and other items are searched the same way
        /// in turn. A value that is not such a collection is kept only if it is a T itself.
        /// </summary>
        private static List<T> GetPropertiesOfType<T>(object obj)
        {
            List<T> ret = new List<T>();
            Type type = obj.GetType();
            PropertyInfo[] propertyInfos = type.GetProperties();
            foreach (var propertyInfo in propertyInfos)
            {
                object prop = propertyInfo.GetValue(obj);
                if (prop is IEnumerable<object>)
                {
                    foreach (var subProperty in (IEnumerable<object>)prop)
                    {
                        if (subProperty is T t)
                            ret.Add(t);
                        else if (propertyInfo.CustomAttributes is T tt)
                            ret.Add(tt);
                        else ret.AddRange(GetPropertiesOfType<T>(subProperty));
                    }
                }
                else if (prop is T propT)
                {
                    ret.Add(propT);
                }
            }
            return ret;
        }

        /// <summary>
        /// Falls back to the application-wide dictionary when the key is not in this view's
        /// Resources. Both results go through PlatformValue before being returned.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value.PlatformValue();
            return Application.Current.Resources[key].PlatformValue();
        }

        private DataTemplate CreateCategoryTemplate()
        {
            // The factory runs once per rendered item, so each item gets its own controls and tap
            // recognizer, all sharing the same Tapped handler.
            return new DataTemplate(() =>
            {
                var image = new SvgCachedImage
                {
                    Aspect = Aspect.AspectFill
                };
                // Binding to "." hands the whole bound item to the converter, not one of its
                // properties.
                image.SetBinding(CachedImage.SourceProperty,
                    new Binding(".", converter: (IValueConverter)FindResource("ImageConverter")));

                var overlay = new BoxView();
                // Only the overlay colour reads the item's "state" property. The opacity and the
                // label bindings convert the whole item.
                overlay.SetBinding(VisualElement.BackgroundColorProperty,
                    new Binding("state", converter: (IValueConverter)FindResource("BoxColor")));
                overlay.SetBinding(VisualElement.OpacityProperty,
                    new Binding(".", converter: (IValueConverter)FindResource("OpacityColor")));

                var nameLabel = new Label
                {
                    FontFamily = (string)FindResource("Manrope-Bold"),
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty,
                    new Binding(".", converter: (IValueConverter)FindResource("CategoryNameConvert")));
                nameLabel.SetBinding(Label.TextColorProperty,
                    new Binding(".", converter: (IValueConverter)FindResource("TextColor")));
                nameLabel.VerticalTextAlignment = TextAlignment.Center;

                var tapArea = new Frame
                {
                    Padding = 0,
                    BackgroundColor = Color.Transparent,
                    HasShadow = false
                };
                var tap = new TapGestureRecognizer();
                tap.Tapped += TapGestureRecognizer_Tapped;
                tapArea.GestureRecognizers.Add(tap);

                // No rows or columns are set, so all four children share the one cell and overlap.
                // Later children draw above earlier ones.
                var grid = new Grid
                {
                    Padding = 0,
                    ColumnSpacing = 0
                };
                grid.Children.Add(image);
                grid.Children.Add(overlay);
                grid.Children.Add(nameLabel);
                // Added last so the transparent frame covers the image and label and receives the
                // tap.
                grid.Children.Add(tapArea);

                // The negative left margin moves each card 5 units left of its slot.
                var border = new SfBorder
                {
                    Margin = new Thickness(-5, 0, 0, 0),
                    Padding = 0,
                    BackgroundColor = (Color)FindResource("BackgroundGrayColor"),
                    HeightRequest = 150,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                border.SetValue(SfBorder.BorderColorProperty, Color.Transparent);
                border.SetValue(SfBorder.BorderThicknessProperty, new Thickness(0));
                border.SetValue(SfBorder.CornerRadiusProperty, new Thickness(5));
                border.SetValue(SfBorder.HasShadowProperty, false);
                border.Content = grid;

                // Bottom padding of 15 spaces consecutive cards apart, since Spacing is zero.
                var layout = new StackLayout
                {
                    Padding = new Thickness(0, 0, 0, 15),
                    Spacing = 0
                };
                layout.Children.Add(border);
                return layout;
            });
        }
    }
}
