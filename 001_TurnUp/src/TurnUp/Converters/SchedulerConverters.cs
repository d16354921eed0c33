using System;
using System.Globalization;
using Xamarin.Forms;

namespace TurnUp.Converters
{
    /// <summary>
    /// The reservation list's cancel text, its colour, its enabled state and the status dot, by
    /// the row's isCancelled.
    /// </summary>
    public abstract class CancelledConverter : FlagConverter
    {
        protected CancelledConverter(object whenOpen, object whenCancelled) : base(whenCancelled, whenOpen, "isCancelled") { }
    }

    /// <summary>"Cancel Reservation", or "Cancelled" once it is.</summary>
    public class SchedulerTextConverter : CancelledConverter
    {
        public SchedulerTextConverter() : base("ReservationCancelText", "CancelledLabel") { }
    }

    /// <summary>The cancel text in red, grey once cancelled.</summary>
    public class SchedulerTextColorConverter : CancelledConverter
    {
        public SchedulerTextColorConverter() : base(Color.FromHex("#E84855"), Color.Gray) { }
    }

    /// <summary>The cancel text can be tapped until the reservation is cancelled.</summary>
    public class SchedulerTextEnableDisbaleConvert : CancelledConverter
    {
        public SchedulerTextEnableDisbaleConvert() : base(true, false) { }
    }

    /// <summary>Status dot of a reservation: green while it stands, red once cancelled.</summary>
    public class CircleColorConverter : CancelledConverter
    {
        public CircleColorConverter() : base(Color.Green, Color.Red) { }
    }

    /// <summary>
    /// The cancel button shows on ordinary reservations; a last minute (LastMinuteId not 0) is kept.
    /// </summary>
    public class CancelButtonVisibilityConverter : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as int? ?? Get(value, "LastMinuteId") as int? ?? 0) == 0;
        }
    }
}
