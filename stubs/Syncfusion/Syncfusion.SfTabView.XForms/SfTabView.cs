// Stand-in for Syncfusion.SfTabView.XForms: SfTabView, tabs that show one SfTabItem's content at a time.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    /// <summary>
    /// Every item's Content sits in the view (so each inherits the page's BindingContext) but only
    /// the selected one is visible. A row of tappable headers (the items' Titles) goes above or,
    /// with TabHeaderPosition.Bottom, below; tapping one selects it. SelectedIndex is two-way and
    /// each change, from a tap or from code, raises SelectionChanged.
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class SfTabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfTabView)b).OnSelectedIndexChanged((int)n));

        public static readonly BindableProperty TabHeaderPositionProperty =
            BindableProperty.Create(nameof(TabHeaderPosition), typeof(TabHeaderPosition), typeof(SfTabView), TabHeaderPosition.Top,
                propertyChanged: (b, o, n) => ((SfTabView)b).Arrange());

        readonly StackLayout headers = new StackLayout { Orientation = StackOrientation.Horizontal };
        readonly Grid pages = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
        readonly StackLayout root = new StackLayout { Spacing = 0 };

        public SfTabView()
        {
            Items.CollectionChanged += OnItemsChanged;
            Content = root;
            Arrange();
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public ObservableCollection<SfTabItem> Items { get; } = new ObservableCollection<SfTabItem>();

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public TabHeaderPosition TabHeaderPosition
        {
            get => (TabHeaderPosition)GetValue(TabHeaderPositionProperty);
            set => SetValue(TabHeaderPositionProperty, value);
        }

        public int VisibleHeaderCount { get; set; }

        public TabDisplayMode DisplayMode { get; set; }

        public bool EnableSwiping { get; set; }

        public SelectionIndicatorSettings SelectionIndicatorSettings { get; set; } = new SelectionIndicatorSettings();

        void Arrange()
        {
            root.Children.Clear();
            if (TabHeaderPosition == TabHeaderPosition.Bottom)
            {
                root.Children.Add(pages);
                root.Children.Add(headers);
            }
            else
            {
                root.Children.Add(headers);
                root.Children.Add(pages);
            }
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            headers.Children.Clear();
            pages.Children.Clear();
            foreach (var item in Items)
            {
                var index = headers.Children.Count;
                var header = new ContentView { Content = new Label { BindingContext = item } };
                header.Content.SetBinding(Label.TextProperty, nameof(SfTabItem.Title));
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, a) => SelectedIndex = index;
                header.GestureRecognizers.Add(tap);
                headers.Children.Add(header);
                pages.Children.Add(item.Host);
            }
            ShowSelected();
        }

        void OnSelectedIndexChanged(int index)
        {
            ShowSelected();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(index));
        }

        void ShowSelected()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                Items[i].Host.IsVisible = i == SelectedIndex;
                ((Label)((ContentView)headers.Children[i]).Content).FontAttributes = i == SelectedIndex ? FontAttributes.Bold : FontAttributes.None;
            }
        }
    }

    /// <summary>One tab: the header's Title and ImageSource, and the Content shown while it is selected.</summary>
    public class SfTabItem : BindableObject
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(SfTabItem));

        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(SfTabItem));

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfTabItem),
                propertyChanged: (b, o, n) => ((SfTabItem)b).Host.Content = (View)n);

        /// <summary>Holds the Content inside the tab view; hidden while another tab is selected.</summary>
        internal ContentView Host { get; } = new ContentView();

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }
    }

    /// <summary>The line under the selected header.</summary>
    public class SelectionIndicatorSettings
    {
        public Color Color { get; set; }

        public double StrokeThickness { get; set; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(int index)
        {
            Index = index;
        }

        /// <summary>The newly selected tab.</summary>
        public int Index { get; }
    }

    public enum TabHeaderPosition
    {
        Top,
        Bottom
    }

    /// <summary>What a header shows; headless, the Title is shown either way.</summary>
    public enum TabDisplayMode
    {
        Text
    }
}
