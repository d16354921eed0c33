/*
 * Search result entry with just a title and a location.
 */
namespace TurnUp.Models.TestModel
{
    public class SearchOutputModel
    {
        public string Title { get; set; }
        public string Location { get; set; }
    }
}
