using System;
using System.Globalization;
using System.Reflection;
using TurnUp.Helpers;
using Xamarin.Forms;

namespace TurnUp.Converters
{
    /// <summary>
    /// Base of the display converters: they only turn a bound value into what the view shows.
    /// </summary>
    public abstract class OneWayConverter : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// The named property of a bound row (the rows of the lists differ in type), or null.
        /// </summary>
        protected static object Get(object item, string property)
        {
            return item?.GetType().GetRuntimeProperty(property)?.GetValue(item);
        }

        /// <summary>
        /// A text of Local in the app's current language.
        /// </summary>
        protected static string Text(string key)
        {
            return LocalizationResourceManager.Instance[key];
        }

        protected static CultureInfo Culture => LocalizationResourceManager.Instance.CurrentCulture;
    }
}
