using System;

namespace TurnUp.Models.ProgendaModels
{
    /// <summary>
    /// Books a Progenda slot: the calendar from the calendar page, the company, customer and
    /// service, and the slot's start and end.
    /// </summary>
    public class CreateProgendaReservationInput
    {
        public int CalendarId { get; set; }
        public int CompanyId { get; set; }
        public int CustomerId { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime StartTime { get; set; }
        public int ServiceId { get; set; }
    }
}
