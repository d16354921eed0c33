/*
 * Display row for a grouped treatment session, giving the employee, the company, the seat counts
 * and when it runs.
 */
using System;

namespace TurnUp.Models.Slots
{
    public class GroupSlotsListData
    {
        public string companyUserTreatmentId { get; set; }
        public string companyUserId { get; set; }
        public string userName { get; set; }
        /// <summary>
        /// Seat counts are held as strings, so any arithmetic on them needs parsing first.
        /// </summary>
        public string totalNoOfSeats { get; set; }
        public string availableSeats { get; set; }
        public string CompanyName { get; set; }
        public string CompanyLocation { get; set; }
        public DateTime date { get; set; }
        public DateTime startTime { get; set; }
        public DateTime endTime { get; set; }
    }
}
