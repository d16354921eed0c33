/*
 * Fetches open slots and last-minute data from the backend by building GET URLs from Settings and
 * query parameters and handing them to the injected request provider. The four location searches
 * first write the latitude and longitude with a dot decimal separator, then build the query
 * string, log an App Center event with the inputs and device details, and await the typed GET. In
 * every method a NotFound response becomes a null result, and every other failure propagates to
 * the caller.
 */
using IdentityModel;
using Microsoft.AppCenter.Analytics;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using TurnUp.Models.CategoryModel;
using TurnUp.Models.OpenSlotsModel;
using TurnUp.Services.Interfaces;
using Xamarin.Essentials;

namespace TurnUp.Services.Implementations
{
    public class OpenSlotsService : IOpenSlots
    {
        /// <summary>
        /// Performs every HTTP GET in this class; the constructor stores it without a null check.
        /// </summary>
        private readonly IRequestProvider request;
        /// <summary>
        /// Holds the same settings prefix that the methods concatenate into their full URLs.
        /// </summary>
        private readonly Uri baseUri = new Uri(Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/");

        public OpenSlotsService(IRequestProvider requestProvider)
        {
            request = requestProvider;
        }

        /// <summary>
        /// Searches a date range for slots in one category within a radius of a point, one page at
        /// a time, and returns null when the server answers 404.
        /// </summary>
        public async Task<GetCategoryOpenSlots> GetLastMinutesSlotsCategory(string startDate, string endDate, int skipcount, int maxcount, int categoryID, double latitude1, double longitude1, int radius)
        {
            GetCategoryOpenSlots Response = null;

            var latitudeText = latitude1.ToString();
            var longitudeText = longitude1.ToString();

            // double.ToString() follows the current culture, so 48.85 can come out as "48,85";
            // swapping commas for dots sends "48.85" from comma-decimal devices.
            var latitude = latitudeText.Replace(",", ".");
            var longitude = longitudeText.Replace(",", ".");


            // Values are concatenated without URL encoding, so startDate and endDate must already
            // be query-safe strings; for example, skipcount 20 and maxcount 10 end the URL with
            // "&SkipCount=20&MaxResultCount=10".
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/Slot/GetSlotSP?StartsAt=" + startDate + "&ExpiresAt=" + endDate + "&CategoryId=" + categoryID + "&Lat=" + latitude + "&Long=" + longitude + "&Radius=" + radius + "&SkipCount=" + skipcount + "&MaxResultCount=" + maxcount;

            // Logged before the request is sent, so the event is recorded even when the call then
            // fails.
            Analytics.TrackEvent("GetLastMinutesSlotsCategory", new Dictionary<string, string>
                   {
                       { "Mobile-Info", DeviceInfo.Manufacturer + " " + DeviceInfo.Name+DeviceInfo.Model},
                       { "Start-Date", startDate},
                       { "End-Date", endDate},
                       {"latitude",latitude },
                       {"longitude",longitude },
                       {"radius",radius.ToString() },
                       {"Category",categoryID.ToString() }
                       
                   });
            // Only an HttpRequestExceptionEx with status NotFound is caught and turned into null;
            // other statuses and other exception types reach the caller.
            try
            {
                Response = await request.GetAsync<GetCategoryOpenSlots>(uri, "");
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            // Callers must treat null as "nothing found", not as a thrown error.
            return Response;
        }

        /// <summary>
        /// Runs the same search as GetLastMinutesSlotsCategory, but filters by CompanyId instead of
        /// CategoryId; the analytics event carries no company id.
        /// </summary>
        public async Task<GetCategoryOpenSlots> GetSlotsCompany(string startDate, string endDate, int skipcount, int maxcount, int companyID, double latitude1, double longitude1, int radius)
        {
            GetCategoryOpenSlots Response = null;

            var latitudeText = latitude1.ToString();
            var longitudeText = longitude1.ToString();

            var latitude = latitudeText.Replace(",", ".");
            var longitude = longitudeText.Replace(",", ".");

            Analytics.TrackEvent("GetSlotsCompany", new Dictionary<string, string>
                   {
                       { "Mobile-Info", DeviceInfo.Manufacturer + " " + DeviceInfo.Name+DeviceInfo.Model},
                       { "Start-Date", startDate},
                       { "End-Date", endDate},
                       {"latitude",latitude },
                       {"longitude",longitude },
                       {"radius",radius.ToString() }
                   });

            // Shares the GetSlotSP endpoint with the category and unfiltered searches; only the
            // CompanyId parameter differs.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/Slot/GetSlotSP?StartsAt=" + startDate + "&ExpiresAt=" + endDate + "&CompanyId=" + companyID + "&Lat=" + latitude + "&Long=" + longitude + "&Radius=" + radius + "&SkipCount=" + skipcount + "&MaxResultCount=" + maxcount;
            try
            {
                Response = await request.GetAsync<GetCategoryOpenSlots>(uri, "");
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Searches by location and date with neither a category nor a company filter, and is still
        /// paged by skipcount and maxcount.
        /// </summary>
        public async Task<GetCategoryOpenSlots> GetSlotsWithOutFiler(string startDate, string endDate, int skipcount, int maxcount, double latitude1, double longitude1, int radius)
        {
            GetCategoryOpenSlots Response = null;

            var latitudeText = latitude1.ToString();
            var longitudeText = longitude1.ToString();

            var latitude = latitudeText.Replace(",", ".");
            var longitude = longitudeText.Replace(",", ".");

            Analytics.TrackEvent("GetSlotsWithOutFiler", new Dictionary<string, string>
                   {
                       { "Mobile-Info", DeviceInfo.Manufacturer + " " + DeviceInfo.Name+DeviceInfo.Model},
                       { "Start-Date", startDate},
                       { "End-Date", endDate},
                       {"latitude",latitude },
                       {"longitude",longitude },
                       {"radius",radius.ToString() }
                   });

            // Leaving out both CategoryId and CompanyId is what makes this the unfiltered
            // GetSlotSP call.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/Slot/GetSlotSP?StartsAt=" + startDate + "&ExpiresAt=" + endDate + "&Lat=" + latitude + "&Long=" + longitude + "&Radius=" + radius + "&SkipCount=" + skipcount + "&MaxResultCount=" + maxcount;
            try
            {
                Response = await request.GetAsync<GetCategoryOpenSlots>(uri, "");
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Returns a company's slots in the range without paging, through GetAllSlotSP, and
        /// deserializes into GetAllOpenSlotsModel rather than the paged type.
        /// </summary>
        public async Task<GetAllOpenSlotsModel> GetSlotsWithOutPagination(string startDate, string endDate, double latitude1, double longitude1, int radius, int companyId, int userID)
        {
            GetAllOpenSlotsModel Response = null;

            var latitudeText = latitude1.ToString();
            var longitudeText = longitude1.ToString();

            var latitude = latitudeText.Replace(",", ".");
            var longitude = longitudeText.Replace(",", ".");

            var api = "";
            // A userID of 0 leaves out the UserId parameter; userID 7 instead inserts "&UserId=7"
            // between CompanyId and Lat.
            if (userID == 0)
            {
                api = $"Slot/GetAllSlotSP?StartsAt=" + startDate + "&ExpiresAt=" + endDate + "&CompanyId=" + companyId + "&Lat=" + latitude + "&Long=" + longitude + "&Radius=" + radius;
            }
            else
            {
                api = $"Slot/GetAllSlotSP?StartsAt=" + startDate + "&ExpiresAt=" + endDate + "&CompanyId=" + companyId + "&UserId=" + userID + "&Lat=" + latitude + "&Long=" + longitude + "&Radius=" + radius;
            }

            Analytics.TrackEvent("GetSlotsWithOutPagination", new Dictionary<string, string>
                   {
                       { "Mobile-Info", DeviceInfo.Manufacturer + " " + DeviceInfo.Name+DeviceInfo.Model},
                       { "Start-Date", startDate},
                       { "End-Date", endDate},
                       {"latitude",latitude },
                       {"longitude",longitude },
                       {"radius",radius.ToString() },
                       {"Company-ID",companyId.ToString() },
                       {"User-ID",userID.ToString() }
                   });

            // api holds only the path after "services/app/", so the prefix is added once here for
            // both branches.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/" + api;
            try
            {
                Response = await request.GetAsync<GetAllOpenSlotsModel>(uri, "");
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Fetches a single slot by id through Slot/GetSlot; a 404 yields null.
        /// </summary>
        public async Task<GetOpenSlotsModel> GetOpenSlotsById(int id)
        {
            GetOpenSlotsModel Response = null;

            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/Slot/GetSlot?slotId=" + id + "";
            try
            {
                Response = await request.GetAsync<GetOpenSlotsModel>(uri, "");
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }

            return Response;
        }

        public async Task<GetOpenSlotsModel> GetAllOpenSlots()
        {
            GetOpenSlotsModel Response = null;

            // Always requests SkipCount=0 with MaxResultCount=10, so callers cannot choose the
            // page or its size.
            var uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Slot/GetAllOpenSlots?SkipCount=0&MaxResultCount=10";
            try
            {
                Response = await request.GetAsync<GetOpenSlotsModel>(uri, "");
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Looks up last-minute data for a customer within a company; the query lists customerId
        /// before companyId, the reverse of the parameter order.
        /// </summary>
        public async Task<GetLastMinutesModel> GetLastMinuteSlotsByCustomerId(int companyId, int customerId)
        {
            GetLastMinutesModel Response = null;

            // Unlike the slot calls, this URL goes straight from the API endpoint to LastMinute/
            // with no "services/app/" segment.
            var uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "LastMinute/GetLastMinutesByCustomerId?customerId=" + customerId + "&companyId=" + companyId;
            try
            {
                Response = await request.GetAsync<GetLastMinutesModel>(uri, "");
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }
    }
}
