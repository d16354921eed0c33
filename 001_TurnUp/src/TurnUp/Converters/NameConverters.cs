using System;
using System.Globalization;
using TurnUp.Helpers;

namespace TurnUp.Converters
{
    /// <summary>
    /// A server name written as {"en":..,"fr":..,"nl":..}, shown in the app's language. The bound
    /// value is the name itself or a row holding it in the given property.
    /// </summary>
    public abstract class LocalizedNameConverter : OneWayConverter
    {
        private readonly string property;

        protected LocalizedNameConverter(string property)
        {
            this.property = property;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return LocalizationConversionClass.Convert(value as string ?? Get(value, property) as string) ?? "";
        }
    }

    /// <summary>Company category name (a group key or companyCategoryName).</summary>
    public class CategoryNameFilterConverter : LocalizedNameConverter
    {
        public CategoryNameFilterConverter() : base("companyCategoryName") { }
    }

    /// <summary>Category name of a notification preference row.</summary>
    public class CustomerCategoryConverter : LocalizedNameConverter
    {
        public CustomerCategoryConverter() : base("categoryName") { }
    }

    /// <summary>Name of a dashboard category.</summary>
    public class CategoryNameConverter : LocalizedNameConverter
    {
        public CategoryNameConverter() : base("name") { }
    }

    /// <summary>Category name of a slot (a promotion carries plain text there).</summary>
    public class SlotCategoryNameConverter : LocalizedNameConverter
    {
        public SlotCategoryNameConverter() : base("categoryName") { }
    }
}
