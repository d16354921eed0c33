using System;

namespace TurnUp.Models.Slots
{
    /// <summary>
    /// Slot row as the slot pages show it: the local row plus its start and end time of day,
    /// the company's name and place and the treatment's length in minutes.
    /// </summary>
    public class VariableSlotsListData : LocalModels.VariableSlotsListData
    {
        public TimeSpan startTime { get; set; }
        public TimeSpan endTime { get; set; }
        public string CompanyName { get; set; }
        public string CompanyLocation { get; set; }
        public int treatmentduration { get; set; }
    }
}
