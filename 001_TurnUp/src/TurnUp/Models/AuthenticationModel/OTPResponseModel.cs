using TurnUp.Models.UserProfileModel;

namespace TurnUp.Models.AuthenticationModel
{
    /// <summary>
    /// The verified customer, with the same fields as the customer's profile.
    /// </summary>
    public class OTPResponseModel : ServiceResponse<GetUserProfileModel.Result>
    {
    }
}
