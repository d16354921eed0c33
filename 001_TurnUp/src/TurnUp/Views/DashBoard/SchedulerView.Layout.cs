/*
 * Builds the reservations screen in code. A header holds the title and a filter button, and below
 * it a bottom navigation drawer (swipe disabled) holds a content grid. The grid stacks the
 * reservation list, an empty-state message and a white cover, each shown or hidden by bindings to
 * the view model. The drawer holds the date filter and the get-reservations button. Styles and
 * fonts are looked up in the view's resources first, then the application's.
 */
using System;
using FFImageLoading;
using TurnUp.ViewModels.DashBoard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using TurnUp.Helpers;
using TurnUp.Controls;
using TurnUp.Converters;
using TurnUp.Converters.DashBoardConverters;
using TurnUp.Converters.ReservationsConverters;
using Syncfusion.ListView.XForms;
using Syncfusion.SfNavigationDrawer.XForms;

namespace TurnUp.Views.DashBoard
{
    [XamlFilePath("Views\\DashBoard\\SchedulerView.xaml")]
    public partial class SchedulerView : ContentView
    {
        private SfNavigationDrawer navigationDrawer;
        private SfListView listView;
        private DatePickerLocal datePick;

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(new TurnUp.Views.Style.GlobalStyle());
            Resources.Add("ImageConverter", new ImageConverter());
            Resources.Add("CircleColorConverter", new CircleColorConverter());
            Resources.Add("TextConverter", new SchedulerTextConverter());
            Resources.Add("TextColorConverter", new SchedulerTextColorConverter());
            Resources.Add("TimeConverter", new SchedulerTimeConverter());
            Resources.Add("DateConverter", new SchedulerDateConverter());
            Resources.Add("EnableText", new SchedulerTextEnableDisbaleConvert());
            Resources.Add("CancelButtonVisibilityConverter", new CancelButtonVisibilityConverter());
            Resources.Add("DashBoadPromotionImageConverter", new DashBoadPromotionImageConverter());
            Resources.Add("LocationConvert", new ReservationLocationConverter());

            var rootLayout = new StackLayout
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Header
            var headerLayout = new StackLayout
            {
                Padding = new Thickness(10),
                BackgroundColor = (Color)FindResource("lightGrey"),
                Orientation = StackOrientation.Horizontal
            };

            var titleLabel = new Label
            {
                BackgroundColor = Color.Transparent,
                FontFamily = (string)FindResource("Manrope-Bold"),
                FontSize = 18,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("BackgroundColor"),
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, Translate("Reservations"));
            headerLayout.Children.Add(titleLabel);

            var filterButton = new ImageButton
            {
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                Source = "filter.png",
                WidthRequest = 30
            };
            filterButton.Clicked += ImageButton_Clicked;
            headerLayout.Children.Add(filterButton);

            rootLayout.Children.Add(headerLayout);

            // Drawer
            navigationDrawer = new SfNavigationDrawer
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                DrawerFooterHeight = 0,
                DrawerHeaderHeight = 0,
                DrawerHeight = 180,
                EnableSwipeGesture = false,
                Position = Syncfusion.SfNavigationDrawer.XForms.Position.Bottom,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var contentGrid = new Grid
            {
                Padding = new Thickness(0)
            };

            // Reservation list
            var listLayout = new StackLayout
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var listRefreshView = new RefreshView
            {
                RefreshColor = (Color)FindResource("BackgroundColor")
            };
            listRefreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");

