#pragma warning disable 1591

using Xamarin.Forms;

namespace TurnUp.Views.OnBoardingScreens {
    public partial class CompanyPage : Xamarin.Forms.ContentPage {

        /// <summary>
        /// Header cell for a grouped list: a down arrow, the fixed caption, and the group's Key
        /// shown through the CategoryNameConvert converter.
        /// </summary>
        private DataTemplate CreateCategoryHeaderTemplate() {
            return new DataTemplate(() => {
                var header = new StackLayout {
                    Padding = new Thickness(5d),
                    BackgroundColor = Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android
                        ? Color.FromHex("#E9EbEf")
                        : Color.Default,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d
                };

                var arrow = new Image {
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Start,
                    Source = ImageSource.FromFile("down_arrow.png"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 13d
                };
                header.Children.Add(arrow);

                var caption = new Label {
                    Margin = new Thickness(30d, 0d, 0d, 0d),
                    FontFamily = (string)FindResource("Manrope-Bold"),
                    FontSize = 18d,
                    Text = "Categorie: ",
                    TextColor = Device.RuntimePlatform == Device.iOS ? Color.FromHex("#000000") : Color.Default
                };
                header.Children.Add(caption);

                var categoryName = new Label {
                    FontFamily = (string)FindResource("Manrope-Bold"),
                    FontSize = 18d,
                    TextColor = Device.RuntimePlatform == Device.iOS ? Color.FromHex("#000000") : Color.Default
                };
                // Binds to Key, so each group's binding context must expose a Key property. The
                // converter resource must exist and be an IValueConverter, or the lookup or the
                // cast throws when the cell is built.
                categoryName.SetBinding(Label.TextProperty, new Binding("Key", converter: (IValueConverter)FindResource("CategoryNameConvert")));
                header.Children.Add(categoryName);

                return new ViewCell { View = header };
            });
        }

        /// <summary>
        /// Page resources come first, then application ones. A key found in neither makes the
        /// application dictionary's indexer throw.
        /// </summary>
        private object FindResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value)) {
                return value.PlatformValue();
            }
            return Application.Current.Resources[key].PlatformValue();
        }
    }
}
