/*
 * Holds the four values passed when a customer is linked to a category: the customer, the
 * category, a notification flag and a creation time.
 */
using System;
namespace TurnUp.Models.CustomerCategoryModel
{
    public class CreateCustomerCategorySPModel
    {
        public int customerId { get; set; }
        public bool isNoticationEnabled { get; set; }
        public DateTime createdOn { get; set; }
        public int categoryId { get; set; }
    }
}
