/*
 * Builds, in code, the view for one card in the last-minute list. The card is a rounded grey
 * border holding two parts. The first is an image with a half-transparent red overlay and three
 * white caption labels bound to the item. The second is a details area with a converted date and a
 * reserve control. LoadDataTemplate assembles and returns the tree and reads every style resource
 * through FindResource, which searches the parentValues elements before falling back to
 * application resources. Taps on the reserve border and on its label both go to
 * root.CreateReservation.
 */
using Syncfusion.XForms.Border;
using TurnUp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots {
	public partial class LastMinutesPage : global::Xamarin.Forms.ContentPage {
		private sealed partial class LastMinuteTemplate {
			/// <summary>
			/// Elements whose resource dictionaries are searched, in array order, before the
			/// application's; null leaves only the application-level lookup.
			/// </summary>
			internal object[] parentValues;
			/// <summary>
			/// Owning page whose CreateReservation handler is attached to the reserve taps; it must
			/// be set before LoadDataTemplate runs or subscribing to Tapped throws a
			/// NullReferenceException.
			/// </summary>
			internal LastMinutesPage root;

			/// <summary>
			/// Each call builds a new, independent tree. The bindings name no source, so they
			/// resolve against the BindingContext that reaches the returned card.
			/// </summary>
			internal object LoadDataTemplate() {
				var card = new global::Xamarin.Forms.StackLayout();
				// A name scope per card keeps the "test" name registered below local to that card,
				// so many cards can register the same name without clashing.
				var nameScope = new global::Xamarin.Forms.Internals.NameScope();
				global::Xamarin.Forms.Internals.NameScope.SetNameScope(card, nameScope);
				card.Padding = new global::Xamarin.Forms.Thickness(0, 10);
				card.Spacing = 0;
				var cardBorder = new global::Syncfusion.XForms.Border.SfBorder();
				cardBorder.Margin = new global::Xamarin.Forms.Thickness(0);
				cardBorder.Padding = new global::Xamarin.Forms.Thickness(0);
				// The cast throws an InvalidCastException if the resource found under "lightGrey"
				// is not a Color; the same holds for every other resource cast here.
				cardBorder.BackgroundColor = (global::Xamarin.Forms.Color)FindResource("lightGrey");
				cardBorder.BorderColor = global::Xamarin.Forms.Color.Transparent;
				cardBorder.BorderThickness = new global::Xamarin.Forms.Thickness(0);
				cardBorder.CornerRadius = new global::Xamarin.Forms.Thickness(5);
				cardBorder.HasShadow = false;
				cardBorder.HeightRequest = 200;
				var contentStack = new global::Xamarin.Forms.StackLayout();
				contentStack.Padding = new global::Xamarin.Forms.Thickness(0);
				contentStack.Spacing = 0;
				// No row or column is set, so the image, overlay and caption stack all share cell
				// 0,0 and overlap; their add order stacks the overlay above the image and the
				// captions on top.
				var imageGrid = new global::Xamarin.Forms.Grid();
				imageGrid.Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, 0);
				imageGrid.Padding = new global::Xamarin.Forms.Thickness(0);
				var backgroundImage = new global::Xamarin.Forms.Image();
				backgroundImage.Aspect = global::Xamarin.Forms.Aspect.AspectFill;
				backgroundImage.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
				backgroundImage.Source = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("furniture1.jpg");
				imageGrid.Children.Add(backgroundImage);
				var overlay = new global::Xamarin.Forms.BoxView();
				overlay.BackgroundColor = (global::Xamarin.Forms.Color)FindResource("red");
				// At 0.5 opacity the red box tints the image while leaving it visible beneath.
				overlay.Opacity = 0.5;
				imageGrid.Children.Add(overlay);
				var captionStack = new global::Xamarin.Forms.StackLayout();
				captionStack.Margin = new global::Xamarin.Forms.Thickness(5, 0, 0, 0);
				captionStack.Padding = new global::Xamarin.Forms.Thickness(0);
				captionStack.Spacing = 0;
				// End pins the captions to the bottom of the shared grid cell.
				captionStack.VerticalOptions = global::Xamarin.Forms.LayoutOptions.End;
				var companyNameLabel = new global::Xamarin.Forms.Label();
				companyNameLabel.Margin = new global::Xamarin.Forms.Thickness(0);
				companyNameLabel.FontFamily = (string)FindResource("Manrope-Bold");
				companyNameLabel.FontSize = 20;
				companyNameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("CompanyName"));
				companyNameLabel.TextColor = global::Xamarin.Forms.Color.White;
				captionStack.Children.Add(companyNameLabel);
				var userNameLabel = new global::Xamarin.Forms.Label();
				userNameLabel.Margin = new global::Xamarin.Forms.Thickness(0);
				userNameLabel.FontFamily = (string)FindResource("Manrope-Regular");
				userNameLabel.FontSize = 16;
				// Binding paths must match property names exactly, so this reads a property named
				// userName on the item.
				userNameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("userName"));
				userNameLabel.TextColor = global::Xamarin.Forms.Color.White;
				captionStack.Children.Add(userNameLabel);
				var companyLocationLabel = new global::Xamarin.Forms.Label();
				companyLocationLabel.Margin = new global::Xamarin.Forms.Thickness(0);
				companyLocationLabel.FontFamily = (string)FindResource("Manrope-Regular");
				companyLocationLabel.FontSize = 16;
				companyLocationLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("CompanyLocation"));
				companyLocationLabel.TextColor = global::Xamarin.Forms.Color.White;
				captionStack.Children.Add(companyLocationLabel);
				imageGrid.Children.Add(captionStack);
				contentStack.Children.Add(imageGrid);
				var detailsStack = new global::Xamarin.Forms.StackLayout();
				((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("test", detailsStack);
				if (detailsStack.StyleId == null)
					detailsStack.StyleId = "test";
				detailsStack.Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, -5);
				detailsStack.Padding = new global::Xamarin.Forms.Thickness(15, 5);
				detailsStack.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
				detailsStack.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
				var dateRow = new global::Xamarin.Forms.StackLayout();
				dateRow.Padding = new global::Xamarin.Forms.Thickness(0, 10);
				dateRow.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand;
				dateRow.Orientation = global::Xamarin.Forms.StackOrientation.Horizontal;
				dateRow.Spacing = 0;
				var dateStack = new global::Xamarin.Forms.StackLayout();
				dateStack.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
				var dateLabel = new global::Xamarin.Forms.Label();
				dateLabel.FontFamily = (string)FindResource("Manrope-Bold");
				dateLabel.FontSize = 20;
				// Path "." passes the whole item, not one property, to the converter, which turns
				// it into the date text.
				dateLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding(".", converter: (global::Xamarin.Forms.IValueConverter)FindResource("LastMinutesDateTimeConverter")));
				dateLabel.TextColor = (global::Xamarin.Forms.Color)FindResource("BackgroundColor");
				dateStack.Children.Add(dateLabel);
				dateRow.Children.Add(dateStack);
				detailsStack.Children.Add(dateRow);
				var reserveButton = new global::Syncfusion.XForms.Border.SfBorder();
				reserveButton.Padding = new global::Xamarin.Forms.Thickness(10);
				reserveButton.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
				reserveButton.BorderColor = (global::Xamarin.Forms.Color)FindResource("RedButtonColor");
				reserveButton.BorderWidth = 2;
				reserveButton.CornerRadius = new global::Xamarin.Forms.Thickness(5);
				reserveButton.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End;
				reserveButton.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
				var reserveButtonTap = new global::Xamarin.Forms.TapGestureRecognizer();
				// A tap on the border area, including its 10-unit padding, raises
				// CreateReservation.
				reserveButtonTap.Tapped += root.CreateReservation;
				reserveButton.GestureRecognizers.Add(reserveButtonTap);
				var reserveLabel = new global::Xamarin.Forms.Label();
				reserveLabel.FontFamily = (string)FindResource("Manrope-Regular");
				reserveLabel.FontSize = 16;
				reserveLabel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
				// The extension is asked for a binding with the key "Take_LastMinute" and no
				// service provider; that binding supplies the label's text.
				reserveLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)new global::TurnUp.Helpers.TranslateExtension() { Text = "Take_LastMinute", }).ProvideValue(null));
				reserveLabel.TextColor = (global::Xamarin.Forms.Color)FindResource("RedButtonColor");
				// The string "Center" is converted to a TextAlignment; if the result is not a
				// TextAlignment, the default value is used.
				reserveLabel.VerticalTextAlignment = new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center") is TextAlignment alignment ? alignment : default(TextAlignment);
				var reserveLabelTap = new global::Xamarin.Forms.TapGestureRecognizer();
				// The label gets its own recognizer wired to the same handler, so a tap on the
				// text also starts a reservation.
				reserveLabelTap.Tapped += root.CreateReservation;
				reserveLabel.GestureRecognizers.Add(reserveLabelTap);
				reserveButton.Content = reserveLabel;
				detailsStack.Children.Add(reserveButton);
				contentStack.Children.Add(detailsStack);
				cardBorder.Content = contentStack;
				card.Children.Add(cardBorder);
				// The outer StackLayout is returned; its 10-unit vertical padding spaces the cards
				// apart.
				return card;
			}

			/// <summary>
			/// Any entry that is not a VisualElement, or that has null Resources, is skipped. The
			/// first dictionary containing the key wins, and its value passes through PlatformValue
			/// before being returned.
			/// </summary>
			private object FindResource(string key) {
				if (parentValues != null) {
					foreach (var parent in parentValues) {
						if (parent is global::Xamarin.Forms.VisualElement element
							&& element.Resources != null
							&& element.Resources.TryGetValue(key, out var value))
							return value.PlatformValue();
					}
				}
				// This line is reached when parentValues is null or empty, or when no parent holds
				// the key. For example, "red" missing from every parent is read from
				// Application.Current.Resources.
				return global::Xamarin.Forms.Application.Current.Resources[key].PlatformValue();
			}
		}
	}
}
