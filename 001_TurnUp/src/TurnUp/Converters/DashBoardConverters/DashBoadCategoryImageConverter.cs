/*
 * Turns a bound category result into a full image URL by prefixing GlobalSetting.ImageURL to its
 * mediumImage path.
 */
using System;
using System.Globalization;
using TurnUp.Helpers;
using TurnUp.Models.CategoryModel;

namespace TurnUp.Converters.DashBoardConverters
{
    public class DashBoadCategoryImageConverter : Xamarin.Forms.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string imageURL = "";
           if (value != null)
            {
                if (value is GetCategoriesModel.Result)
                {
                    // Null input, any other value type, or a null or empty path yields an empty
                    // string rather than null.
                    if(!string.IsNullOrEmpty((value as GetCategoriesModel.Result).mediumImage))
                    {
                        imageURL = GlobalSetting.ImageURL + (value as GetCategoriesModel.Result).mediumImage;

                    }

                }
            }
            return imageURL;
        }

        /// <summary>
        /// Passes the value through unchanged and does not parse a URL back into a category.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
