/*
 * Card data for a last-minute item; every field, including the times and the percentage, is held
 * as a ready-to-display string.
 */
namespace TurnUp.Models.TestModel
{
    public class LastMinuteCollectionModel
    {
        public string BackgorundImage { get; set; }
        public string Title { get; set; }
        public string EmployeeName { get; set; }
        public string Location { get; set; }
        public string EventTime { get; set; }
        public string ClockTime { get; set; }
        public string ClockImage { get; set; }
        public string StarImage { get; set; }
        public string Percent { get; set; }
        public string Labeltext { get; set; }
    }
}
