/*
 * Sends the customer's sign-up, OTP and app-version calls to the API under Settings.BaseEndPoint +
 * Settings.ApiEndpoint + services/app/. Each POST serializes its model with Json.NET into a
 * StringContent body, and each GET carries its one value in the query string. Every request goes
 * through the injected IRequestProvider and is wrapped in NotFound.AsNull, so a 404 gives null and
 * every other failure reaches the caller. The only field is the provider, so the methods keep no
 * state between calls and can run in any order.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;
using TurnUp.Models.AuthenticationModel;
using TurnUp.Services.Interfaces;

namespace TurnUp.Services.Implementations
{
    /// <summary>
    /// Registration (which also signs a known phone number in), OTP verification and the app
    /// versions of the app and of a customer. A 404 gives null.
    /// </summary>
    public class UserAuthenticateService : IUserAuthenticate
    {
        readonly IRequestProvider _requestprovider;

        /// <summary>
        /// The provider comes from the caller and is shared by every method of this instance.
        /// </summary>
        public UserAuthenticateService(IRequestProvider requestProvider)
        {
            _requestprovider = requestProvider;
        }

        public Task<LoginResponseModel> PostRegisterUser(RegisterUserModel registerUser)
        {
            // A number that is already known signs in through this same Register call, so there is
            // no separate login endpoint.
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Customer/Register";
            return NotFound.AsNull(_requestprovider.PostAsync<LoginResponseModel>(Uri, new StringContent(JsonConvert.SerializeObject(registerUser))));
        }

        public Task<OTPResponseModel> VerifyOTP(PostOTPModel postOTP)
        {
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/Customer/VerifyOTP";
            return NotFound.AsNull(_requestprovider.PostAsync<OTPResponseModel>(Uri, new StringContent(JsonConvert.SerializeObject(postOTP))));
        }

        public Task<AppVersionResponseModel> GetAppVersion()
        {
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/AppVersion/GetLatest";
            return NotFound.AsNull(_requestprovider.GetAsync<AppVersionResponseModel>(Uri));
        }

        /// <summary>
        /// The version the customer's app last reported; result is null when none was linked.
        /// </summary>
        public Task<CustomerAppVersionResponseModel> GetAppVersionByCustomerId(CustomerAppVersionModel customerAppVersion)
        {
            // customerAppVersion is read before any request is made, so it must not be null; for
            // example, CustomerId 42 gives .../GetByCustomerId?CustomerId=42.
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/CustomerAppVersion/GetByCustomerId?CustomerId=" + customerAppVersion.CustomerId;
            return NotFound.AsNull(_requestprovider.GetAsync<CustomerAppVersionResponseModel>(Uri));
        }

        public Task<CustomerAppVersionResponseModel> LinkCustomerToAppVersion(CustomerAppVersionModel customerAppVersion)
        {
            string Uri = Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/CustomerAppVersion/Create";
            return NotFound.AsNull(_requestprovider.PostAsync<CustomerAppVersionResponseModel>(Uri, new StringContent(JsonConvert.SerializeObject(customerAppVersion))));
        }
    }
}
