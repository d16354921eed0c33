using Syncfusion.XForms.Border;
using TurnUp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TurnUp.Views.Slots {
	public partial class LastMinutesPage : global::Xamarin.Forms.ContentPage {
		private sealed partial class LastMinuteTemplate {
			internal object[] parentValues;
			internal LastMinutesPage root;

			/// <summary>
			/// Builds the visual tree for one slot card. The result is a rounded border holding two
			/// parts: a photo area with a half-transparent red overlay and white name, person and
			/// location labels at the bottom, and a footer with the slot's date and a "take"
			/// button.
			/// </summary>
			internal object LoadDataTemplate() {
				var __f = new global::Xamarin.Forms.StackLayout();
				var __nameScope = new global::Xamarin.Forms.Internals.NameScope();
				// The new name scope is attached to the root element so that names registered
				// below resolve within this card.
				global::Xamarin.Forms.Internals.NameScope.SetNameScope(__f, __nameScope);
				__f.Padding = new global::Xamarin.Forms.Thickness(0, 10);
				__f.Spacing = (double)0;
				var __f1 = new global::Syncfusion.XForms.Border.SfBorder();
				__f1.Margin = new global::Xamarin.Forms.Thickness(0);
				__f1.Padding = new global::Xamarin.Forms.Thickness(0);
				__f1.BackgroundColor = (global::Xamarin.Forms.Color)FindResource("lightGrey");
				__f1.BorderColor = global::Xamarin.Forms.Color.Transparent;
				__f1.BorderThickness = new global::Xamarin.Forms.Thickness(0);
				__f1.CornerRadius = new global::Xamarin.Forms.Thickness(5);
				__f1.HasShadow = (bool)false;
				__f1.HeightRequest = (double)200;
				var __f2 = new global::Xamarin.Forms.StackLayout();
				__f2.Padding = new global::Xamarin.Forms.Thickness(0);
				__f2.Spacing = (double)0;
				var __f3 = new global::Xamarin.Forms.Grid();
				__f3.Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, 0);
				__f3.Padding = new global::Xamarin.Forms.Thickness(0);
				var __f4 = new global::Xamarin.Forms.Image();
				__f4.Aspect = global::Xamarin.Forms.Aspect.AspectFill;
				__f4.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
				__f4.Source = (global::Xamarin.Forms.ImageSource)new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("furniture1.jpg");
				// The Grid children are added in this order: image first, then overlay, then text,
				// and later children are drawn on top. Reordering them would hide the labels or
				// the overlay.
				__f3.Children.Add(__f4);
				var __f5 = new global::Xamarin.Forms.BoxView();
				__f5.BackgroundColor = (global::Xamarin.Forms.Color)FindResource("red");
				__f5.Opacity = (double)0.5;
				__f3.Children.Add(__f5);
				var __f6 = new global::Xamarin.Forms.StackLayout();
				__f6.Margin = new global::Xamarin.Forms.Thickness(5, 0, 0, 0);
				__f6.Padding = new global::Xamarin.Forms.Thickness(0);
				__f6.Spacing = (double)0;
				__f6.VerticalOptions = global::Xamarin.Forms.LayoutOptions.End;
				var __f7 = new global::Xamarin.Forms.Label();
				__f7.Margin = new global::Xamarin.Forms.Thickness(0);
				__f7.FontFamily = (string)FindResource("Manrope-Bold");
				__f7.FontSize = (double)20;
				__f7.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("CompanyName"));
				__f7.TextColor = global::Xamarin.Forms.Color.White;
				__f6.Children.Add(__f7);
				var __f8 = new global::Xamarin.Forms.Label();
				__f8.Margin = new global::Xamarin.Forms.Thickness(0);
				__f8.FontFamily = (string)FindResource("Manrope-Regular");
				__f8.FontSize = (double)16;
				__f8.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("userName"));
				__f8.TextColor = global::Xamarin.Forms.Color.White;
				__f6.Children.Add(__f8);
				var __f9 = new global::Xamarin.Forms.Label();
				__f9.Margin = new global::Xamarin.Forms.Thickness(0);
				__f9.FontFamily = (string)FindResource("Manrope-Regular");
				__f9.FontSize = (double)16;
				__f9.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("CompanyLocation"));
				__f9.TextColor = global::Xamarin.Forms.Color.White;
				__f6.Children.Add(__f9);
				__f3.Children.Add(__f6);
				__f2.Children.Add(__f3);
				var __f10 = new global::Xamarin.Forms.StackLayout();
				((global::Xamarin.Forms.Internals.INameScope)__nameScope).RegisterName("test", __f10);
				// StyleId is only set when empty, so a value assigned earlier is not overwritten.
				if (__f10.StyleId == null)
					__f10.StyleId = "test";
				// A negative bottom margin of 5 pulls the footer down over the card's bottom
				// padding.
				__f10.Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, -5);
				__f10.Padding = new global::Xamarin.Forms.Thickness(15, 5);
				__f10.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
				__f10.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
				var __f11 = new global::Xamarin.Forms.StackLayout();
				__f11.Padding = new global::Xamarin.Forms.Thickness(0, 10);
				__f11.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand;
				__f11.Orientation = global::Xamarin.Forms.StackOrientation.Horizontal;
				__f11.Spacing = (double)0;
				var __f12 = new global::Xamarin.Forms.StackLayout();
				__f12.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
				var __f13 = new global::Xamarin.Forms.Label();
				__f13.FontFamily = (string)FindResource("Manrope-Bold");
				__f13.FontSize = (double)20;
				// Binding to "." passes the whole slot object to the converter rather than a
				// single property, so the converter decides which date field to format.
				__f13.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding(".", converter: (global::Xamarin.Forms.IValueConverter)FindResource("LastMinutesDateTimeConverter")));
				__f13.TextColor = (global::Xamarin.Forms.Color)FindResource("BackgroundColor");
				__f12.Children.Add(__f13);
				__f11.Children.Add(__f12);
				__f10.Children.Add(__f11);
				var __f14 = new global::Syncfusion.XForms.Border.SfBorder();
				__f14.Padding = new global::Xamarin.Forms.Thickness(10);
				__f14.BackgroundColor = global::Xamarin.Forms.Color.Transparent;
				__f14.BorderColor = (global::Xamarin.Forms.Color)FindResource("RedButtonColor");
				__f14.BorderWidth = (double)2;
				__f14.CornerRadius = new global::Xamarin.Forms.Thickness(5);
				__f14.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End;
				__f14.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
				var __tap__f14 = new global::Xamarin.Forms.TapGestureRecognizer();
				// The tap handler goes on both the bordered button and its label, so a tap on
				// either the text or the padding around it reaches root.CreateReservation.
				__tap__f14.Tapped += root.CreateReservation;
				__f14.GestureRecognizers.Add(__tap__f14);
				var __f15 = new global::Xamarin.Forms.Label();
				__f15.FontFamily = (string)FindResource("Manrope-Regular");
				__f15.FontSize = (double)16;
				__f15.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
				// ProvideValue is called with no service provider, so TranslateExtension has to
				// produce a binding without one.
				__f15.SetBinding(global::Xamarin.Forms.Label.TextProperty, ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)new global::TurnUp.Helpers.TranslateExtension() { Text = "Take_LastMinute", }).ProvideValue(null));
				__f15.TextColor = (global::Xamarin.Forms.Color)FindResource("RedButtonColor");
				__f15.VerticalTextAlignment = new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center") is TextAlignment __tac__f15 ? __tac__f15 : default(TextAlignment);
				var __tap__f15 = new global::Xamarin.Forms.TapGestureRecognizer();
				// The same root.CreateReservation handler is attached here as well, which means
				// both recognizers lead to the same method.
				__tap__f15.Tapped += root.CreateReservation;
				__f15.GestureRecognizers.Add(__tap__f15);
				__f14.Content = __f15;
				__f10.Children.Add(__f14);
				__f2.Children.Add(__f10);
				__f1.Content = __f2;
				__f.Children.Add(__f1);
				return __f;
			}

			/// <summary>
			/// Resolves a resource key by checking each element in parentValues, in the order that
			/// sequence yields them, then falling back to application resources.
			/// Application.Current.Resources[key] throws when the key is missing, so every key used
			/// in the template must exist somewhere.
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
				return global::Xamarin.Forms.Application.Current.Resources[key].PlatformValue();
			}
		}
	}
}
