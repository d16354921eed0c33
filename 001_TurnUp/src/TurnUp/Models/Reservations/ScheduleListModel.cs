/*
 * A display row for the schedule list. It keeps raw DateTime values (date, startTime) next to
 * preformatted strings (ReservationDate, Time, CompanyLocation), with ids and a cancelled flag.
 */
using System;
namespace TurnUp.Models.Reservations
{
    public class ScheduleListModel
    {
        public DateTime date { get; set; }
        public int companyId { get; set; }
        public int userId { get; set; }
        public string reservationId { get; set; }
        public int LastMinuteId { get; set; }
        public int PartnerId { get; set; }
        public string companyUserTreatmentId { get; set; }
        public string CompanyName { get; set; }
        public string TreatmentName { get; set; }
        public string ImageSource { get; set; }
        public string userName { get; set; }
        public string CompanyLocation { get; set; }
        /// <summary>
        /// Text, unlike date and startTime. Sorting or comparing should use the DateTime fields.
        /// </summary>
        public string ReservationDate { get; set; }
        public string Time { get; set; }
        public DateTime startTime { get; set; }
        public bool isCancelled { get; set; }

    }

}
