/*
 * Looks up Google Places through a RequestProvider that the class creates itself. Each web-service
 * URL is built from Settings.GooglePlacesEndPoint and the Google Maps key, and each request goes
 * through NotFound.AsNull, so a 404 gives null and other failures reach the caller. Autocomplete
 * results are deserialized straight into their type, while details come back as raw JSON that is
 * wrapped in a GooglePlace.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using TurnUp.Helpers;
using TurnUp.Models.GoogleMapModel;
using TurnUp.Services.Interfaces;

namespace TurnUp.Services.Implementations
{
    /// <summary>
    /// Google Places: suggestions for typed text (autocomplete) and one place's name and
    /// position (details). A 404 gives null.
    /// </summary>
    public class GoogleMapService : IGoogleMapService
    {
        readonly IRequestProvider _requestprovider = new RequestProvider();

        public Task<GooglePlaceAutoCompleteResult> GetPlaces(string text)
        {
            // Escaping keeps an & or # in the typed text from splitting the query, and null text
            // is sent as an empty input.
            string Uri = Settings.GooglePlacesEndPoint + "maps/api/place/autocomplete/json?input=" + System.Uri.EscapeDataString(text ?? "") + "&key=" + GlobalSetting.GoogleMapsApiKey;
            return NotFound.AsNull(_requestprovider.GetAsync<GooglePlaceAutoCompleteResult>(Uri));
        }

        public async Task<GooglePlace> GetPlaceDetails(string placeId)
        {
            string Uri = Settings.GooglePlacesEndPoint + "maps/api/place/details/json?place_id=" + System.Uri.EscapeDataString(placeId ?? "") + "&key=" + GlobalSetting.GoogleMapsApiKey;
            JObject place = await NotFound.AsNull(_requestprovider.GetAsync<JObject>(Uri));
            return place == null ? null : new GooglePlace(place);
        }
    }
}
