/*
 * Declares async open-slot queries: all slots or one by id, and date-ranged searches that are
 * paged by skip and max counts and limited by latitude, longitude and radius, optionally also by
 * company or category.
 */
using System.Threading.Tasks;
using TurnUp.Models.CategoryModel;
using TurnUp.Models.OpenSlotsModel;

namespace TurnUp.Services.Interfaces
{
    public interface IOpenSlots
    {
        Task<GetOpenSlotsModel> GetAllOpenSlots();
        Task<GetOpenSlotsModel> GetOpenSlotsById(int id);

        Task<GetCategoryOpenSlots> GetSlotsCompany(string startDate, string endDate, int skipcount, int maxcount, int companyID, double latitude, double longitude, int radius);
        Task<GetCategoryOpenSlots> GetSlotsWithOutFiler(string startDate, string endDate, int skipcount, int maxcount,double latitude, double longitude,int radius);
        Task<GetCategoryOpenSlots> GetLastMinutesSlotsCategory(string startDate, string endDate, int skipcount, int maxcount,int categoryID, double latitude, double longitude, int radius);
        /// <summary>
        /// The only ranged search here without paging; it adds a user id to the company filter.
        /// </summary>
        Task<GetAllOpenSlotsModel> GetSlotsWithOutPagination(string startDate, string endDate, double latitude, double longitude, int radius,int companyId,int userId);
        Task<GetLastMinutesModel> GetLastMinuteSlotsByCustomerId(int companyId, int customerId);

    }
}
