/*
 * Search request with paging counts, a keyword, the searching customer, and a latitude and
 * longitude point with a radius.
 */
namespace TurnUp.Models.SearchModel
{
    public class PostSearchModel
    {
        public long maxResultCount { get; set; }
        public long skipCount { get; set; }
        public string keyword { get; set; }
        public int customerId { get; set; }
        public double lat { get; set; }
        public double @long { get; set; }
        public int radius { get; set; }
    }
}
