/*
 * Builds the category detail page in code: a header, All/Favourites filter buttons restyled by
 * data triggers, a bound open-slots list with load-more, and white-screen and busy overlays.
 */
using MoreLinq;
using Prism.Navigation;
using Progenda.Net.Api.Clients;
using TurnUp.Converters;
using TurnUp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TurnUp.ViewModels.Category;
using Progenda.Net.Api;

namespace TurnUp.Views.Category
{
    public partial class CategoryDetailPage : ContentPage
    {
        /// <summary>
        /// Styles and converters are registered first so that the FindResource calls below can find
        /// them on the page.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;
            resources.MergedDictionaries.Add(new TurnUp.Views.Style.GlobalStyle());
            resources.Add("OpenSlotsDateConverter", new CategoryOpenSlotDateConverter());
            resources.Add("SlotCategoryNameConverter", new SlotCategoryNameConverter());
            resources.Add("LocationConverter", new CategoryLocationConverter());
            resources.Add("LastMinuteConveter", new CategoryLastMinuteSlotDateConverter());
            resources.Add("TimeConverter", new CategoryOpenSlotTimeConverter());
            resources.Add("ReservationsButtonConvert", new ReservationButtonTextConverter());
            resources.Add("DistanceConverter", new CategoryDistanceConverter());

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var rootGrid = new Grid { BackgroundColor = Color.White };

            var mainStack = new StackLayout { Padding = 0, Spacing = 0 };

