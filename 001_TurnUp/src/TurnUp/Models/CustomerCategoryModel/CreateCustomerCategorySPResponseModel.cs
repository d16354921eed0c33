namespace TurnUp.Models.CustomerCategoryModel
{
    /// <summary>
    /// Answer to a customer's category notification setting: success only.
    /// </summary>
    public class CreateCustomerCategorySPResponseModel : ServiceResponse
    {
    }
}
