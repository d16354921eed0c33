using System;
using System.Globalization;

namespace TurnUp.Converters
{
    /// <summary>
    /// A slot's moment as text. The bound value is the DateTime or TimeSpan itself, or a row
    /// holding it in the given property; with dayFromDate the row's date gives the day.
    /// </summary>
    public abstract class DateTimeTextConverter : OneWayConverter
    {
        private readonly string format;
        private readonly string property;
        private readonly bool dayFromDate;

        protected DateTimeTextConverter(string format, string property, bool dayFromDate = false)
        {
            this.format = format;
            this.property = property;
            this.dayFromDate = dayFromDate;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var when = value is DateTime || value is TimeSpan ? value : Get(value, property);
            if (when is TimeSpan span)
                when = DateTime.MinValue + span;
            if (dayFromDate && when is DateTime time && Get(value, "date") is DateTime day)
                when = day.Date + time.TimeOfDay;
            return when is DateTime moment ? moment.ToString(format, Culture) : "";
        }
    }

    /// <summary>Day of a last-minute slot.</summary>
    public class CategoryLastMinuteSlotDateConverter : DateTimeTextConverter
    {
        public CategoryLastMinuteSlotDateConverter() : base("ddd dd MMM", "startsAt") { }
    }

    /// <summary>Day of an open slot.</summary>
    public class CategoryOpenSlotDateConverter : CategoryLastMinuteSlotDateConverter
    {
    }

    /// <summary>Start time of a slot, HH:mm.</summary>
    public class CategoryOpenSlotTimeConverter : DateTimeTextConverter
    {
        public CategoryOpenSlotTimeConverter() : base("HH:mm", "startsAt") { }
    }

    /// <summary>Start time of a company's open slot, HH:mm.</summary>
    public class CompanyOpenSlotsTimeConverter : CategoryOpenSlotTimeConverter
    {
    }

    /// <summary>Start time of a reservation, HH:mm.</summary>
    public class SchedulerTimeConverter : DateTimeTextConverter
    {
        public SchedulerTimeConverter() : base("HH:mm", "startTime") { }
    }

    /// <summary>Day of a reservation.</summary>
    public class SchedulerDateConverter : DateTimeTextConverter
    {
        public SchedulerDateConverter() : base("dd/MM/yyyy", "date") { }
    }

    /// <summary>Day and start time of a group slot.</summary>
    public class GroupSlotsDateTimeConverter : DateTimeTextConverter
    {
        public GroupSlotsDateTimeConverter() : base("dd/MM/yyyy HH:mm", "startTime", true) { }
    }

    /// <summary>End time of a group slot.</summary>
    public class GroupSlotsEndDateTimeConverter : DateTimeTextConverter
    {
        public GroupSlotsEndDateTimeConverter() : base("HH:mm", "endTime") { }
    }

    /// <summary>Day and start time of a last minute.</summary>
    public class LastMinutesDateTimeConverter : DateTimeTextConverter
    {
        public LastMinutesDateTimeConverter() : base("dd/MM/yyyy HH:mm", "startTime", true) { }
    }
}
