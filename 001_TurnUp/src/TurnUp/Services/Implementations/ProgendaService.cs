/*
 * Wraps four agenda-integration calls: two GETs that read a company's treatments and calendar-page
 * data, and two POSTs that create and cancel a reservation. Each method builds an absolute URI
 * from Settings, sends it through the injected request provider and returns the typed result. A
 * 404, carried by HttpRequestExceptionEx, becomes a null result, and every other exception
 * propagates. The GETs pass their ids in the query string, and the POSTs send the input object as
 * a JSON body.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using TurnUp.Models.ProgendaModels;
using TurnUp.Services.Interfaces;

namespace TurnUp.Services.Implementations
{
    /// <summary>
    /// Calls the agenda integration endpoints under /api/progendaIntegration, not
    /// /api/services/app.
    /// </summary>
    public class ProgendaService : IProgenda
    {
        /// <summary>
        /// The one request provider shared by all four calls, set once in the constructor.
        /// </summary>
        private readonly IRequestProvider _requestprovider;
        private readonly Uri baseUri = new Uri(Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/");

        public ProgendaService(IRequestProvider requestProvider)
        {
            _requestprovider = requestProvider;
        }

        public async Task<GetTreatmentsOutput> GetTreatments(int companyId)
        {
            GetTreatmentsOutput Response = null;

            // Integer formatting adds no decimal or group marks, so companyId 42 always yields
            // companyId=42 whatever the culture.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}" + string.Format("progendaIntegration/treatments?companyId={0}", companyId);

            try
            {
                Response = await _requestprovider.GetAsync<GetTreatmentsOutput>(uri, "");
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }

            return Response;
        }

        public async Task<InitCalendarPageOutput> InitCalendarPage(int companyId, int serviceId)
        {
            InitCalendarPageOutput Response = null;

            // For companyId 42 and serviceId 7 the query is companyId=42&serviceId=7.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}" + string.Format("progendaIntegration/initcalendarpage?companyId={0}&serviceId={1}", companyId, serviceId);

            try
            {
                Response = await _requestprovider.GetAsync<InitCalendarPageOutput>(uri, "");
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }

            return Response;
        }

        public async Task<CreateProgendaReservationOutput> CreateReservation(CreateProgendaReservationInput input)
        {
            CreateProgendaReservationOutput Response = null;

            // There is no query string, so the reservation details travel only in the POST body.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}progendaIntegration/createReservation";

            try
            {
                // Newtonsoft serializes the input with default settings. StringContent(string)
                // defaults to a text/plain media type with UTF-8 encoding.
                StringContent content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(input));
                // A 404 yields null, so callers must null-check before reading reservation data.
                Response = await _requestprovider.PostAsync<CreateProgendaReservationOutput>(uri, content, "", "");
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }

            return Response;
        }

        public async Task<CancelProgendaReservationOutput> CancelReservation(CancelProgendaReservationInput input)
        {
            CancelProgendaReservationOutput Response = null;

            // Same endpoint family as createReservation. Only the last path segment and the input
            // and output types differ.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}progendaIntegration/cancelReservation";

            try
            {
                StringContent content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(input));
                // Same body and error handling as CreateReservation. A 404 returns null and any
                // other failure throws.
                Response = await _requestprovider.PostAsync<CancelProgendaReservationOutput>(uri, content, "", "");
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }

            return Response;
        }

    }
}
