// Stand-in for Syncfusion.SfAutoComplete.XForms: SfAutoComplete, an Entry that suggests matching items to pick.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfAutoComplete.XForms
{
    /// <summary>
    /// An Entry (Watermark as its placeholder) whose text is the two-way Text. Under it, while the
    /// user is typing, each DataSource item whose DisplayMemberPath text starts with the typed
    /// text (case ignored) is a tappable row; with none, NoResultsFoundText shows. Tapping a row
    /// puts its text in the Entry, closes the suggestions and raises SelectionChanged with the item
    /// as Value and in AddedItems.
    /// </summary>
    public class SfAutoComplete : ContentView
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfAutoComplete), propertyChanged: OnDataSourceChanged);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfAutoComplete), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfAutoComplete)b).entry.Text = (string)n);

        public static readonly BindableProperty WatermarkProperty =
            BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfAutoComplete),
                propertyChanged: (b, o, n) => ((SfAutoComplete)b).entry.Placeholder = (string)n);

        public static readonly BindableProperty NoResultsFoundTextProperty =
            BindableProperty.Create(nameof(NoResultsFoundText), typeof(string), typeof(SfAutoComplete), "No Results Found",
                propertyChanged: (b, o, n) => ((SfAutoComplete)b).ShowSuggestions());

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfAutoComplete), Color.Default,
                propertyChanged: (b, o, n) => ((SfAutoComplete)b).entry.TextColor = (Color)n);

        readonly Entry entry = new Entry();
        readonly StackLayout suggestions = new StackLayout { Spacing = 0 };
        bool typing;

        public SfAutoComplete()
        {
            entry.TextChanged += (s, e) =>
            {
                if (Text == e.NewTextValue)
                    return;
                typing = true;
                Text = e.NewTextValue;
                ShowSuggestions();
            };
            Content = new StackLayout { Spacing = 0, Children = { entry, suggestions } };
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        /// <summary>The item property whose value is the item's text.</summary>
        public string DisplayMemberPath { get; set; }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Watermark
        {
            get => (string)GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        public string NoResultsFoundText
        {
            get => (string)GetValue(NoResultsFoundTextProperty);
            set => SetValue(NoResultsFoundTextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public AutoCompleteMode AutoCompleteMode { get; set; }

        public SuggestionMode SuggestionMode { get; set; }

        public double DropDownCornerRadius { get; set; }

        public double DropDownTextSize { get; set; }

        public bool ShowBorder { get; set; }

        /// <summary>Follows the new source's changes (the view model may fill it after setting it) instead of the old one's.</summary>
        static void OnDataSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var box = (SfAutoComplete)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= box.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += box.OnItemsChanged;
            box.ShowSuggestions();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowSuggestions();

        string DisplayText(object item)
        {
            var value = string.IsNullOrEmpty(DisplayMemberPath) ? item : item?.GetType().GetProperty(DisplayMemberPath)?.GetValue(item);
            return value?.ToString() ?? "";
        }

        void ShowSuggestions()
        {
            suggestions.Children.Clear();
            var text = Text ?? "";
            if (!typing || text.Length == 0)
                return;
            var matches = (DataSource?.Cast<object>() ?? Enumerable.Empty<object>())
                .Where(item => DisplayText(item).StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
                .ToList();
            if (matches.Count == 0 && !string.IsNullOrEmpty(NoResultsFoundText))
                suggestions.Children.Add(new Label { Text = NoResultsFoundText });
            foreach (var item in matches)
            {
                var row = new ContentView { Content = new Label { Text = DisplayText(item) } };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => Pick(item);
                row.GestureRecognizers.Add(tap);
                suggestions.Children.Add(row);
            }
        }

        void Pick(object item)
        {
            typing = false;
            Text = DisplayText(item);
            suggestions.Children.Clear();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(item));
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object value)
        {
            Value = value;
            AddedItems = new List<object> { value };
        }

        /// <summary>The picked item.</summary>
        public object Value { get; }

        /// <summary>The items the pick added: the picked item.</summary>
        public IList<object> AddedItems { get; }
    }

    /// <summary>How suggestions are offered; headless they are always listed under the Entry.</summary>
    public enum AutoCompleteMode
    {
        SuggestAppend
    }

    /// <summary>How items match the text: StartsWith, case ignored.</summary>
    public enum SuggestionMode
    {
        StartsWith
    }
}
