/*
 * Declares the async company queries: lookups by id, paged and keyword-filtered listings, company
 * users and employees, customer-company records, and availability blocks filtered by dates,
 * location and radius. GetCompanyByID and GetCompanyById differ only in letter case, take
 * different arguments and return different models, so callers must choose by signature.
 */
using System.Threading.Tasks;
using TurnUp.Models;
using TurnUp.Models.CategoryModel;
using TurnUp.Models.CompanyModel;
using TurnUp.Models.UserProfileModel;

namespace TurnUp.Services.Interfaces
{
    public interface ICompany
    {
        Task<GetCompanyByIDModel> GetCompanyByID(int id);
        Task<GetAllCompaniesResponse> GetAllCompanies(int SkipCount, int MaxResultCount, string Keyword = null);
        Task<GetCompanyByCategory> GetCompanies(int id);
        Task<GetCompanyUsersByIdModel> GetCompanyUsers(int id);
        Task<GetCompanyByIdOutput> GetCompanyById(int companyId, int customerId);
        Task<GetCustomerCompany> GetCustomerCompany(int companyId, int customerId);
        Task<CreateCustomerCompanyResponseModel> CreateCompanySP(CreateCustomerCompanyModel model);
        /// <summary>
        /// Dates and all filters here are strings, and the filters default to null, so callers pass
        /// only the ones they need.
        /// </summary>
        Task<ServiceResponse<CompaniesWithDetails>> GetCompanyDetail(string startDate, string endDate, string companyId = null, string userId = null, string companyUserId = null, string companyCategoryId = null);

        Task<GetBlocksSPOutput> GetBlocksSP(string startDate, string endDate, int skipcount, int maxcount, double latitude, double longitude, int radius, int customerId);
        Task<GetBlocksSPOutput> GetBlocksSPCategoryPage(int skipcount, int maxcount, double latitude, double longitude, int radius, int categoryid, string StartAt, string EndAt, int customerId = 0);
        /// <summary>
        /// Unlike GetBlocksSP, the category is nullable, and the day span, favourite filter and
        /// last-minute check have defaults of two days, false and true.
        /// </summary>
        Task<GetBlocksSPOutput> GetBlocksSPCategoryDetailPage(int skipcount, int maxcount, double latitude1, double longitude1, int radius, int? categoryid, string StartAt, int customerId, bool isFavourite = false, int numberOfDays = 2, bool checkLastMinutes = true);
        Task<GetBlocksSPOutput> GetLastMinuteBlocks(int skipcount, int maxcount, double latitude1, double longitude1, int radius, int? categoryid, string StartAt, int customerId, bool isFavourite = false, int numberOfDays = 2, bool checkLastMinutes = true);
        Task<GetEmployeesModel> GetEmployeesByCompanyId(int companyId);

    }
}
