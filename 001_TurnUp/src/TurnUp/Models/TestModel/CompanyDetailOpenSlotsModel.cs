/*
 * Open slot entry for a company page, with title, employee and time text.
 */
namespace TurnUp.Models.TestModel
{
    public class CompanyDetailOpenSlotsModel
    {
        public string Title { get; set; }
        public string EmployeeName { get; set; }
        public string Time { get; set; }
    }
}
