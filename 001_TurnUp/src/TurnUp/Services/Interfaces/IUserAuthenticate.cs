/*
 * Declares account calls: register a user, verify an OTP, read the app version, and read or link a
 * customer's app version, with both customer calls sharing one model and response.
 */
using System.Threading.Tasks;
using TurnUp.Models.AuthenticationModel;

namespace TurnUp.Services.Interfaces
{
    public interface IUserAuthenticate
    {
        Task<LoginResponseModel> PostRegisterUser(RegisterUserModel registerUser);
        Task<OTPResponseModel> VerifyOTP(PostOTPModel postOTP);
        Task<AppVersionResponseModel> GetAppVersion();
        Task<CustomerAppVersionResponseModel> GetAppVersionByCustomerId(CustomerAppVersionModel customerAppVersion);
        Task<CustomerAppVersionResponseModel> LinkCustomerToAppVersion(CustomerAppVersionModel customerAppVersion);
    }
}
