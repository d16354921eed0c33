/*
 * Wraps three calendar-integration endpoints of the backend API: a GET that lists event types for
 * a company, and two POSTs that insert and cancel a reservation. Each method builds an absolute
 * URL from Settings.BaseEndPoint and Settings.ApiEndpoint, passes it to the injected request
 * provider, and returns the deserialized result, or null when the server answers 404 Not Found.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using TurnUp.Models;
using TurnUp.Models.CalendlyModels;
using TurnUp.Models.Reservations;
using TurnUp.Services.Interfaces;
using System.Net;
using Microsoft.AppCenter.Crashes;

namespace TurnUp.Services.Implementations
{
    /// <summary>
    /// calendly service class
    /// </summary>
    class CalendlyService : ICalendly
    {
        /// <summary>
        /// Request provider supplied by the constructor; all three calls in this class go through
        /// it.
        /// </summary>
        readonly IRequestProvider _requestprovider;
        readonly Uri baseUri = new Uri(Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/");

        public CalendlyService(IRequestProvider requestProvider)
        {
            _requestprovider = requestProvider;
        }

        public async Task<GetCalendlyEventTypesOutput> CalendlyEventTypes(int companyId)
        {
            GetCalendlyEventTypesOutput Response = null;
            // This path sits directly under the API endpoint, not under services/app; for
            // companyId 12 the query ends in ?companyId=12.
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + $"calendlyIntegration/calendlyEventTypes?companyId={companyId}";

            try
            {
                Response = await _requestprovider.GetAsync<GetCalendlyEventTypesOutput>(Uri);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                // Only an HttpRequestExceptionEx whose HttpCode is NotFound is caught and mapped
                // to null, so callers must handle a null result; any other status or exception
                // propagates to the awaiting caller.
                Response = null;
            }
            return Response;

        }

        public async Task<InsertCalendlyReservation> InsertCalendlyReservation(string email, int companyId, int customerId)
        {
            InsertCalendlyReservation Response = null;
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "calendlyIntegration/insertCalendlyReservation";

            try
            {
                // Newtonsoft keeps the anonymous property names as written, so the body looks like
                // {"email":"…","companyId":3,"customerId":7}.
                var model = new { email, companyId, customerId };
                var content = new StringContent(JsonConvert.SerializeObject(model));

                Response = await _requestprovider.PostAsync<InsertCalendlyReservation>(Uri, content);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        public async Task<CancelPartnerIntegrationReservationOutput> CancelCalendlyReservation(string reservationId, string reason)
        {
            CancelPartnerIntegrationReservationOutput Response = null;
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "calendlyIntegration/cancelCalendlyScheduledEvent";
            try
            {
                // Serialized the same way, giving a body such as
                // {"reservationId":"…","reason":"…"}; a 404 from the cancel endpoint yields null
                // like the other two methods.
                var model = new { reservationId, reason };
                var content = new StringContent(JsonConvert.SerializeObject(model));

                Response = await _requestprovider.PostAsync<CancelPartnerIntegrationReservationOutput>(Uri, content);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

    }
}
