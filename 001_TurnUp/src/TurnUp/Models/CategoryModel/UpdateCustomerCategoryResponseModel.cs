namespace TurnUp.Models.CategoryModel
{
    /// <summary>
    /// The customer's updated notification setting for one category.
    /// </summary>
    public class UpdateCustomerCategoryResponseModel : ServiceResponse<UpdateCustomerCategoryModel>
    {
    }
}
