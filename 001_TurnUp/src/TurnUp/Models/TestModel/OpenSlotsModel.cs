/*
 * Open slot entry with title, employee, location, company name and a start DateTime.
 */
using System;

namespace TurnUp.Models.TestModel
{
    public class OpenSlotsModel
    {
        public string Title { get; set; }
        public string EmployeeName { get; set; }
        public string Location { get; set; }
        public DateTime StartDate { get; set; }
        public string CompanyName { get; set; }
    }
}
