/*
 * Display row for a last-minute offer, giving its id, the employee, the company, and the date and
 * time it starts.
 */
using System;

namespace TurnUp.Models.Slots
{
    public class LastMinutesListData
    {
        public int lastminuteId { get; set; }
        public int companyEmployeeId { get; set; }
        public string userName { get; set; }
        public string CompanyName { get; set; }
        public string CompanyLocation { get; set; }
        public DateTime date { get; set; }
        public DateTime startTime { get; set; }
    }
}
