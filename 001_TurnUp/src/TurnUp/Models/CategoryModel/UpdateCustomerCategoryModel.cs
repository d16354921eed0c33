/*
 * Carries the fields for updating a customer's category setting; id and customerId may be null,
 * while categoryId is always required.
 */
namespace TurnUp.Models.CategoryModel
{
    public class UpdateCustomerCategoryModel
    {
        public int? id { get; set; }
        public int? customerId { get; set; }
        public int categoryId { get; set; }
        public bool? isNoticationEnabled { get; set; }
    }

}
