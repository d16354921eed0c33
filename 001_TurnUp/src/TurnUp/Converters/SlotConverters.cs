using System;
using System.Globalization;
using TurnUp.Converters.DashBoardConverters;
using TurnUp.Models.Slots;

namespace TurnUp.Converters
{
    /// <summary>
    /// A slot's address as "street number, zipcode city" (no number where it is 0, as on a promotion);
    /// a bound text is shown as it is.
    /// </summary>
    public class CategoryLocationConverter : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value is string)
                return value ?? "";
            var number = Get(value, "number");
            var street = (Get(value, "street") + (Equals(number, 0) ? "" : " " + number)).Trim();
            var city = (Get(value, "zipcode") + " " + Get(value, "city")).Trim();
            return street.Length > 0 && city.Length > 0 ? street + ", " + city : street + city;
        }
    }

    /// <summary>
    /// A slot's distance in km as a number with one decimal; the "Km" unit is a label of its own.
    /// </summary>
    public class CategoryDistanceConverter : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var distance = value is double || value is string ? value : Get(value, "distance");
            if (distance is string text && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed))
                distance = parsed;
            return distance is double km ? km.ToString("0.0", Culture) : "";
        }
    }

    /// <summary>
    /// Caption of a slot's button by its ButtonText code: 1 add to queue, 2 book, else to the company.
    /// </summary>
    public class ReservationButtonTextConverter : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as int? ?? Get(value, "ButtonText") as int?)
            {
                case 1:
                    return Text("AddToQueue");
                case 2:
                    return Text("BookTicket");
                default:
                    return Text("GoToComapny");
            }
        }
    }

    /// <summary>
    /// Caption of the reserve button: a last minute is booked, any other slot reserved.
    /// </summary>
    public class ReserveBtnTextConverter : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Text(value is LastMinutesListData ? "Take_LastMinute" : "ReserveBtn");
        }
    }

    /// <summary>
    /// A dashboard category's image address (the same as DashBoadCategoryImageConverter).
    /// </summary>
    public class ImageConverter : DashBoadCategoryImageConverter
    {
    }
}
