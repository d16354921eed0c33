/*
 * Two plain carriers. FavouriteCompanyInput pairs a customer with a company. FavouriteCompanyList
 * describes one favourite company row with its location and category.
 */
namespace TurnUp.Models.FavoriteCompany
{
    public class FavouriteCompanyInput
    {
        public int customerId { get; set; }
        public int companyId { get; set; }

    }
    public class FavouriteCompanyList
    {
        /// <summary>
        /// A string identifier kept apart from the integer companyId below.
        /// </summary>
        public string Id { get; set; }
        public string Location { get; set; }
        public int companyId { get; set; }
        public string companyName { get; set; }
        public string categoryName { get; set; }
        public int categoryId { get; set; }
    }
}
