/*
 * Runs a company search through the injected IRequestProvider. It first logs the device,
 * coordinates, radius and keyword to App Center Analytics, then posts the search model as JSON to
 * CompanyUser/SearchCompaniesSP. A 404 yields null, and other failures propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using TurnUp.Models.SearchModel;
using TurnUp.Models.Treatments;
using TurnUp.Services.Interfaces;
using Xamarin.Essentials;

namespace TurnUp.Services.Implementations
{
    /// <summary>
    /// SearchService
    /// </summary>
    /// <seealso cref="TurnUp.Services.Interfaces.ISearch" />
    public class SearchService : ISearch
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
        /// Initializes a new instance of the <see cref="SearchService"/> class.
        /// </summary>
        /// <param name="requestProvider">The request provider.</param>
        public SearchService(IRequestProvider requestProvider)
        {
            request = requestProvider;
        }

        /// <summary>
        /// Gets the search result.
        /// </summary>
        /// <param name="postSearch">The post search.</param>
        /// <returns></returns>
        public async Task<SearchResponseModel> GetSearchResult(PostSearchModel postSearch)
        {
            SearchResponseModel Response = null;
            string uri = $"{Settings.BaseEndPoint}{Settings.ApiEndpoint}services/app/CompanyUser/SearchCompaniesSP";

            try
            {
                // The event is tracked before the request, so a search is logged even when the
                // call later fails. A null postSearch throws here before anything is sent.
                Analytics.TrackEvent("GetSearchResult",
                        new Dictionary<string, string> { { "Mobile-info", DeviceInfo.Model + " " + DeviceInfo.Name },
                                                        { "Longitude", postSearch.@long.ToString() },
                                                        { "Latitude", postSearch.lat.ToString() },
                                                        { "Radius", postSearch.radius.ToString() },
                                                        { "Keyword", postSearch.keyword } });

                // The model is serialized with JsonConvert's default settings and posted with no
                // token, so only the "APIKey" header goes with it.
                var content = new StringContent(JsonConvert.SerializeObject(postSearch));

                Response = await request.PostAsync<SearchResponseModel>(uri, content);

            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                // Only a 404 reaches this branch, so a null result means the server reported no
                // match for the request rather than some other error.
                Response = null;
            }
            return Response;
        }
    }
}
