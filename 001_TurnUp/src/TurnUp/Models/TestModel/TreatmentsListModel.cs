/*
 * Treatment list entry with a display name and a numeric id.
 */
namespace TurnUp.Models.TestModel
{
    public class TreatmentsListModel
    {
        public string Treatment { get; set; }
        public int id { get; set; }
    }
}
