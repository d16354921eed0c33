/*
 * Joins a bound reservation item's street and city into one display line separated by a space, and
 * returns an empty string for null or other types.
 */
using System;
using System.Globalization;
using static TurnUp.Models.Reservations.GetReservationsSPModel;

namespace TurnUp.Converters.ReservationsConverters
{
    public class ReservationLocationConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string RawLocation = "";
            if (value != null)
            {
                if (value is Item)
                {
                    // A null or empty part becomes an empty string, so street "Main 1" with no
                    // city gives "Main 1 " and a missing street gives a leading space.
                    string street = string.IsNullOrEmpty((value as Item).street) ? "" : (value as Item).street;
                    string city = string.IsNullOrEmpty((value as Item).city) ? "" : (value as Item).city;
                    RawLocation = street + " " + city;
                }
            }
            return RawLocation;
        }
        /// <summary>
        /// Returns its input as is and does not split it back into street and city.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
