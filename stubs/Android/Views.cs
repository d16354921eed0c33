// Stand-in for Android.Views, Android.Widget, Android.Graphics, Android.Text and Android.Icu.Text: the native views the renderers touch, and date formats.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Android.Content;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags { NoGravity = 0, Left = 3, Top = 48, Right = 5, Bottom = 80, CenterVertical = 16, CenterHorizontal = 1, Center = 17 }

    /// <summary>A native view: its context, background, padding and id.</summary>
    public class View
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }
        public Content.Res.Resources Resources => Context?.Resources ?? new Content.Res.Resources();
        /// <summary>
        /// Android views start with the id NO_ID (-1), and findViewById(NO_ID) gives null. In this
        /// stub the id starts at 0, so FindViewById(0) finds any view whose id was never set.
        /// </summary>
        public int Id { get; set; }
        public Graphics.Drawables.Drawable Background { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public bool NestedScrollingEnabled { get; set; }

        public void SetBackground(Graphics.Drawables.Drawable background) => Background = background;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public T FindViewById<T>(int id) where T : View => (T)Find(id);

        protected virtual View Find(int id) => Id == id ? this : null;
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public void AddView(View child) => children.Add(child);

        protected override View Find(int id)
        {
            var found = base.Find(id);
            foreach (var child in children)
                found = found ?? child.FindViewById<View>(id);
            return found;
        }
    }
}

namespace Android.Widget
{
    public class TextView : Views.View
    {
        string text = "";

        public TextView(Context context) : base(context) { }

        public string Text
        {
            get => text;
            set
            {
                var before = text;
                text = value ?? "";
                TextChanged?.Invoke(this, new Text.TextChangedEventArgs(text, 0, before.Length, text.Length));
            }
        }

        public string Hint { get; set; }
        public Views.GravityFlags Gravity { get; set; }
        public Java.Util.Locale TextLocale { get; set; } = Java.Util.Locale.Default;
        public Graphics.Color TextColor { get; private set; }

        public event EventHandler<Text.TextChangedEventArgs> TextChanged;

        public void SetTextColor(Graphics.Color color) => TextColor = color;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    /// <summary>The calendar in a date dialog: the chosen day (month from 0, as Android counts).</summary>
    public class DatePicker : Views.ViewGroup
    {
        public DatePicker(Context context) : base(context) { }

        /// <summary>
        /// Year, Month and DayOfMonth all start at 0 in this stub, so the DateTime getter throws
        /// until UpdateDate has run. An Android date picker starts on the current date.
        /// </summary>
        public int Year { get; private set; }
        public int Month { get; private set; }
        public int DayOfMonth { get; private set; }

        public DateTime DateTime
        {
            get => new DateTime(Year, Month + 1, DayOfMonth);
            set => UpdateDate(value.Year, value.Month - 1, value.Day);
        }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            Year = year;
            Month = month;
            DayOfMonth = dayOfMonth;
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a = 255) { R = r; G = g; B = b; A = a; }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public static Color Red => new Color(255, 0, 0);
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public string Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }
}

namespace Android.Text.Format
{
    public static class DateFormat
    {
        /// <summary>The locale's pattern (Java letters) for a skeleton of weekday (E), month (M) and day (d).</summary>
        public static string GetBestDateTimePattern(Java.Util.Locale locale, string skeleton)
        {
            // Android gets the pattern from ICU for the whole skeleton. This stub only checks
            // whether the skeleton contains E and otherwise ignores it, so letters such as y are
            // dropped. For en-US, "MMMM d" becomes "MMM d", or "EEE, MMM d" when E is present.
            var monthDay = locale.Culture.DateTimeFormat.MonthDayPattern.Replace("MMMM", "MMM").Replace("'", "");
            if (!skeleton.Contains("E")) return monthDay;
            return locale.Culture.TwoLetterISOLanguageName == "en" ? "EEE, " + monthDay : "EEE " + monthDay;
        }
    }
}

namespace Android.Icu.Text
{
    /// <summary>Formats dates with a Java pattern (E weekday, M month, d day, y year, H/m/s time, quoted text).</summary>
    public class SimpleDateFormat
    {
        readonly string pattern;
        readonly Java.Util.Locale locale;

        public SimpleDateFormat(string pattern, Java.Util.Locale locale)
        {
            this.pattern = pattern;
            this.locale = locale;
        }

        public string Format(Java.Util.Date date)
        {
            var when = DateTimeOffset.FromUnixTimeMilliseconds(date.Time).LocalDateTime;
            var dotnet = new StringBuilder();
            for (var i = 0; i < pattern.Length;)
            {
                var letter = pattern[i];
                var run = 1;
                while (i + run < pattern.Length && pattern[i + run] == letter) run++;
                if (letter == 'E') dotnet.Append(run >= 4 ? "dddd" : "ddd");
                else if ("Mdy".IndexOf(letter) >= 0) dotnet.Append(letter, run);
                else if (letter == 'H' || letter == 'm' || letter == 's') dotnet.Append(letter, run);
                else if (letter == 'a') dotnet.Append("tt");
                else if (letter == '\'') { var end = pattern.IndexOf('\'', i + 1); end = end < 0 ? pattern.Length - 1 : end; dotnet.Append(pattern, i, end - i + 1); run = end - i + 1; }
                else if (char.IsLetter(letter)) dotnet.Append('\'').Append(letter, run).Append('\'');
                else dotnet.Append('\\').Append(letter, 1).Append(letter, run - 1);
                i += run;
            }
            return when.ToString(dotnet.ToString(), locale.Culture);
        }
    }
}

namespace Java.Util
{
    public class Locale
    {
        static Locale formatDefault;

        public Locale(string language) { Language = language; }

        public string Language { get; }
        internal CultureInfo Culture => CultureInfo.GetCultureInfo(Language);

        /// <summary>
        /// Java's no-argument Locale.getDefault() is not changed by setDefault(Category.FORMAT, …).
        /// Here the format default replaces it once it has been set.
        /// </summary>
        public static Locale Default => formatDefault ?? new Locale(CultureInfo.CurrentCulture.TwoLetterISOLanguageName);

        /// <summary>Sets the default locale of Java formatting (not of .NET's cultures).</summary>
        public static void SetDefault(Category category, Locale locale)
        {
            if (category == Category.Format) formatDefault = locale;
        }

        public sealed class Category
        {
            Category() { }

            public static Category Format { get; } = new Category();
        }
    }

    public class Date
    {
        public Date(long milliseconds) { Time = milliseconds; }

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public long Time { get; }
    }
}
