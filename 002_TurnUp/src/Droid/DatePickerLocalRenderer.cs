/*
 * Replaces the Android renderer for the Xamarin.Forms DatePicker so the native control and its
 * dialog follow the app language. The language is read from App.CurrentLanguage when the renderer
 * is built. OnElementChanged turns it into an English, French or Dutch Java locale and applies it
 * to the native control and to the process format default. CreateDatePickerDialog uses the same
 * language to label the dialog buttons. Those buttons write the chosen date back to the Forms
 * element and clear its focused state, which keeps the element in step with the native dialog.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Icu.Text;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using TurnUp.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Text.Format;

[assembly: ExportRenderer(typeof(Xamarin.Forms.DatePicker), typeof(DatePickerLocalRenderer))]
namespace TurnUp.Droid
{
	[Obsolete]
	public partial class DatePickerLocalRenderer : DatePickerRenderer
	{
		DatePickerDialog pickerDialog;
		/// <summary>
		/// Lower-cased once when the renderer is built, so this instance does not see later changes
		/// to App.CurrentLanguage.
		/// </summary>
		private string language = App.CurrentLanguage.ToLower();
		/// <summary>
		/// Taken from Element each time a dialog is created; the button handlers write through this
		/// field.
		/// </summary>
		public Xamarin.Forms.DatePicker datePicker;
		TextView headerTextView;
		bool headerChangeFlag = true;
		String headerDatePatternLocale;
		SimpleDateFormat monthDayFormatLocale;

		public DatePickerLocalRenderer(Android.Content.Context context) : base(context)
		{
		}
		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.DatePicker> e)
		{
			Java.Util.Locale culture = null;
			base.OnElementChanged(e);
			if (Control != null)
			{
				// This is a substring match with en checked first, so "en-gb" gives English and
				// "fr-be" gives French. Anything else, such as "de", falls through to Dutch.
				if (language.Contains("en"))
				{
					culture = new Java.Util.Locale("en");
				}
				else if (language.Contains("fr"))
				{
					culture = new Java.Util.Locale("fr");
				}
				else
				{
					culture = new Java.Util.Locale("nl");
				}
				Control.TextLocale = culture;
				global::Android.Content.Res.Configuration configuration = new global::Android.Content.Res.Configuration();
				configuration.Locale = culture;
				// Changes the JVM-wide default locale for formatting, so other date and number
				// formatting in the process also follows this culture.
				global::Java.Util.Locale.SetDefault(global::Java.Util.Locale.Category.Format, culture);
				this.Resources.Configuration.SetLocale(culture);
				this.Resources.Configuration.Locale = culture;
			}
		}

		protected override DatePickerDialog CreateDatePickerDialog(int year, int month, int day)
		{
			datePicker = Element;

			pickerDialog = new DatePickerDialog(Context, 
                    delegate (object o, DatePickerDialog.DateSetEventArgs e)
                    {
                        datePicker.Date = DateTime.Today;
                        ((IElementController)datePicker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    }, year, month, day);
			// Both buttons are replaced so their labels follow the language; only the negative
			// label differs between English, French and Dutch.
			if(language.Contains("en"))
			{
				pickerDialog.SetButton((int)DialogButtonType.Positive, "Ok", OnDone);
				pickerDialog.SetButton((int)DialogButtonType.Negative, "Cancel", OnCancel);
			}
            else if (language.Contains("fr"))
            {
				pickerDialog.SetButton((int)DialogButtonType.Positive, "Ok", OnDone);
				pickerDialog.SetButton((int)DialogButtonType.Negative, "Annuler", OnCancel);
			}
			else
			{
				pickerDialog.SetButton((int)DialogButtonType.Positive, "Ok", OnDone);
				pickerDialog.SetButton((int)DialogButtonType.Negative, "Annuleren", OnCancel);
			}
			return pickerDialog;
		}

		/// <summary>
		/// The positive button replaces the dialog's own OK, so it sets the date shown in the dialog.
		/// </summary>
		void OnDone(object sender, DialogClickEventArgs e)
		{
			datePicker.Date = pickerDialog.DatePicker.DateTime;
			((IElementController)datePicker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
		}

		/// <summary>
		/// Cancelling leaves Date unchanged and only clears the focused state on the Forms element.
		/// </summary>
		void OnCancel(object sender, DialogClickEventArgs e)
		{
			((IElementController)datePicker).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
		}

		void SetHeaderMonthDay(DatePickerDialog dialog, Java.Util.Locale locale)
		{
			if (headerTextView == null)
			{
				int headerID = Resources.GetIdentifier("date_picker_header_date", "id", "android");
				headerTextView = dialog.DatePicker.FindViewById<Android.Widget.TextView>(headerID);
				headerDatePatternLocale = Android.Text.Format.DateFormat.GetBestDateTimePattern(locale, "EMMMd");
				monthDayFormatLocale = new SimpleDateFormat(headerDatePatternLocale, locale);
				
				headerTextView.SetTextColor(Android.Graphics.Color.Red);

				// Since headerTextView content SetText inside HeaderTextView constructor,
				// We need to change text dynamically.
				headerTextView.TextChanged += delegate
				{
					headerChangeFlag = !headerChangeFlag;

					if (!headerChangeFlag)
						return;

					SetHeaderMonthDay(dialog, locale); // recessive call
				};
			}
			headerTextView.Text = monthDayFormatLocale.Format(new Java.Util.Date((long)(dialog.DatePicker.DateTime).ToUniversalTime().Subtract(new DateTime(1970, 1, 1,0,0,0,DateTimeKind.Utc)).TotalMilliseconds));
		}

	}
}
