using System.Threading.Tasks;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.FavoriteCompany;
namespace TurnUp.Services.Interfaces
{
    public interface IFavouriteCompany
    {
        Task<FavouriteCompanyOutput> Create(FavouriteCompanyInput model);
        Task<GetByCustomerIdOutput> GetByCustomerId(int id);
        Task<GetCustomerCompany> GetAll(int companyId, int customerId);
        /// <summary>
        /// Delete takes the favourite's id as a string, while the other calls take ints.
        /// </summary>
        Task<DeleteOutput> Delete(string favouriteCompanyId);
    }
}
