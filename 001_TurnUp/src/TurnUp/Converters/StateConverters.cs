using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace TurnUp.Converters
{
    /// <summary>
    /// One value when a flag is set and another when not. The bound value is the flag itself, or a
    /// row holding it in one of the named properties; a text value is a key of Local, shown translated.
    /// </summary>
    public abstract class FlagConverter : OneWayConverter
    {
        private readonly object whenSet;
        private readonly object whenNotSet;
        private readonly string[] flags;

        protected FlagConverter(object whenSet, object whenNotSet, params string[] flags)
        {
            this.whenSet = whenSet;
            this.whenNotSet = whenNotSet;
            this.flags = flags;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var set = value as bool? ?? flags.Select(flag => Get(value, flag) as bool?).FirstOrDefault(flag => flag != null) ?? false;
            var result = set ? whenSet : whenNotSet;
            return result is string key ? Text(key) : result;
        }
    }

    /// <summary>
    /// By whether a row is enabled: state (a category) or isEnable (a treatment).
    /// </summary>
    public abstract class StateConverter : FlagConverter
    {
        protected StateConverter(object whenEnabled, object whenDisabled) : base(whenEnabled, whenDisabled, "state", "isEnable") { }
    }

    /// <summary>Dashboard category tile: a dark tint under the name, a white veil when the category is not active.</summary>
    public class BoxColorConverter : StateConverter
    {
        public BoxColorConverter() : base(Color.Black, Color.White) { }
    }

    /// <summary>Opacity of the dashboard tile's tint.</summary>
    public class BoxOpacityColorConverter : StateConverter
    {
        public BoxOpacityColorConverter() : base(0.3, 0.6) { }
    }

    /// <summary>Category name: white on an active tile, grey on one that is not active.</summary>
    public class DashBoardTextColorConverter : StateConverter
    {
        public DashBoardTextColorConverter() : base(Color.White, Color.Gray) { }
    }

    /// <summary>A category's colour by its state.</summary>
    public class CategoryColorConverter : BoxColorConverter
    {
    }

    /// <summary>Treatment tile overlay: none on an enabled treatment, a grey veil on one that is not.</summary>
    public class TileColorConverter : StateConverter
    {
        public TileColorConverter() : base(Color.Transparent, Color.LightGray) { }
    }

    /// <summary>Opacity of the treatment tile's overlay.</summary>
    public class TileOpacityColorConverter : StateConverter
    {
        public TileOpacityColorConverter() : base(0.0, 0.6) { }
    }

    /// <summary>Treatment title: the app's blue when enabled, grey when not.</summary>
    public class TileTextColorConverter : StateConverter
    {
        public TileTextColorConverter() : base(Color.FromHex("#2E3A64"), Color.Gray) { }
    }
}
