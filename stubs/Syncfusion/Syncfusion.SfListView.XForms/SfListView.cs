// Stand-in for Syncfusion.SfListView.XForms: SfListView, a list that shows ItemsSource through its templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    using global::Syncfusion.DataSource;
    using GroupingSource = global::Syncfusion.DataSource.DataSource;

    /// <summary>
    /// A Grid (the app's XAML sets Grid.RowSpacing, RowSpacing and ColumnSpacing on it) holding a
    /// ScrollView whose StackLayout has one real row view an item: the
    /// ItemTemplate's view (a ViewCell is unwrapped to its View, a DataTemplateSelector picks the
    /// template) in a tappable host whose BindingContext is the item. A tap selects the item
    /// (SelectedItem is two-way; a selected row is drawn with SelectedItemTemplate). With DataSource.GroupDescriptors the items come in groups, each
    /// after a header row drawn with GroupHeaderTemplate (BindingContext: the GroupResult with
    /// Key); with AllowGroupExpandCollapse a header tap folds its group. While a LoadMoreCommand
    /// can run and LoadMoreOption is not None, a "Load more" row (with LoadMoreTemplate's view)
    /// follows the items; tapping it runs the command, as scrolling to the end would.
    /// </summary>
    public class SfListView : Grid
    {
        static readonly BindableProperty.BindingPropertyChangedDelegate Reload = (b, o, n) => ((SfListView)b).Rebuild();

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), propertyChanged: Reload);

        public static readonly BindableProperty SelectedItemTemplateProperty =
            BindableProperty.Create(nameof(SelectedItemTemplate), typeof(DataTemplate), typeof(SfListView), propertyChanged: Reload);

        public static readonly BindableProperty GroupHeaderTemplateProperty =
            BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(SfListView), propertyChanged: Reload);

        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(GroupingSource), typeof(SfListView), propertyChanged: OnDataSourceChanged);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfListView)b).ShowSelection());

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        public static readonly BindableProperty SelectionBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectionBackgroundColor), typeof(Color), typeof(SfListView), Color.Default,
                propertyChanged: Reload);

        public static readonly BindableProperty AllowGroupExpandCollapseProperty =
            BindableProperty.Create(nameof(AllowGroupExpandCollapse), typeof(bool), typeof(SfListView), false, propertyChanged: Reload);

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(Orientation), typeof(SfListView), Orientation.Vertical,
                propertyChanged: (b, o, n) => ((SfListView)b).Arrange());

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 48d);

        /// <summary>
        /// Stored only and never applied to any row. Syncfusion's SfListView uses ItemSpacing as
        /// space around each item.
        /// </summary>
        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(Thickness), typeof(SfListView), new Thickness(0));

        public static readonly BindableProperty LoadMoreOptionProperty =
            BindableProperty.Create(nameof(LoadMoreOption), typeof(LoadMoreOption), typeof(SfListView), LoadMoreOption.None,
                propertyChanged: (b, o, n) => ((SfListView)b).ShowLoadMore());

        public static readonly BindableProperty LoadMorePositionProperty =
            BindableProperty.Create(nameof(LoadMorePosition), typeof(LoadMorePosition), typeof(SfListView), LoadMorePosition.Bottom);

        public static readonly BindableProperty LoadMoreTemplateProperty =
            BindableProperty.Create(nameof(LoadMoreTemplate), typeof(DataTemplate), typeof(SfListView),
                propertyChanged: (b, o, n) => ((SfListView)b).BuildLoadMoreRow());

        public static readonly BindableProperty LoadMoreCommandProperty =
            BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(SfListView), propertyChanged: OnLoadMoreCommandChanged);

        public static readonly BindableProperty LoadMoreCommandParameterProperty =
            BindableProperty.Create(nameof(LoadMoreCommandParameter), typeof(object), typeof(SfListView),
                propertyChanged: (b, o, n) => ((SfListView)b).ShowLoadMore());

        readonly ScrollView scroller = new ScrollView();
        readonly StackLayout itemsLayout = new StackLayout();
        readonly ContentView loadMoreRow = new ContentView { IsVisible = false };
        static readonly object NullKey = new object();
        readonly HashSet<object> collapsedGroups = new HashSet<object>();
        /// <summary>
        /// Syncfusion exposes the multiple selection as the public SelectedItems collection. Here
        /// the selection is kept in this private list, and SelectedItem only holds the most
        /// recently added item.
        /// </summary>
        readonly List<object> selectedItems = new List<object>();
        bool loadedRaised;

        public SfListView()
        {
            Row.OnTap(loadMoreRow, LoadMore);
            BuildLoadMoreRow();
            scroller.Content = new StackLayout { Spacing = 0, Children = { itemsLayout, loadMoreRow } };
            Children.Add(scroller);
            Arrange();
        }

        /// <summary>Raised once the list has been put on a page (on the main thread, after the page is built).</summary>
        public event EventHandler<ListViewLoadedEventArgs> Loaded;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public DataTemplate SelectedItemTemplate
        {
            get => (DataTemplate)GetValue(SelectedItemTemplateProperty);
            set => SetValue(SelectedItemTemplateProperty, value);
        }

        public DataTemplate GroupHeaderTemplate
        {
            get => (DataTemplate)GetValue(GroupHeaderTemplateProperty);
            set => SetValue(GroupHeaderTemplateProperty, value);
        }

        public GroupingSource DataSource
        {
            get => (GroupingSource)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public Color SelectionBackgroundColor
        {
            get => (Color)GetValue(SelectionBackgroundColorProperty);
            set => SetValue(SelectionBackgroundColorProperty, value);
        }

        public bool AllowGroupExpandCollapse
        {
            get => (bool)GetValue(AllowGroupExpandCollapseProperty);
            set => SetValue(AllowGroupExpandCollapseProperty, value);
        }

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        /// <summary>A row's height (a column's width when horizontal); kept, there is nothing to measure headless.</summary>
        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public Thickness ItemSpacing
        {
            get => (Thickness)GetValue(ItemSpacingProperty);
            set => SetValue(ItemSpacingProperty, value);
        }

        public LoadMoreOption LoadMoreOption
        {
            get => (LoadMoreOption)GetValue(LoadMoreOptionProperty);
            set => SetValue(LoadMoreOptionProperty, value);
        }

        /// <summary>Where the load-more row goes; both values the app uses put it after the items.</summary>
        public LoadMorePosition LoadMorePosition
        {
            get => (LoadMorePosition)GetValue(LoadMorePositionProperty);
            set => SetValue(LoadMorePositionProperty, value);
        }

        public DataTemplate LoadMoreTemplate
        {
            get => (DataTemplate)GetValue(LoadMoreTemplateProperty);
            set => SetValue(LoadMoreTemplateProperty, value);
        }

        public ICommand LoadMoreCommand
        {
            get => (ICommand)GetValue(LoadMoreCommandProperty);
            set => SetValue(LoadMoreCommandProperty, value);
        }

        public object LoadMoreCommandParameter
        {
            get => GetValue(LoadMoreCommandParameterProperty);
            set => SetValue(LoadMoreCommandParameterProperty, value);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent == null || loadedRaised)
                return;
            loadedRaised = true;
            Device.BeginInvokeOnMainThread(() => Loaded?.Invoke(this, new ListViewLoadedEventArgs()));
        }

        /// <summary>Moves a subscription from the old value of a property to the new one.</summary>
        static void Resubscribe<T>(object oldValue, object newValue, Action<T> detach, Action<T> attach) where T : class
        {
            if (oldValue is T old)
                detach(old);
            if (newValue is T value)
                attach(value);
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            Resubscribe<INotifyCollectionChanged>(oldValue, newValue, c => c.CollectionChanged -= list.OnItemsChanged, c => c.CollectionChanged += list.OnItemsChanged);
            list.Rebuild();
        }

        static void OnDataSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            Resubscribe<GroupingSource>(oldValue, newValue, d => d.Changed -= list.OnGroupingChanged, d => d.Changed += list.OnGroupingChanged);
            list.Rebuild();
        }

        static void OnLoadMoreCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            Resubscribe<ICommand>(oldValue, newValue, c => c.CanExecuteChanged -= list.OnCanLoadMoreChanged, c => c.CanExecuteChanged += list.OnCanLoadMoreChanged);
            list.ShowLoadMore();
        }

        void OnGroupingChanged(object sender, EventArgs e) => Rebuild();

        void OnCanLoadMoreChanged(object sender, EventArgs e) => ShowLoadMore();

        bool Grouped => DataSource != null && DataSource.GroupDescriptors.Count > 0;

        /// <summary>Rows follow the collection's changes one by one; grouped lists and resets are drawn again.</summary>
        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var rows = itemsLayout.Children;
            bool inPlace = !Grouped && e.Action != NotifyCollectionChangedAction.Reset && e.Action != NotifyCollectionChangedAction.Move
                && (e.OldItems == null || e.OldStartingIndex >= 0) && (e.NewItems == null || e.NewStartingIndex >= 0);
            if (!inPlace)
            {
                Rebuild();
                return;
            }
            for (int i = 0; i < (e.OldItems?.Count ?? 0); i++)
                rows.RemoveAt(e.OldStartingIndex);
            for (int i = 0; i < (e.NewItems?.Count ?? 0); i++)
                rows.Insert(e.NewStartingIndex + i, ItemRow(e.NewItems[i]));
            ShowLoadMore();
        }

        void Arrange()
        {
            var horizontal = Orientation == Orientation.Horizontal;
            scroller.Orientation = horizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical;
            ((StackLayout)scroller.Content).Orientation = itemsLayout.Orientation = horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
        }

        /// <summary>
        /// Every item gets its own view and no view is recycled. This differs from Syncfusion's
        /// SfListView, which creates views only for visible items and reuses them while scrolling.
        /// A long ItemsSource therefore builds all its rows at once here.
        /// </summary>
        void Rebuild()
        {
            itemsLayout.Children.Clear();
            var items = ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var groups = Grouped ? DataSource.Group(items) : null;
            if (groups == null)
                foreach (var item in items)
                    itemsLayout.Children.Add(ItemRow(item));
            else
                foreach (var group in groups)
                {
                    itemsLayout.Children.Add(HeaderRow(group));
                    if (!collapsedGroups.Contains(group.Key ?? NullKey))
                        foreach (var item in group.Items)
                            itemsLayout.Children.Add(ItemRow(item));
                }
            ShowLoadMore();
        }

        /// <summary>The template's view for an item: a selector picks the template, a ViewCell gives up its View.</summary>
        View CreateView(DataTemplate template, object item)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, this);
            if (template == null)
                return new Label { Text = item?.ToString() };
            var content = template.CreateContent();
            if (content is ViewCell cell)
            {
                var view = cell.View;
                cell.View = null;
                return view;
            }
            return content as View;
        }

        View ItemRow(object item)
        {
            var row = new Row { BindingContext = item };
            DrawItem(row, true);
            Row.OnTap(row, () => OnItemTapped(item));
            return row;
        }

        void DrawItem(Row row, bool force)
        {
            var selected = SelectionMode == SelectionMode.Multiple ? selectedItems.Contains(row.BindingContext)
                : Equals(SelectedItem, row.BindingContext) && SelectedItem != null;
            if (!force && selected == row.Selected)
                return;
            row.Selected = selected;
            row.Content = CreateView(selected && SelectedItemTemplate != null ? SelectedItemTemplate : ItemTemplate, row.BindingContext);
            row.BackgroundColor = selected ? SelectionBackgroundColor : Color.Default;
        }

        View HeaderRow(GroupResult group)
        {
            var row = new Row { BindingContext = group, IsHeader = true };
            row.Content = GroupHeaderTemplate != null ? CreateView(GroupHeaderTemplate, group) : new Label { Text = group.Key?.ToString() };
            if (AllowGroupExpandCollapse)
                Row.OnTap(row, () =>
                {
                    var key = group.Key ?? NullKey;
                    if (!collapsedGroups.Remove(key))
                        collapsedGroups.Add(key);
                    Rebuild();
                });
            return row;
        }

        void OnItemTapped(object item)
        {
            if (SelectionMode != SelectionMode.Multiple)
            {
                SelectedItem = item;
                return;
            }
            if (!selectedItems.Remove(item))
                selectedItems.Add(item);
            SelectedItem = selectedItems.LastOrDefault();
            ShowSelection();
        }

        void ShowSelection()
        {
            if (SelectionMode == SelectionMode.Multiple && SelectedItem != null && !selectedItems.Contains(SelectedItem))
                selectedItems.Add(SelectedItem);
            foreach (var row in itemsLayout.Children.OfType<Row>().Where(r => !r.IsHeader))
                DrawItem(row, false);
        }

        void BuildLoadMoreRow()
        {
            var layout = new StackLayout { Children = { new Label { Text = "Load more" } } };
            if (LoadMoreTemplate != null)
                layout.Children.Add(CreateView(LoadMoreTemplate, null));
            loadMoreRow.Content = layout;
        }

        bool CanLoadMore => LoadMoreOption != LoadMoreOption.None && LoadMoreCommand != null
            && LoadMoreCommand.CanExecute(LoadMoreCommandParameter);

        void ShowLoadMore() => loadMoreRow.IsVisible = CanLoadMore;

        /// <summary>
        /// Runs only when the load-more row is tapped. The stub never watches the scroll position,
        /// so AutoOnScroll does not fire by itself, as it does in Syncfusion's list.
        /// </summary>
        void LoadMore()
        {
            if (CanLoadMore)
                LoadMoreCommand.Execute(LoadMoreCommandParameter);
        }

        /// <summary>The host of one row, with the item (or group) as BindingContext.</summary>
        sealed class Row : ContentView
        {
            /// <summary>Makes a view a tappable row that runs the action.</summary>
            public static void OnTap(View view, Action action)
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => action();
                view.GestureRecognizers.Add(tap);
            }

            public bool IsHeader { get; set; }

            public bool Selected { get; set; }
        }
    }

    public class ListViewLoadedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// This stub has only Single and Multiple, while Syncfusion's SelectionMode also offers None
    /// and SingleDeselect.
    /// </summary>
    public enum SelectionMode
    {
        Single,
        Multiple
    }

    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public enum LoadMoreOption
    {
        None,
        AutoOnScroll
    }

    public enum LoadMorePosition
    {
        Bottom,
        End
    }
}
