/*
 * Declares Google Places calls: autocomplete results for typed text, then full details for a
 * chosen place id.
 */
using System.Threading.Tasks;
using TurnUp.Models.GoogleMapModel;

namespace TurnUp.Services.Interfaces
{
    public interface IGoogleMapService
    {
        Task<GooglePlaceAutoCompleteResult> GetPlaces(string text);
        Task<GooglePlace> GetPlaceDetails(string placeId);
    }
}
