using System.Net;
using System.Threading.Tasks;

namespace TurnUp.Services.Implementations
{
    /// <summary>
    /// The services' answer to a 404: no data (null). Every other failure reaches the caller.
    /// </summary>
    static class NotFound
    {
        public static async Task<TResult> AsNull<TResult>(Task<TResult> request) where TResult : class
        {
            try
            {
                return await request;
            }
            catch (HttpRequestExceptionEx exception) when (exception.HttpCode == HttpStatusCode.NotFound)
            {
                return null;
            }
        }
    }
}