            listView = new SfListView
            {
                ItemSize = 200,
                ItemSpacing = new Thickness(0),
                LoadMoreOption = LoadMoreOption.AutoOnScroll,
                LoadMorePosition = LoadMorePosition.Bottom,
                SelectionBackgroundColor = Color.Transparent,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, "ScheduleList");
            listView.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreCommand");
            listView.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: listView));

            var itemTemplate = new DataTemplate();
            ((IDataTemplate)itemTemplate).LoadTemplate = LoadDataTemplate;
            listView.ItemTemplate = itemTemplate;

            var loadMoreTemplate = new DataTemplate();
            ((IDataTemplate)loadMoreTemplate).LoadTemplate = new LoadMoreTemplate().LoadDataTemplate;
            listView.LoadMoreTemplate = loadMoreTemplate;

            listRefreshView.Content = listView;
            listLayout.Children.Add(listRefreshView);
            contentGrid.Children.Add(listLayout);

            // Empty state
            var emptyRefreshView = new RefreshView
            {
                RefreshColor = (Color)FindResource("BackgroundColor")
            };
            emptyRefreshView.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");
            emptyRefreshView.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");

            var emptyLayout = new StackLayout
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");

            var noReservationsLabel = new Label
            {
                FontFamily = (string)FindResource("Manrope-Bold"),
                FontSize = 18,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindResource("BackgroundColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noReservationsLabel.SetBinding(Label.TextProperty, Translate("NoReservations"));
            emptyLayout.Children.Add(noReservationsLabel);

            emptyRefreshView.Content = new ScrollView { Content = emptyLayout };
            contentGrid.Children.Add(emptyRefreshView);

            var whiteScreenLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            whiteScreenLayout.SetBinding(VisualElement.IsVisibleProperty, "LoadWhiteScreen");
            contentGrid.Children.Add(whiteScreenLayout);

            navigationDrawer.ContentView = contentGrid;

            // Filter drawer
            var drawerLayout = new StackLayout
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                Spacing = 10
            };

            var filterLayout = new StackLayout
            {
                Padding = new Thickness(10),
                Spacing = 10
            };

            var filterHeaderLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            var filterLabel = new Label
            {
                FontFamily = (string)FindResource("Manrope-Bold"),
                FontSize = 18,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = (Color)FindResource("BackgroundColor")
            };
            filterLabel.SetBinding(Label.TextProperty, Translate("Filter"));
            filterHeaderLayout.Children.Add(filterLabel);

            var closeButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                Source = "close.png"
            };
            closeButton.Clicked += CloseDrawer;
            if (Device.RuntimePlatform == Device.iOS)
                closeButton.WidthRequest = 20;
            filterHeaderLayout.Children.Add(closeButton);

            filterLayout.Children.Add(filterHeaderLayout);

            var dateOuterLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0
            };

            var dateFrame = new Frame
            {
                Padding = new Thickness(1),
                BackgroundColor = (Color)FindResource("white"),
                BorderColor = (Color)FindResource("black"),
                HasShadow = false
            };
            var dateFrameTap = new TapGestureRecognizer();
            dateFrameTap.Tapped += FrameGesture;
            dateFrame.GestureRecognizers.Add(dateFrameTap);

            var dateLayout = new StackLayout
            {
                Padding = new Thickness(10, 0),
                Orientation = StackOrientation.Horizontal
            };

            var selectDateLabel = new Label
            {
                FontFamily = (string)FindResource("Manrope-Regular"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.Black,
                VerticalTextAlignment = TextAlignment.Center
            };
            selectDateLabel.SetBinding(Label.TextProperty, Translate("Select_Date"));
            dateLayout.Children.Add(selectDateLabel);

            datePick = new DatePickerLocal
            {
                BackgroundColor = Color.Transparent,
                Format = "dd/MM/yyyy",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                MinimumDate = new DateTime(2018, 1, 1),
                TextColor = Color.Black
            };
            datePick.SetBinding(DatePicker.DateProperty, "SelectedDate");
            dateLayout.Children.Add(datePick);

            dateFrame.Content = dateLayout;
            dateOuterLayout.Children.Add(dateFrame);
            filterLayout.Children.Add(dateOuterLayout);
            drawerLayout.Children.Add(filterLayout);

            var getReservationsButton = new Button
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(10),
                BackgroundColor = (Color)FindResource("BackgroundColor"),
                CornerRadius = 5,
                FontFamily = (string)FindResource("Manrope-Bold"),
                HeightRequest = 45,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                TextTransform = TextTransform.None,
                VerticalOptions = LayoutOptions.End
            };
            getReservationsButton.Clicked += GetReservationsFilter;
            getReservationsButton.SetBinding(Button.TextProperty, Translate("GetReservationsButton"));
            drawerLayout.Children.Add(getReservationsButton);

            navigationDrawer.DrawerContentView = drawerLayout;

            rootLayout.Children.Add(navigationDrawer);

            Content = rootLayout;
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value.PlatformValue();
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value.PlatformValue();
            // A key found in neither dictionary gives null, and casting that null to Color throws.
            return null;
        }

        private static BindingBase Translate(string key)
        {
            return ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
