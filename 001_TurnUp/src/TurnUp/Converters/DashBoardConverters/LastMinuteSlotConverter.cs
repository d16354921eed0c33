/*
 * Formats a bound open-slot item's start time as a 24-hour hours:minutes string, and returns an
 * empty string for null.
 */
using System;
using System.Globalization;
using TurnUp.Models.CategoryModel;
namespace TurnUp.Converters.DashBoardConverters
{
    public class LastMinuteSlotConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string startTime = "";
            if (value != null)
            {
                // HH pads the hour to two digits, so a start at 9:05 PM gives "21:05" and one at
                // 9:05 AM gives "09:05".
                startTime = (value as GetCategoryOpenSlots.Item).startsAt.ToString("HH:mm");
            }
            return startTime;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
