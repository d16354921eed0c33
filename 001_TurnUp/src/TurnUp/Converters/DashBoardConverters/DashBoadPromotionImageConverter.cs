/*
 * Builds a promotion image URL by appending the bound string to GlobalSetting.DashboardImageURL,
 * and returns an empty string for null.
 */
using System;
using System.Globalization;
using TurnUp.Helpers;
namespace TurnUp.Converters.DashBoardConverters
{
    public class DashBoadPromotionImageConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string imageURL = "";
            if (value != null)
            {
                // The direct cast throws InvalidCastException when the bound value is not a
                // string.
                imageURL = GlobalSetting.DashboardImageURL + (string) value;
            }
            return imageURL;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
