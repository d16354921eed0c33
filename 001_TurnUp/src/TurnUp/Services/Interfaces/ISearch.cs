/*
 * Declares one async search call that takes a PostSearchModel and returns a SearchResponseModel.
 */
using System.Threading.Tasks;
using TurnUp.Models.SearchModel;

namespace TurnUp.Services.Interfaces
{

    public interface ISearch
    {
        Task<SearchResponseModel> GetSearchResult(PostSearchModel postSearch);
    }
}
