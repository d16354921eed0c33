// Stand-in for Syncfusion.SfCalendar.XForms (kept in Syncfusion.Core.XForms): SfCalendar, a month view to pick a day.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    /// <summary>
    /// A month calendar built from Forms views: the month name with previous/next cells, a line of
    /// weekday names, then the month's days as tappable cells. Days before MinDate (or before today
    /// when EnableDatesInPast is false) and BlackoutDates show in brackets and cannot be tapped;
    /// the selected day shows in square brackets. Tapping a day selects it and raises
    /// OnCalendarTapped; paging raises MonthChanged with DisplayDate on the first of the new month,
    /// and so does showing the first month when the calendar is placed in a layout.
    /// </summary>
    public class SfCalendar : ContentView
    {
        DateTime shownMonth = FirstOfMonth(DateTime.Today);
        DateTime displayDate = DateTime.Today;
        DateTime? selectedDate;
        DateTime minDate = DateTime.MinValue;
        bool enableDatesInPast = true;
        int firstDayofWeek;
        CultureInfo locale = CultureInfo.CurrentCulture;
        ObservableCollection<DateTime> blackoutDates;
        bool shown;

        public SfCalendar()
        {
            MonthViewSettings = new MonthViewSettings();
            Redraw();
        }

        public event EventHandler<CalendarTappedEventArgs> OnCalendarTapped;

        public event EventHandler<MonthChangedEventArgs> MonthChanged;

        public CultureInfo Locale
        {
            get => locale;
            set { locale = value ?? CultureInfo.CurrentCulture; Redraw(); }
        }

        public bool EnableDatesInPast
        {
            get => enableDatesInPast;
            set { enableDatesInPast = value; Redraw(); }
        }

        public DateTime MinDate
        {
            get => minDate;
            set { minDate = value; Redraw(); }
        }

        /// <summary>The first column's day, as (int)DayOfWeek.</summary>
        public int FirstDayofWeek
        {
            get => firstDayofWeek;
            set { firstDayofWeek = value; Redraw(); }
        }

        /// <summary>Days that cannot be picked; changes to the collection redraw the month.</summary>
        public ObservableCollection<DateTime> BlackoutDates
        {
            get => blackoutDates;
            set
            {
                if (blackoutDates != null)
                    blackoutDates.CollectionChanged -= OnBlackoutDatesChanged;
                blackoutDates = value;
                if (blackoutDates != null)
                    blackoutDates.CollectionChanged += OnBlackoutDatesChanged;
                Redraw();
            }
        }

        public BlackoutDatesViewMode BlackoutDatesViewMode { get; set; }

        public SelectionMode SelectionMode { get; set; }

        public bool ShowInlineEvents { get; set; }

        /// <summary>When true, tapping the selected day again clears the selection.</summary>
        public bool ToggleDaySelection { get; set; }

        public ViewMode ViewMode { get; set; }

        public MonthViewSettings MonthViewSettings { get; set; }

        public DateTime? SelectedDate
        {
            get => selectedDate;
            set { selectedDate = value?.Date; Redraw(); }
        }

        /// <summary>The date the calendar shows; setting it to another month pages there.</summary>
        public DateTime DisplayDate
        {
            get => displayDate;
            set
            {
                displayDate = value;
                var month = FirstOfMonth(value);
                if (month == shownMonth)
                    return;
                shownMonth = month;
                Redraw();
                MonthChanged?.Invoke(this, new MonthChangedEventArgs());
            }
        }

        /// <summary>The six weeks the month grid spans, neighbouring months' days included.</summary>
        public IList<DateTime> VisibleDates
        {
            get
            {
                var start = shownMonth.AddDays(-(((int)shownMonth.DayOfWeek - firstDayofWeek + 7) % 7));
                return Enumerable.Range(0, 42).Select(i => start.AddDays(i)).ToList();
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent == null || shown)
                return;
            shown = true;
            MonthChanged?.Invoke(this, new MonthChangedEventArgs());
        }

        static DateTime FirstOfMonth(DateTime date) => new DateTime(date.Year, date.Month, 1);

        void OnBlackoutDatesChanged(object sender, NotifyCollectionChangedEventArgs e) => Redraw();

        bool CanPick(DateTime date)
        {
            if (date < minDate.Date || (!enableDatesInPast && date < DateTime.Today))
                return false;
            return blackoutDates == null || !blackoutDates.Any(d => d.Date == date);
        }

        void PageTo(int months) => DisplayDate = shownMonth.AddMonths(months);

        void Pick(DateTime date)
        {
            selectedDate = ToggleDaySelection && selectedDate == date ? (DateTime?)null : date;
            Redraw();
            OnCalendarTapped?.Invoke(this, new CalendarTappedEventArgs(date));
        }

        static View Cell(string text, Action tapped)
        {
            var cell = new ContentView { Content = new Label { Text = text, HorizontalTextAlignment = TextAlignment.Center } };
            if (tapped != null)
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => tapped();
                cell.GestureRecognizers.Add(tap);
            }
            return cell;
        }

        void Redraw()
        {
            var format = locale.DateTimeFormat;
            var earliest = new[] { minDate.Date, enableDatesInPast ? DateTime.MinValue : DateTime.Today }.Max();
            var header = new StackLayout { Orientation = StackOrientation.Horizontal };
            if (shownMonth > FirstOfMonth(earliest))
                header.Children.Add(Cell("<", () => PageTo(-1)));
            header.Children.Add(new Label { Text = format.GetMonthName(shownMonth.Month) + " " + shownMonth.Year, HorizontalOptions = LayoutOptions.CenterAndExpand });
            header.Children.Add(Cell(">", () => PageTo(1)));

            var days = Enumerable.Range(0, 7).Select(i => format.ShortestDayNames[(firstDayofWeek + i) % 7]);
            var page = new StackLayout { Spacing = 0 };
            page.Children.Add(header);
            page.Children.Add(new Label { Text = string.Join(" ", days) });

            var visible = VisibleDates;
            for (int week = 0; week < 6; week++)
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                foreach (var date in visible.Skip(week * 7).Take(7))
                    row.Children.Add(DayCell(date));
                page.Children.Add(row);
            }
            Content = page;
        }

        View DayCell(DateTime date)
        {
            if (date.Month != shownMonth.Month)
                return new ContentView { WidthRequest = 30 };
            var day = date.Day.ToString(locale);
            if (!CanPick(date))
            {
                var blocked = Cell("(" + day + ")", null);
                ((Label)((ContentView)blocked).Content).TextColor = MonthViewSettings?.BlackoutColor ?? Color.Default;
                return blocked;
            }
            var selected = selectedDate == date;
            var cell = Cell(selected ? "[" + day + "]" : day, () => Pick(date));
            if (selected && MonthViewSettings != null)
                cell.BackgroundColor = MonthViewSettings.DateSelectionColor;
            return cell;
        }
    }

    /// <summary>How the month grid looks; the calendar uses BlackoutColor and DateSelectionColor.</summary>
    public class MonthViewSettings
    {
        public Color BlackoutColor { get; set; } = Color.Gray;

        public Color BorderColor { get; set; }

        public CellGridOptions CellGridOptions { get; set; }

        public Color DateSelectionColor { get; set; } = Color.Default;

        public double SelectionRadius { get; set; }

        public SelectionShape SelectionShape { get; set; }

        public Color TodayBorderColor { get; set; }

        public Color TodaySelectionBackgroundColor { get; set; }
    }

    public class CalendarTappedEventArgs : EventArgs
    {
        public CalendarTappedEventArgs(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        /// <summary>The tapped day.</summary>
        public DateTime DateTime { get; }
    }

    /// <summary>Raised when the calendar pages to another month; the handlers read the calendar itself.</summary>
    public class MonthChangedEventArgs : EventArgs
    {
    }

    /// <summary>The view models keep one as their Appointments; the pages show no inline events.</summary>
    public class CalendarEventCollection : ObservableCollection<object>
    {
    }

    /// <summary>Named by an alias in CompanyDetailViewModel.cs (using Calendar = ...Calendar); nothing uses it.</summary>
    public sealed class Calendar
    {
    }

    public enum SelectionMode
    {
        SingleSelection
    }

    public enum ViewMode
    {
        MonthView
    }

    public enum BlackoutDatesViewMode
    {
        Normal,
        Block
    }

    public enum CellGridOptions
    {
        None,
        Both
    }

    public enum SelectionShape
    {
        Fill,
        Circle
    }
}
