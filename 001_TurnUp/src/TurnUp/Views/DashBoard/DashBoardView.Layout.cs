/*
 * Builds the dashboard view in code: a search bar above a grid where the results overlay covers
 * the pull-to-refresh dashboard whenever the bound "SearchView" flag is set. Resources are
 * assigned first so FindResource and the registered templates resolve.
 */
using Syncfusion.ListView.XForms;
using TurnUp.Controls;
using TurnUp.Converters;
using TurnUp.Converters.DashBoardConverters;
using TurnUp.Helpers;
using TurnUp.ViewModels.DashBoard;
using TurnUp.Views.Style;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.DashBoard
{
    public partial class DashBoardView : ContentView
    {
        private Image searchicon;
        private BorderlessEntry SearchText;
        private ImageButton searchclose;
        private SfListView horizontalList;

        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;
            resources.MergedDictionaries.Add(new GlobalStyle());

            var companyTemplate = CreateCompanySearchResultTemplate();
            var employeeTemplate = CreateEmployeeSearchResultTemplate();
            resources.Add("CompanyTemplate", companyTemplate);
            resources.Add("EmployeeTemplate", employeeTemplate);
            resources.Add("SlotCategoryNameConverter", new SlotCategoryNameConverter());
            resources.Add("LastMinuteTimeConvert", new LastMinuteSlotConverter());
            resources.Add("ColorConverter", new CategoryColorConverter());
            resources.Add("BoxColor", new BoxColorConverter());
            resources.Add("TextColor", new DashBoardTextColorConverter());
            resources.Add("ImageConverter", new DashBoadCategoryImageConverter());
            resources.Add("OpacityColor", new BoxOpacityColorConverter());
            resources.Add("ReservationButtonConvert", new ReservationButtonTextConverter());
            resources.Add("CategoryNameConvert", new CategoryNameConverter());
            resources.Add("LastMinuteLocationConvert", new CategoryLocationConverter());
            resources.Add("LastMinuteDistanceConvert", new CategoryDistanceConverter());
            resources.Add("DistanceConverter", new CategoryDistanceConverter());
            resources.Add("DashBoadPromotionImageConverter", new DashBoadPromotionImageConverter());

            var searchTemplate = new TemplateSelector
            {
                CompanyTemplate = companyTemplate,
                EmployeeTemplate = employeeTemplate
            };
            resources.Add("SearchTemplate", searchTemplate);

            var root = new StackLayout
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                Spacing = 10
            };

            // Search bar
            var searchBar = new StackLayout
            {
                Padding = new Thickness(10, 10, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };

            var searchFrame = new Frame
            {
                Padding = new Thickness(5),
                BackgroundColor = FindResource<Color>("FrameGrayColor"),
                CornerRadius = 5f,
                HasShadow = false
            };

            var searchRow = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };

            searchicon = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                Source = "search.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            searchRow.Children.Add(searchicon);

            SearchText = new BorderlessEntry();
            SearchText.Completed += SearchText_Completed;
            SearchText.Focused += SearchText_Focused;
            SearchText.HorizontalOptions = LayoutOptions.FillAndExpand;
            SearchText.SetBinding(Entry.PlaceholderProperty, Translate("Search"));
            SearchText.VerticalOptions = LayoutOptions.Center;
            searchRow.Children.Add(SearchText);

            searchclose = new ImageButton();
            searchclose.Clicked += searchclose_Clicked;
            searchclose.HorizontalOptions = LayoutOptions.End;
            searchclose.IsVisible = false;
            searchclose.Source = "close_search.png";
            searchclose.VerticalOptions = LayoutOptions.Center;
            searchclose.WidthRequest = 15;
            searchRow.Children.Add(searchclose);

            searchFrame.Content = searchRow;
            searchBar.Children.Add(searchFrame);
            root.Children.Add(searchBar);

            var body = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };

            // Dashboard content
            var refreshView = new RefreshView
            {
                Padding = new Thickness(0)
            };
            refreshView.SetBinding(RefreshView.CommandProperty, "RefreshViewCommand");
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");
            refreshView.RefreshColor = FindResource<Color>("BackgroundColor");

            var dashboardScroll = new ScrollView
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var dashboardStack = new StackLayout
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var lastMinuteTitle = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontFamily = FindResource<string>("Manrope-Bold"),
                FontSize = 18,
                TextTransform = TextTransform.Uppercase
            };
            lastMinuteTitle.SetBinding(Label.TextProperty, Translate("LastMinute"));
            dashboardStack.Children.Add(lastMinuteTitle);

            var lastMinuteGrid = new Grid
            {
                Margin = new Thickness(-10, 0, 0, 0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };

            horizontalList = new SfListView
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 250,
                ItemSize = 300,
                ItemSpacing = new Thickness(5)
            };
            horizontalList.SetBinding(SfListView.ItemsSourceProperty, new Binding("LastMinuteList",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(MainTabPageViewModel))));
            horizontalList.SetBinding(SfListView.LoadMoreCommandProperty, "LastMinuteLoadMoreCommand");
            horizontalList.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding { Source = horizontalList });
            horizontalList.LoadMoreOption = LoadMoreOption.AutoOnScroll;
            horizontalList.LoadMorePosition = LoadMorePosition.End;
            horizontalList.Loaded += horizontalList_Loaded;
            horizontalList.Orientation = Orientation.Horizontal;
            horizontalList.SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple;
            horizontalList.ItemTemplate = CreateLastMinuteTemplate();
            horizontalList.LoadMoreTemplate = CreateLastMinuteLoadMoreTemplate();
            lastMinuteGrid.Children.Add(horizontalList);

            var noLastMinuteStack = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            noLastMinuteStack.SetBinding(VisualElement.IsVisibleProperty, "LastMinuteTextVisible");

            var noLastMinuteLabel = new Label
            {
                FontFamily = FindResource<string>("Manrope-Bold"),
                FontSize = 18,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            noLastMinuteLabel.SetBinding(Label.TextProperty, Translate("NoLastMinuteSlots"));
            noLastMinuteLabel.TextColor = FindResource<Color>("BackgroundColor");
            noLastMinuteLabel.TextTransform = TextTransform.Uppercase;
            noLastMinuteLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            noLastMinuteStack.Children.Add(noLastMinuteLabel);
            lastMinuteGrid.Children.Add(noLastMinuteStack);
            dashboardStack.Children.Add(lastMinuteGrid);

            var categoryTitle = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                FontFamily = FindResource<string>("Manrope-Bold"),
                FontSize = 18,
                TextTransform = TextTransform.Uppercase
            };
            categoryTitle.SetBinding(Label.TextProperty, Translate("Category"));
            dashboardStack.Children.Add(categoryTitle);

            var categoryGrid = new Grid
            {
                Padding = new Thickness(5, 0),
                BackgroundColor = Color.Transparent,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 15,
                RowSpacing = 0
            };

            var evenCategories = new StackLayout
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(evenCategories, 0);
            evenCategories.SetBinding(BindableLayout.ItemsSourceProperty, "EvenList");
            evenCategories.HorizontalOptions = LayoutOptions.FillAndExpand;
            evenCategories.Spacing = 0;
            BindableLayout.SetItemTemplate(evenCategories, CreateCategoryTemplate());
            categoryGrid.Children.Add(evenCategories);

            var oddCategories = new StackLayout
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(oddCategories, 1);
            oddCategories.SetBinding(BindableLayout.ItemsSourceProperty, "OddList");
            oddCategories.HorizontalOptions = LayoutOptions.FillAndExpand;
            oddCategories.Spacing = 0;
            BindableLayout.SetItemTemplate(oddCategories, CreateCategoryTemplate());
            categoryGrid.Children.Add(oddCategories);

            dashboardStack.Children.Add(categoryGrid);
            dashboardScroll.Content = dashboardStack;
            refreshView.Content = dashboardScroll;
            body.Children.Add(refreshView);

            // Search results
            var searchScroll = new ScrollView
            {
                Padding = new Thickness(10, 0)
            };
            searchScroll.SetBinding(VisualElement.IsVisibleProperty, "SearchView");

            var searchGrid = new Grid
            {
                BackgroundColor = Color.White
            };

            var searchResults = new StackLayout
            {
                Padding = new Thickness(0)
            };
            BindableLayout.SetItemTemplateSelector(searchResults, searchTemplate);
            searchResults.SetBinding(BindableLayout.ItemsSourceProperty, "SearchList");
            searchResults.Spacing = 15;
            searchGrid.Children.Add(searchResults);

            var noResultStack = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0)
            };
            noResultStack.SetBinding(VisualElement.IsVisibleProperty, "SearchTextVisible");
            noResultStack.VerticalOptions = LayoutOptions.CenterAndExpand;

            var noResultLabel = new Label
            {
                FontFamily = FindResource<string>("Manrope-Bold"),
                FontSize = 18,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            noResultLabel.SetBinding(Label.TextProperty, Translate("SearchNoResultText"));
            noResultLabel.TextColor = FindResource<Color>("BackgroundColor");
            noResultLabel.TextTransform = TextTransform.Uppercase;
            noResultLabel.VerticalOptions = LayoutOptions.Center;
            noResultStack.Children.Add(noResultLabel);
            searchGrid.Children.Add(noResultStack);

            searchScroll.Content = searchGrid;
            body.Children.Add(searchScroll);
            root.Children.Add(body);

            Content = root;
        }

        private T FindResource<T>(string key)
        {
            // The view's own dictionary is checked first, falling back to the application-wide
            // resources.
            if (Resources.TryGetValue(key, out var value))
                return (T)value.PlatformValue();
            return (T)Application.Current.Resources[key].PlatformValue();
        }

        private static BindingBase Translate(string key)
        {
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }

}
