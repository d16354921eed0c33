/*
 * Client for the company-related API endpoints: it lists and looks up companies, their users and
 * employees, and a customer's link to a company, and it searches time blocks by location, category
 * and date. Each method assembles an absolute URL from Settings.BaseEndPoint and
 * Settings.ApiEndpoint plus query parameters, calls the injected request provider and returns the
 * deserialized model. A 404 Not Found becomes a null result, and other exceptions reach the
 * caller. The block and detail searches also record an App Center analytics event with device and
 * query values before they send the request.
 */
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using TurnUp.Models;
using TurnUp.Models.CompanyModel;
using TurnUp.Services.Interfaces;
using Xamarin.Essentials;

namespace TurnUp.Services.Implementations
{
    /// <summary>
    /// comapany service class
    /// </summary>
    public class CompanyService : ICompany
    {
        /// <summary>
        /// Request provider injected through the constructor; every request in this class is sent
        /// through it.
        /// </summary>
        readonly IRequestProvider _requestprovider;
        readonly Uri baseUri = new Uri(Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/");

        public CompanyService(IRequestProvider requestProvider)
        {
            _requestprovider = requestProvider;
        }

        public async Task<GetAllCompaniesResponse> GetAllCompanies(int SkipCount, int MaxResultCount, String Keyword = null)
        {
            GetAllCompaniesResponse Response = null;
            // Keyword is optional. Null becomes an empty string, and Uri.EscapeDataString
            // percent-encodes the keyword so spaces or & cannot break the query; for example "hair
            // & nails" becomes hair%20%26%20nails. SkipCount and MaxResultCount set the paging
            // window and are integers, so they need no escaping.
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Company/GetAll?SkipCount=" + SkipCount + "&MaxResultCount=" + MaxResultCount +"&Keyword=" + System.Uri.EscapeDataString(Keyword ?? "");
            try
            {
                // This lookup and the next four call the provider's GetComapnyAsync rather than
                // GetAsync; keep that pairing when adding a similar company query.
                Response = await _requestprovider.GetComapnyAsync<GetAllCompaniesResponse>(Uri);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        public async Task<GetCompanyByIDModel> GetCompanyByID(int Id)
        {
            GetCompanyByIDModel Response = null;
            // GetCompany takes only a company id. GetCompanyById further down calls a different
            // endpoint, GetCompanyDataById, which also needs the customer id, even though the
            // method names are nearly the same.
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Company/GetCompany?companyId=" + Id;
            try
            {
                 Response = await _requestprovider.GetComapnyAsync<GetCompanyByIDModel>(Uri);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        public async Task<GetCompanyByCategory> GetCompanies(int Id)
        {
            GetCompanyByCategory Response = null;
            // IsEnabled=true is fixed in the query, so only enabled companies in the category are
            // requested; the Id argument is the category id, not a company id.
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Company/GetCompanies?IsEnabled=true&CategoryId=" + Id;
            try
            {
                 Response = await _requestprovider.GetComapnyAsync<GetCompanyByCategory>(Uri);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        public async Task<GetCompanyUsersByIdModel> GetCompanyUsers(int Id)
        {
            GetCompanyUsersByIdModel Response = null;
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Company/GetCompanyUsers?companyId=" + Id;
            try
            {
                 Response = await _requestprovider.GetComapnyAsync<GetCompanyUsersByIdModel>(Uri);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        public async Task<GetCompanyByIdOutput> GetCompanyById(int companyId, int customerId)
        {
            GetCompanyByIdOutput Response = null;
            // Both ids are sent in every case, so a customerId of 0 is passed as CustomerId=0
            // rather than left out.
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Company/GetCompanyDataById?companyId=" + companyId + "&customerId=" +customerId;
            try
            {
                 Response = await _requestprovider.GetComapnyAsync<GetCompanyByIdOutput>(Uri);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        public async Task<GetCustomerCompany> GetCustomerCompany(int companyId, int customerId)
        {
            GetCustomerCompany Response = null;
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/CustomerCompany/GetCustomerCompany?CompanyId=" + companyId + "&CustomerId=" +customerId;
            try
            {
                // Customer-company link queries use GetAsync, unlike the company lookups above.
                Response = await _requestprovider.GetAsync<GetCustomerCompany>(Uri);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        public async Task<CreateCustomerCompanyResponseModel> CreateCompanySP(CreateCustomerCompanyModel model)
        {
            CreateCustomerCompanyResponseModel Response = null;
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/CustomerCompany/CreateCustomerCompanySP";
            try
            {
                // The model is serialized whole with Newtonsoft defaults and posted as the request
                // body to CreateCustomerCompanySP.
                var content = new StringContent(JsonConvert.SerializeObject(model));
                Response = await _requestprovider.PostAsync<CreateCustomerCompanyResponseModel>(Uri, content);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        public async Task<GetBlocksSPOutput> GetBlocksSP(string startDate, string endDate, int skipcount, int maxcount, Double latitude1, Double longitude1, int radius, int customerId)
        {
            GetBlocksSPOutput Response = null;
            // double.ToString uses the current culture, so in a locale with a decimal comma 52.37
            // is rendered as "52,37"; replacing the comma gives "52.37", so the query carries a
            // dot as the decimal separator.
            string latitudeText = latitude1.ToString();
            string longitudeText = longitude1.ToString();
            string latitude = latitudeText.Replace(",",".");
            string longitude = longitudeText.Replace(",",".");

            // The event is recorded before the request, so it is logged even when the call later
            // fails. The Mobile-Info value joins Name and Model with no space between them.
            Analytics.TrackEvent("GetBlocksSP", new Dictionary<string, string>()
            {
                { "Mobile-Info", DeviceInfo.Manufacturer + " " + DeviceInfo.Name + DeviceInfo.Model },
                { "Start-Date", startDate },
                { "End-Date" , endDate },
                { "latitude", latitude },
                { "longitude", longitude },
                { "radius" , radius.ToString() }
            });

           // Dates are inserted as given, so callers must pass them already in the text format the
           // server expects; the coordinates, radius and paging counts follow CustomerId.
           string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Company/GetBlocksSP?" + "StartAt=" + startDate + "&EndAt=" + endDate + "&CustomerId=" + customerId + "&Lat=" + latitude + "&Long=" + longitude + "&Radius=" + radius + "&SkipCount=" + skipcount + "&MaxResultCount=" + maxcount;
            try
            {
                 Response = await _requestprovider.GetAsync<GetBlocksSPOutput>(Uri);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        public async Task<GetBlocksSPOutput> GetBlocksSPCategoryPage(int skipcount, int maxcount, Double latitude1, Double longitude1, int radius, int categoryid, string StartAt, string EndAt, int customerId=0)
        {
            GetBlocksSPOutput Response = null;
            string Uri = null;

            string latitudeText = latitude1.ToString();
            string longitudeText = longitude1.ToString();
            string latitude = latitudeText.Replace(",", ".");
            string longitude = longitudeText.Replace(",", ".");

            Analytics.TrackEvent("GetBlocksSP", new Dictionary<string, string>()
            {
                { "Mobile-Info", DeviceInfo.Manufacturer + " " + DeviceInfo.Name + DeviceInfo.Model },
                { "latitude", latitude },
                { "longitude" , longitude },
                { "radius" , radius.ToString() }
            });

            // customerId defaults to 0, meaning no customer, and then the CustomerId parameter is
            // left out entirely. Any other value puts CustomerId first in the query; for example 7
            // gives GetBlocksSP?CustomerId=7&CategoryId=….
            if (customerId == 0)
            {
                Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Company/GetBlocksSP?" + "CategoryId=" + categoryid + "&Lat=" + latitude + "&Long=" + longitude + "&Radius=" + radius + "&SkipCount=" + skipcount + "&MaxResultCount=" + maxcount + "&StartAt=" + StartAt + "&EndAt=" +EndAt;
            }
            else if (customerId != 0)
            {
                Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Company/GetBlocksSP?" + "CustomerId=" + customerId + "&CategoryId=" + categoryid + "&Lat=" + latitude + "&Long=" + longitude + "&Radius=" + radius + "&SkipCount=" + skipcount + "&MaxResultCount=" + maxcount + "&StartAt=" + StartAt + "&EndAt=" +EndAt;
            }
            // Uri starts as null, but one of the two branches above always assigns it, since
            // together they cover zero and non-zero.
            try
            {
                 Response = await _requestprovider.GetAsync<GetBlocksSPOutput>(Uri);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Calls GetCategoryCompaniesBlock rather than GetBlocksSP. categoryid is nullable, and
        /// numberOfDays and checkLastMinutes default to 2 and true when the caller omits them.
        /// </summary>
        public async Task<GetBlocksSPOutput> GetBlocksSPCategoryDetailPage(int skipcount, int maxcount, Double latitude1, Double longitude1, int radius, int? categoryid, string StartAt, int customerId, bool isFavourite =false, int numberOfDays = 2, bool checkLastMinutes = true)
        {
            GetBlocksSPOutput Response = null;

            // The coordinates get the same culture handling as in GetBlocksSP, so a decimal comma
            // is not sent in the query.
            String latitudeText = latitude1.ToString();
            String longitudeText = longitude1.ToString();
            String latitude = latitudeText.Replace(",", ".");
            String longitude = longitudeText.Replace(",", ".");

            // Logged under the same event name, GetBlocksSP, as the other block searches, with
            // only device, coordinates and radius.
            Analytics.TrackEvent("GetBlocksSP", new Dictionary<string, string>()
            {
                { "Mobile-Info", DeviceInfo.Manufacturer + " " + DeviceInfo.Name + DeviceInfo.Model },
                { "latitude", latitude },
                { "longitude" , longitude },
                { "radius" , radius.ToString() }
            });

            string Uri;
            if (isFavourite == false)
            {
                // With the defaults and a null categoryid, the query contains
                // ...&CategoryId=&Lat=... and ends
                // ...&IsFavorite=False&NumberOfDays=2&CheckLastMinutes=True. A null int?
                // concatenates as an empty string, and bools render as True or False.
                Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Company/GetCategoryCompaniesBlock?CustomerId=" + customerId + "&CategoryId=" + categoryid + "&Lat=" + latitude + "&Long=" + longitude + "&Radius=" + radius + "&SkipCount=" + skipcount + "&MaxResultCount=" + maxcount + "&StartAt=" + StartAt + "&IsFavorite=" + isFavourite + "&NumberOfDays=" + numberOfDays +"&CheckLastMinutes=" + checkLastMinutes;
            }
            else
            {
                Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Company/GetCategoryCompaniesBlock?CustomerId=" + customerId + "&CategoryId=" + categoryid + "&Lat=" + latitude + "&Long=" + longitude + "&Radius=" + radius + "&SkipCount=" + skipcount + "&MaxResultCount=" + maxcount + "&StartAt=" + StartAt + "&IsFavorite=" + isFavourite + "&NumberOfDays=" + numberOfDays +"&CheckLastMinutes=" + checkLastMinutes;
            }
            try
            {
                Response = await _requestprovider.GetAsync<GetBlocksSPOutput>(Uri);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }

            return Response;
        }

        /// <summary>
        /// Takes the same parameters, coordinate handling and query layout as
        /// GetBlocksSPCategoryDetailPage but sends the request to the GetLastMinuteBlocks endpoint;
        /// change the two methods together if the query format changes.
        /// </summary>
        public async Task<GetBlocksSPOutput> GetLastMinuteBlocks(int skipcount, int maxcount, Double latitude1, Double longitude1, int radius, int? categoryid, string StartAt, int customerId, bool isFavourite = false, int numberOfDays = 2, bool checkLastMinutes = true)
        {
            GetBlocksSPOutput Response = null;

            String latitudeText = latitude1.ToString();
            String longitudeText = longitude1.ToString();
            String latitude = latitudeText.Replace(",", ".");
            String longitude = longitudeText.Replace(",", ".");

            Analytics.TrackEvent("GetBlocksSP", new Dictionary<string, string>()
            {
                { "Mobile-Info", DeviceInfo.Manufacturer + " " + DeviceInfo.Name + DeviceInfo.Model },
                { "latitude", latitude },
                { "longitude" , longitude },
                { "radius" , radius.ToString() }
            });

            string Uri;
            if (isFavourite == false)
            {
                Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Company/GetLastMinuteBlocks?CustomerId=" + customerId + "&CategoryId=" + categoryid + "&Lat=" + latitude + "&Long=" + longitude + "&Radius=" + radius + "&SkipCount=" + skipcount + "&MaxResultCount=" + maxcount + "&StartAt=" + StartAt + "&IsFavorite=" + isFavourite + "&NumberOfDays=" + numberOfDays + "&CheckLastMinutes=" + checkLastMinutes;
            }
            else
            {
                Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Company/GetLastMinuteBlocks?CustomerId=" + customerId + "&CategoryId=" + categoryid + "&Lat=" + latitude + "&Long=" + longitude + "&Radius=" + radius + "&SkipCount=" + skipcount + "&MaxResultCount=" + maxcount + "&StartAt=" + StartAt + "&IsFavorite=" + isFavourite + "&NumberOfDays=" + numberOfDays + "&CheckLastMinutes=" + checkLastMinutes;
            }
            try
            {
                Response = await _requestprovider.GetAsync<GetBlocksSPOutput>(Uri);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }

            return Response;
        }

        /// <summary>
        /// Fetches companies with details for a date range. The four optional filters are strings,
        /// and each is appended only when it is non-null and non-empty, so an empty string behaves
        /// like null.
        /// </summary>
        public async Task<ServiceResponse<CompaniesWithDetails>> GetCompanyDetail(string startDate, string endDate, string companyId = null,
            string userId = null, string companyUserId = null, string companyCategoryId = null)
        {
            string url = Settings.BaseEndPoint + Settings.ApiEndpoint + $"services/app/Company/GetCompaniesWithDetails?StartDate={startDate}&EndDate={endDate}";

            ServiceResponse<CompaniesWithDetails> Response = null;

            // Also logged under the GetBlocksSP event name, here with the date range and the raw
            // optional filters, any of which may be null.
            Analytics.TrackEvent("GetBlocksSP", new Dictionary<string, string>()
            {
                { "Mobile-Info", DeviceInfo.Manufacturer + " " + DeviceInfo.Name + DeviceInfo.Model },
                { "startDate", startDate },
                { "endDate" , endDate },
                { "companyId" , companyId },
                { "userId" , userId },
                { "companyUserId" , companyUserId },
                { "companyCategoryId" , companyCategoryId }
            });

            // For example, companyId "5" and userId "9" with the other filters null give
            // ...GetCompaniesWithDetails?StartDate=…&EndDate=…&CompanyId=5&UserId=9. The filters
            // are appended unescaped in this fixed order.
            if (!string.IsNullOrEmpty(companyId))
            {
                url = url + $"&CompanyId={companyId}";
            }

            if (!string.IsNullOrEmpty(userId))
            {
                url = url + $"&UserId={userId}";
            }

            if (!string.IsNullOrEmpty(companyUserId))
            {
                url = url + $"&CompanyUserId={companyUserId}";
            }

            if (!string.IsNullOrEmpty(companyCategoryId))
            {
                url = url + $"&CompanyCategoryId={companyCategoryId}";
            }

            try
            {
                // The result is wrapped in ServiceResponse<CompaniesWithDetails>, so callers read
                // the payload from that wrapper; a 404 still returns null rather than an empty
                // wrapper.
                Response = await _requestprovider.GetAsync<ServiceResponse<CompaniesWithDetails>>(url);
            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }

            return Response;
        }

        public async Task<GetEmployeesModel> GetEmployeesByCompanyId(int companyId)
        {
            GetEmployeesModel Response = null;
            // This path has no services/app segment, unlike most calls in this class; CompanyId is
            // sent in every case, 0 included.
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "Employee/GetEmployeesByCompanyId?CompanyId=" + companyId;

            try
            {
                Response = await _requestprovider.GetAsync<GetEmployeesModel>(Uri);

            }
            catch(HttpRequestExceptionEx exception) when(exception.HttpCode== HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }
    }
}
