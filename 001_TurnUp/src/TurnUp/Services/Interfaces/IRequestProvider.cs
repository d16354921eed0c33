/*
 * Declares the generic HTTP layer the services share: GET, POST, PUT and DELETE calls that return
 * TResult, each with an optional token and, for POST and PUT, an optional header.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace TurnUp.Services.Interfaces
{
    public interface IRequestProvider
    {
        Task<TResult> GetAsync<TResult>(string uri, string token = "");
        Task<TResult> GetComapnyAsync<TResult>(string uri, string token = "");
        Task<TResult> PostAsync<TResult>(string uri, TResult data, string token = "", string header = "");
        Task<TResult> PostAsync<TResult>(string uri, StringContent stringContent, string token = "", string header = "");
        /// <summary>
        /// This POST overload takes a raw string body with a client id and secret instead of a
        /// token.
        /// </summary>
        Task<TResult> PostAsync<TResult>(string uri, string data, string clientId, string clientSecret);
        Task<TResult> PutAsync<TResult>(string uri, TResult data, string token = "", string header = "");
        Task<TResult> PutAsync<TResult>(string uri, StringContent stringContent, string token = "", string header = "");
        Task<TResult> DeleteAsync<TResult>(string uri, string token = "");
    }
}
