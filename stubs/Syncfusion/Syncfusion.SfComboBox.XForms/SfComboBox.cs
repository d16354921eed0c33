// Stand-in for Syncfusion.SfComboBox.XForms: SfComboBox, shown as a Forms Picker over its DataSource.
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    /// <summary>
    /// A drop-down list: a Forms Picker holds DataSource's items, each shown by its
    /// DisplayMemberPath property, and shows the selected one. SelectedItem is two-way: picking an
    /// item writes it back, and setting it (the view model picks the first number) shows it.
    /// </summary>
    public class SfComboBox : ContentView
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox),
                propertyChanged: (b, o, n) => ((SfComboBox)b).ShowItems());

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).ShowSelected());

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfComboBox), Color.Default,
                propertyChanged: (b, o, n) => ((SfComboBox)b).picker.TextColor = (Color)n);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfComboBox),
                propertyChanged: (b, o, n) => ((SfComboBox)b).picker.FontFamily = (string)n);

        readonly Picker picker = new Picker();
        bool showing;

        public SfComboBox()
        {
            picker.SelectedIndexChanged += (s, e) =>
            {
                if (!showing && !Equals(SelectedItem, picker.SelectedItem))
                    SelectedItem = picker.SelectedItem;
            };
            Content = picker;
        }

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        /// <summary>The item property whose value is the item's text.</summary>
        public string DisplayMemberPath { get; set; }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public Color DropDownBackgroundColor { get; set; }

        public double DropDownWidth { get; set; }

        public bool ShowBorder { get; set; }

        public bool ShowClearButton { get; set; }

        /// <summary>Gives the picker the items (a list it can follow when the source is one) and shows the selection again.</summary>
        void ShowItems()
        {
            showing = true;
            picker.ItemDisplayBinding = string.IsNullOrEmpty(DisplayMemberPath) ? null : new Binding(DisplayMemberPath);
            picker.ItemsSource = DataSource as IList ?? DataSource?.Cast<object>().ToList();
            showing = false;
            ShowSelected();
        }

        void ShowSelected()
        {
            showing = true;
            picker.SelectedItem = SelectedItem;
            showing = false;
        }
    }
}
