/*
 * Fetches a company's treatment tiles and the details of one treatment with GETs through the
 * injected request provider. Both methods build an absolute URI from Settings, await the provider,
 * and turn a 404 (carried by HttpRequestExceptionEx) into a null result. Any other exception
 * reaches the caller unchanged.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using TurnUp.Models.Treatments;
using TurnUp.Services.Interfaces;

namespace TurnUp.Services.Implementations
{
    public class NewCompanyUserTreatmentService : INewCompanyUserTreatment
    {
        private readonly IRequestProvider request;
        private readonly Uri baseUri = new Uri(Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/");

        public NewCompanyUserTreatmentService(IRequestProvider requestProvider)
        {
            request = requestProvider;
        }

        /// <summary>
        /// For CompanyId 5 the query string is CompanyId=5&amp;SkipCount=0&amp;MaxResultCount=10.
        /// </summary>
        public async Task<GetAllNewTreatment> GetTreatmentTiles(int CompanyId)
        {
            GetAllNewTreatment Response = null;

            // Only the first page is ever requested (SkipCount=0, MaxResultCount=10), so tiles
            // after the tenth are never fetched.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/NewCompanyUserTreatment/GetTreatmentTiles?CompanyId=" + CompanyId + "&SkipCount=0&MaxResultCount=10";

            try
            {
                Response = await request.GetAsync<GetAllNewTreatment>(uri, "");
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                // Null is the only not-found signal, so callers must null-check before reading the
                // tiles.
                Response = null;
            }

            return Response;
        }

        /// <summary>
        /// Same GET and 404-to-null flow as GetTreatmentTiles, but against the Get endpoint with
        /// the id as the Id parameter.
        /// </summary>
        public async Task<GetTreatmentDetails> GetTreatmentDetail(string treatmentId)
        {
            GetTreatmentDetails Response = null;

            // treatmentId is appended without URL escaping, so it must already be safe to use in a
            // query string.
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/NewCompanyUserTreatment/Get?Id=" + treatmentId;

            try
            {
                Response = await request.GetAsync<GetTreatmentDetails>(uri, "");
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                // A missing treatment gives null rather than an exception.
                Response = null;
            }

            return Response;
        }

    }
}
