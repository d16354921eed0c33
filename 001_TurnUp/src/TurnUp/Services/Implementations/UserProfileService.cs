/*
 * Reads and updates the customer record under services/app/Customer/. GetUserProfile is a GET that
 * carries the id in the query string. The four updates all go through Put, which names the action
 * in the URL and sends the model, serialized by Json.NET, as the PUT body. Every request uses the
 * injected IRequestProvider and is wrapped in NotFound.AsNull, so a 404 gives null and other
 * failures reach the caller.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;
using TurnUp.Models.UserProfileModel;
using TurnUp.Services.Interfaces;

namespace TurnUp.Services.Implementations
{
    /// <summary>
    /// The customer's profile, search location, push token and language on the server. A 404
    /// gives null.
    /// </summary>
    public class UserProfileService : IUserProfile
    {
        readonly IRequestProvider _requestprovider;

        public UserProfileService(IRequestProvider requestProvider)
        {
            _requestprovider = requestProvider;
        }

        public Task<GetUserProfileModel> GetUserProfile(int id)
        {
            // For example, id 7 gives .../GetCustomer?Id=7.
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Customer/GetCustomer?Id=" + id;
            return NotFound.AsNull(_requestprovider.GetAsync<GetUserProfileModel>(Uri));
        }

        public Task<UpdateUserProfileResponseModel> UpdateUserProfile(UpdateUserProfileModel updateUser)
        {
            return Put<UpdateUserProfileResponseModel>("UpdateProfile", updateUser);
        }

        public Task<UpdateCustomerSuccessResponseModel> UpdateLocation(UpdateCustomerLocationModel updateLocation)
        {
            return Put<UpdateCustomerSuccessResponseModel>("UpdateLocation", updateLocation);
        }

        public Task<UpdateFCMTokenResponseModel> UpdateFCMToken(UpdateFCMTokenModel updateFCMToken)
        {
            return Put<UpdateFCMTokenResponseModel>("UpdateFCMToken", updateFCMToken);
        }

        public Task<UpdateCustomerSuccessResponseModel> UpdateLanguage(UpdateCustomerLanguageModel languageModel)
        {
            return Put<UpdateCustomerSuccessResponseModel>("UpdateLanguage", languageModel);
        }

        /// <summary>
        /// PUTs the model as JSON to services/app/Customer/{action}.
        /// </summary>
        Task<TResult> Put<TResult>(string action, object model) where TResult : class
        {
            // The action goes into the path unescaped; every caller here passes a fixed name.
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Customer/" + action;
            // TResult is restricted to classes because AsNull returns null for a 404.
            return NotFound.AsNull(_requestprovider.PutAsync<TResult>(Uri, new StringContent(JsonConvert.SerializeObject(model))));
        }
    }
}
