/*
 * Declares profile calls: fetch a profile by id, update it, and push location, FCM token or
 * language changes; location and language updates share one success response type.
 */
using System.Threading.Tasks;
using TurnUp.Models.UserProfileModel;

namespace TurnUp.Services.Interfaces
{
    public interface IUserProfile
    {
        Task<GetUserProfileModel> GetUserProfile(int id);
        Task<UpdateUserProfileResponseModel> UpdateUserProfile(UpdateUserProfileModel updateUser);
        Task<UpdateCustomerSuccessResponseModel> UpdateLocation(UpdateCustomerLocationModel updateLocation);
        Task<UpdateFCMTokenResponseModel> UpdateFCMToken(UpdateFCMTokenModel updateFCMToken);
        Task<UpdateCustomerSuccessResponseModel> UpdateLanguage(UpdateCustomerLanguageModel languageModel);
    }
}
