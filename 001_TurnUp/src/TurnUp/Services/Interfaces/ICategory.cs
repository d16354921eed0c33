using System.Threading.Tasks;
using TurnUp.Models.CategoryModel;
using TurnUp.Models.CustomerCategoryModel;

namespace TurnUp.Services.Interfaces
{
    public interface ICategory
    {
        /// <summary>
        /// Callers may leave out customerid. It is then sent as 0.
        /// </summary>
        Task<GetCategoriesModel> GetCategories(int customerid=0);
        /// <summary>
        /// Unlike the update and create calls below, this takes a customer id, not a model.
        /// </summary>
        Task<GetCustomerCategorySP> GetCustomerCategoriesSP(int customerid);
        Task<UpdateCustomerCategoryResponseModel> UpdateCustomerCategory(UpdateCustomerCategoryModel customerCategory);
        Task<CreateCustomerCategorySPResponseModel> CreateCustomerCategorySP(CreateCustomerCategorySPModel customerCategory);
    }
}