            // Header with back link and page title
            var header = new StackLayout
            {
                Padding = 10,
                BackgroundColor = (Color)FindResource("FrameGrayColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start
            };

            var backStack = new StackLayout { Padding = 0, Orientation = StackOrientation.Horizontal, Spacing = 3 };
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackCommand");
            backStack.GestureRecognizers.Add(backTap);
            backStack.Children.Add(new Image
            {
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Start,
                Source = "backbtn.png"
            });
            var backLabel = new Label
            {
                FontFamily = (string)FindResource("Manrope-Bold"),
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("BackgroundColor"),
                VerticalTextAlignment = TextAlignment.Center
            };
            backLabel.SetBinding(Label.TextProperty, Translate("BackButton"));
            backStack.Children.Add(backLabel);
            header.Children.Add(backStack);

            var titleLabel = new Label
            {
                Margin = new Thickness(-60, 0, 0, 0),
                FontFamily = (string)FindResource("Manrope-Bold"),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindResource("BackgroundColor"),
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "TitleofPage");
            header.Children.Add(titleLabel);
            mainStack.Children.Add(header);

            // Scrollable content
            var scrollView = new ScrollView
            {
                Padding = 10,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };

            var contentStack = new StackLayout
            {
                Padding = 0,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var filterStack = new StackLayout
            {
                Padding = 0,
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                VerticalOptions = LayoutOptions.End
            };
            var filterFrame = new Frame
            {
                Padding = 0,
                BackgroundColor = Color.LightGray,
                CornerRadius = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var filterButtons = new StackLayout
            {
                Margin = 3,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            var allButton = new Button
            {
                BackgroundColor = (Color)FindResource("SuccessColor"),
                CornerRadius = 5,
                FontSize = 14,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Black,
                TextTransform = TextTransform.None
            };
            allButton.Clicked += AllBtn_Clicked;
            allButton.SetBinding(Button.TextProperty, Translate("All"));
            allButton.Triggers.Add(CreateFilterTrigger("AllBtnTrigger", "true", (Color)FindResource("SuccessColor"), FontAttributes.Bold, "Manrope-Bold"));
            allButton.Triggers.Add(CreateFilterTrigger("AllBtnTrigger", "false", Color.Transparent, FontAttributes.None, "Manrope-Regular"));
            filterButtons.Children.Add(allButton);

            var favouriteButton = new Button
            {
                BackgroundColor = Color.Transparent,
                CornerRadius = 5,
                FontFamily = (string)FindResource("Manrope-Regular"),
                FontSize = 14,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Black,
                TextTransform = TextTransform.None
            };
            favouriteButton.Clicked += FavouriteBtn_Clicked;
            favouriteButton.SetBinding(Button.TextProperty, Translate("Favourites"));
            favouriteButton.Triggers.Add(CreateFilterTrigger("FavouriteBtnTrigger", "true", (Color)FindResource("SuccessColor"), FontAttributes.Bold, "Manrope-Bold"));
            favouriteButton.Triggers.Add(CreateFilterTrigger("FavouriteBtnTrigger", "false", Color.Transparent, FontAttributes.None, "Manrope-Regular"));
            filterButtons.Children.Add(favouriteButton);

            filterFrame.Content = filterButtons;
            filterStack.Children.Add(filterFrame);
            contentStack.Children.Add(filterStack);

            var openSlotsHeader = new Label
            {
                Margin = new Thickness(0, 0, 0, -10),
                FontFamily = (string)FindResource("Manrope-Bold"),
                FontSize = 18,
                TextColor = (Color)FindResource("BackgroundColor"),
                TextTransform = TextTransform.Uppercase
            };
            openSlotsHeader.SetBinding(Label.TextProperty, Translate("OpenSlots"));
            contentStack.Children.Add(openSlotsHeader);

            var slotsGrid = new Grid { Padding = 0 };

            var slotsStack = new StackLayout
            {
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var openSlotsLayout = new StackLayout { Padding = 0 };
            openSlotsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "OpenSlotsList");
            openSlotsLayout.Spacing = 0;
            BindableLayout.SetItemTemplate(openSlotsLayout, CreateCompanyItemTemplate());
            slotsStack.Children.Add(openSlotsLayout);

            var loadMoreLabel = new Label
            {
                FontFamily = (string)FindResource("Manrope-Bold"),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = "Load More...",
                TextColor = (Color)FindResource("BackgroundColor")
            };
            loadMoreLabel.SetBinding(VisualElement.IsVisibleProperty, "LoadMoreVisible");
            var loadMoreTap = new TapGestureRecognizer();
            loadMoreTap.Tapped += LoadMore;
            loadMoreLabel.GestureRecognizers.Add(loadMoreTap);
            slotsStack.Children.Add(loadMoreLabel);
            slotsGrid.Children.Add(slotsStack);

            var noSlotsStack = new StackLayout
            {
                Margin = new Thickness(0, 60, 0, 0),
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var noSlotsLabel = new Label
            {
                FontFamily = (string)FindResource("Manrope-Bold"),
                FontSize = 18,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("BackgroundColor"),
                TextTransform = TextTransform.Uppercase,
                VerticalOptions = LayoutOptions.Center
            };
            noSlotsLabel.SetBinding(VisualElement.IsVisibleProperty, "TextVisible");
            noSlotsLabel.SetBinding(Label.TextProperty, Translate("NoOpenSlots"));
            noSlotsStack.Children.Add(noSlotsLabel);
            slotsGrid.Children.Add(noSlotsStack);

            contentStack.Children.Add(slotsGrid);
            scrollView.Content = contentStack;
            mainStack.Children.Add(scrollView);
            rootGrid.Children.Add(mainStack);

            // Blank screen while the page first loads
            var whiteScreen = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            whiteScreen.SetBinding(VisualElement.IsVisibleProperty, "LoadWhiteScreen");
            rootGrid.Children.Add(whiteScreen);

            // Busy overlay
            var busyOverlay = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.7,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            busyOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            busyOverlay.Children.Add(new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsRunning = true,
                IsVisible = true,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            rootGrid.Children.Add(busyOverlay);

            Content = rootGrid;
        }

        /// <summary>
        /// Each filter button gets one trigger for "true" and one for "false" on the same binding
        /// path.
        /// </summary>
        private DataTrigger CreateFilterTrigger(string path, string value, Color backgroundColor, FontAttributes fontAttributes, string fontFamilyKey)
        {
            var trigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding(path),
                Value = value
            };
            trigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = backgroundColor });
            trigger.Setters.Add(new Setter { Property = Button.FontAttributesProperty, Value = fontAttributes });
            trigger.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = FindResource(fontFamilyKey) });
            return trigger;
        }

        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value.PlatformValue();
            // The page dictionary, including merged GlobalStyle, is checked before the
            // application's; the application indexer throws if the key is absent.
            return Application.Current.Resources[key].PlatformValue();
        }
    }
}
