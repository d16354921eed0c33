/*
 * Wraps the reservation endpoints of the back end, turning typed inputs into request URIs or JSON
 * bodies and handing them to the injected IRequestProvider. Read methods build a query string by
 * plain concatenation and call GetAsync. Write methods serialize their model into a StringContent
 * and call PostAsync, or PutAsync for updates. Every method catches only HttpRequestExceptionEx
 * with status 404 and returns null in that case. Callers must therefore treat null as "not found",
 * while other failures propagate, including the plain exceptions RequestProvider throws for 401,
 * 403, 500 and 503.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TurnUp.Models.Reservations;
using TurnUp.Services.Interfaces;

namespace TurnUp.Services.Implementations
{
    /// <summary>
    /// ReservationService
    /// </summary>
    public class ReservationService : IReservations
    {
        /// <summary>
        /// The request provider
        /// </summary>
        private readonly IRequestProvider _requestProvider;

        /// <summary>
        /// The base URI
        /// </summary>
        private readonly Uri baseUri = new Uri(Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/");

        /// <summary>
        /// Initializes a new instance of the <see cref="ReservationService"/> class.
        /// </summary>
        /// <param name="requestProvider">The request provider.</param>
        public ReservationService(IRequestProvider requestProvider)
        {
            // This provider is used for every call. A null provider is not rejected here and would
            // fail with NullReferenceException on the first request.
            _requestProvider = requestProvider;
        }

        /// <summary>
        /// Gets the reservations.
        /// </summary>
        /// <param name="skipcount">The skipcount.</param>
        /// <param name="maxcount">The maxcount.</param>
        /// <param name="customerID">The customer identifier.</param>
        /// <returns></returns>
        public async Task<GetReservationsModel> GetReservations(int skipcount, int maxcount, int customerID)
        {
            // Starts as null, so a 404 caught below leaves the method returning null.
            GetReservationsModel Response = null;
            // Values are appended without URL encoding. For customerID 7, skipcount 0 and maxcount
            // 10, the query ends in "?CustomerId=7&SkipCount=0&MaxResultCount=10".
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/Reservation/GetReservationSP?CustomerId=" + customerID + "&SkipCount=" + skipcount + "&MaxResultCount=" + maxcount;
            try
            {
                // GetAsync's default empty token means the request goes out without an
                // Authorization header.
                Response = await _requestProvider.GetAsync<GetReservationsModel>(uri);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Gets the reservations with details.
        /// </summary>
        /// <param name="customerID">The customer identifier.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="skipcount">The skipcount.</param>
        /// <param name="maxcount">The maxcount.</param>
        /// <returns></returns>
        public async Task<AbpRoot<GetReservationsWithDetailsDtoSPItem>> GetReservationsWithDetails(int customerID, string startTime,int skipcount, int maxcount)
        {
            AbpRoot<GetReservationsWithDetailsDtoSPItem> Response = null;
            // startTime is inserted exactly as the caller formats it, and the single customerID is
            // sent under the CustomerIds key.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/NewReservation/GetReservationsWithDetailsSP?CustomerIds=" + customerID + "&StartDate=" + startTime + "&SkipCount=" + skipcount + "&MaxResultCount=" + maxcount;
            try
            {
               Response = await _requestProvider.GetAsync<AbpRoot<GetReservationsWithDetailsDtoSPItem>>(uri);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Gets the reservations by identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public async Task<GetReservationsModel> GetReservationsByID(int id)
        {
            GetReservationsModel Response = null;
            // The id goes into the reservationId query key; for id 42 the URI ends in
            // "GetReservation?reservationId=42".
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/Reservation/GetReservation?reservationId=" + id;
            try
            {
                Response = await _requestProvider.GetAsync<GetReservationsModel>(uri);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Gets all by customer identifier.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="StartTime">The start time.</param>
        /// <param name="SkipCount">The skip count.</param>
        /// <param name="MaxResultCount">The maximum result count.</param>
        /// <returns></returns>
        public async Task<GetReservationsModel> GetAllByCustomerId(int customerId,string StartTime, int SkipCount, int MaxResultCount)
        {
            GetReservationsModel Response = null;

            // Targets NewReservation/GetAllByCustomerId, passing StartTime through unchanged as
            // text.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/NewReservation/GetAllByCustomerId?CustomerId=" + customerId + "&StartTime=" + StartTime +"&SkipCount=" + SkipCount + "&MaxResultCount=" + MaxResultCount;
            try
            {
                Response = await _requestProvider.GetAsync<GetReservationsModel>(uri);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Gets the reservations by customer identifier.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="StartTime">The start time.</param>
        /// <param name="SkipCount">The skip count.</param>
        /// <param name="MaxResultCount">The maximum result count.</param>
        /// <returns></returns>
        public async Task<GetReservationsModel> GetReservationsByCustomerId(int customerId, string StartTime, int SkipCount, int MaxResultCount)
        {
            GetReservationsModel Response = null;

            // Builds the same URI as GetAllByCustomerId and deserializes into the same model, so
            // both methods send identical requests for identical arguments.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/NewReservation/GetAllByCustomerId?CustomerId=" + customerId + "&StartTime=" + StartTime + "&SkipCount=" + SkipCount + "&MaxResultCount=" + MaxResultCount;
            try
            {
                Response = await _requestProvider.GetAsync<GetReservationsModel>(uri);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }


        /// <summary>
        /// Sets the last minute reservation.
        /// </summary>
        /// <param name="setLastMinuteReservationsModel">The set last minute reservations model.</param>
        /// <returns></returns>
        public async Task<CreateLastMinuteReservationResponseModel> SetLastMinuteReservation(CreateLastMinuteReservationInput setLastMinuteReservationsModel)
        {
            CreateLastMinuteReservationResponseModel Response = null;
            // This endpoint sits directly under the API endpoint, not under services/app/ like the
            // other reservation calls.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}LastMinute/TakeLastMinuteByMobile";
            try
            {
                // The model is serialized with JsonConvert's default settings; the StringContent
                // overload of PostAsync then labels it application/json.
                var content = new StringContent(JsonConvert.SerializeObject(setLastMinuteReservationsModel));
                // No token or header argument is passed, so only the "APIKey" header accompanies
                // the body.
                Response = await _requestProvider.PostAsync<CreateLastMinuteReservationResponseModel>(uri, content);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Sets the new reservations.
        /// </summary>
        /// <param name="setReservationsModel">The set reservations model.</param>
        /// <returns></returns>
        public async Task<CreateReservationOutput> SetNewReservations(CreateReservationInput setReservationsModel)
        {
            CreateReservationOutput Response = null;
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/NewReservation/Create";
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(setReservationsModel));
                // A server error whose details mention "Reservation already Reserved" reaches the
                // caller as an exception with exactly that message, because only 404 is caught
                // here.
                Response = await _requestProvider.PostAsync<CreateReservationOutput>(uri, content);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Sets the reservations.
        /// </summary>
        /// <param name="setReservationsModel">The set reservations model.</param>
        /// <returns></returns>
        public async Task<SetReservationsResponseModel> SetReservations(PostSetReservationsModel setReservationsModel)
        {
            SetReservationsResponseModel Response = null;
            // Posts to Reservation/SetReservation rather than NewReservation/Create and reads the
            // reply as SetReservationsResponseModel.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/Reservation/SetReservation";
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(setReservationsModel));
                Response = await _requestProvider.PostAsync<SetReservationsResponseModel>(uri, content);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Updates the reservations.
        /// </summary>
        /// <param name="updateReservation">The update reservation.</param>
        /// <returns></returns>
        public async Task<PostSetReservationsResponseModel> UpdateReservations(UpdateReservationModel updateReservation)
        {
            PostSetReservationsResponseModel Response = null;
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/Reservation/UpdateReservation";
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(updateReservation));
                // Updates go out as HTTP PUT through the StringContent overload of PutAsync. The
                // empty header argument adds no extra header.
                Response = await _requestProvider.PutAsync<PostSetReservationsResponseModel>(uri, content);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Gets the reservations sp.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <param name="customer_id">The customer identifier.</param>
        /// <param name="maxcount">The maxcount.</param>
        /// <param name="skipCount">The skip count.</param>
        /// <returns></returns>
        public async Task<GetReservationsSPModel> GetReservationsSP(string date, int customer_id, int maxcount, int skipCount)
        {
            GetReservationsSPModel Response = null;
            // Uses the same GetReservationSP route as GetReservations, here led by StartDate. The
            // signature takes maxcount before skipCount. For date "d", customer 7, maxcount 10 and
            // skipCount 0, the query is "?StartDate=d&CustomerId=7&SkipCount=0&MaxResultCount=10".
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/Reservation/GetReservationSP?StartDate=" + date + "&CustomerId=" + customer_id + "&SkipCount=" + skipCount + "&MaxResultCount=" + maxcount;
            try
            {
                Response = await _requestProvider.GetAsync<GetReservationsSPModel>(uri);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Cancels the reservations.
        /// </summary>
        /// <param name="reservationModel">The reservation model.</param>
        /// <returns></returns>
        public async Task<PostSetReservationsResponseModel> CancelReservations(CancelReservationInput reservationModel)
        {
            PostSetReservationsResponseModel Response = null;
            // Cancellation is a POST to NewReservation/CancelReservation, not an HTTP DELETE.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/NewReservation/CancelReservation";
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(reservationModel));
                Response = await _requestProvider.PostAsync<PostSetReservationsResponseModel>(uri, content);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }

        /// <summary>
        /// Sends the cancelled slot last minute notification.
        /// </summary>
        /// <param name="reservationModel">The reservation model.</param>
        /// <returns>Task&lt;PostSetReservationsResponseModel&gt;.</returns>
        public async Task<PostSetReservationsResponseModel> sendCanceledSlotLastMinuteNotification(CancelReservationInput reservationModel)
        {
            PostSetReservationsResponseModel Response = null;
            // Takes the same CancelReservationInput as CancelReservations, posts it to the
            // notification endpoint and reads the reply with the same response model.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/Notification/SendLastMinCancelledSlotNotifications";
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(reservationModel));
                Response = await _requestProvider.PostAsync<PostSetReservationsResponseModel>(uri, content);
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                Response = null;
            }
            return Response;
        }
    }
}
