/*
 * Fetches treatment data for a user or a company by building GET URIs from Settings and passing
 * them to the injected IRequestProvider. Two of the calls add the device's current local time or
 * date to the query, so their results depend on when and where they run. Each method returns null
 * on a 404 and lets other failures propagate.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using TurnUp.Models;
using TurnUp.Models.Treatments;
using TurnUp.Services.Interfaces;

namespace TurnUp.Services.Implementations
{
    /// <summary>
    /// TreatmentService
    /// </summary>
    /// <seealso cref="TurnUp.Services.Interfaces.ITreatment" />
    public class TreatmentService : ITreatment
    {
        /// <summary>
        /// The request
        /// </summary>
        private readonly IRequestProvider request;

        /// <summary>
        /// The base URI
        /// </summary>
        private readonly Uri baseUri = new Uri(Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/");
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TreatmentService"/> class.
        /// </summary>
        /// <param name="requestProvider">The request provider.</param>
        public TreatmentService(IRequestProvider requestProvider)
        {
            request = requestProvider;
        }

        /// <summary>
        /// Gets the treatments.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <returns></returns>
        public async Task<GetTreatmentsModel> GetTreatments(int userID)
        {
            GetTreatmentsModel Response = null;
            // For userID 5 the query is "?UserId=5"; no token is sent, so no Authorization header
            // is added.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/Treatment/GetTreatments?UserId=" + userID;
            
            try
            {
                Response = await request.GetAsync<GetTreatmentsModel>(uri);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Gets the treatment tiles.
        /// </summary>
        /// <param name="CompanyId">The company identifier.</param>
        /// <returns></returns>
        public async Task<GetAllNewTreatment> GetTreatmentTiles(int CompanyId)
        {
            GetAllNewTreatment Response = null;

            // DateTime.Now gives local time. SpecifyKind only clears the Kind flag and leaves the
            // clock digits unchanged.
            DateTime time = DateTime.Now;
            time = DateTime.SpecifyKind(time, DateTimeKind.Unspecified);
            // The custom format gives year-month-day, a space, then 24-hour hours:minutes:seconds.
            // The string is appended as inputTime with its space intact, and the Uri parser
            // escapes it when HttpClient builds the request URI.
            var stime = time.ToString("yyyy-MM-dd HH:mm:ss");

            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/NewTreatment/GetCompanyTreatmentTiles?CompanyId=" + CompanyId + "&inputTime=" + stime;

            try
            {
                Response = await request.GetAsync<GetAllNewTreatment>(uri);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Gets the grouped treatments.
        /// </summary>
        /// <param name="treatmentId">The treatment identifier.</param>
        /// <param name="companyId">The company identifier.</param>
        /// <returns></returns>
        public async Task<GetTreatmentDetails> GetGroupedTreatments(string treatmentId, int companyId)
        {
            GetTreatmentDetails Response = null;
            // treatmentId is a string and is appended as given under the TreatementId query key,
            // followed by the numeric companyId.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/NewTreatment/GetGroupedTreatment?TreatementId=" + treatmentId + "&companyId=" + companyId;
            try
            {
                Response = await request.GetAsync<GetTreatmentDetails>(uri);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Gets the variable slots.
        /// </summary>
        /// <param name="treatmentId">The treatment identifier.</param>
        /// <param name="companyId">The company identifier.</param>
        /// <returns></returns>
        public async Task<GetVariableTreatmentDetail> GetVariableSlots(string treatmentId, int companyId)
        {
            GetVariableTreatmentDetail Response = null;
            // The month key carries today's local date in yyyy-MM-dd form, not a month number, so
            // the slots returned depend on the device clock and time zone.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/Slot/GetVariableSlots?TreatmentId=" + treatmentId + "&CompanyId=" + companyId + "&month=" + DateTime.Now.ToString("yyyy-MM-dd");
            try
            {
                Response = await request.GetAsync<GetVariableTreatmentDetail>(uri);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }
    }
}
