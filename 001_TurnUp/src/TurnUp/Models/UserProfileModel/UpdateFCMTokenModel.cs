namespace TurnUp.Models.UserProfileModel
{
    /// <summary>
    /// The customer's push token; id is the customer id.
    /// </summary>
    public class UpdateFCMTokenModel
    {
        public string fcmRegistrationToken { get; set; }
        public int id { get; set; }
    }

    public class UpdateFCMTokenResponseModel : ServiceResponse
    {
        public Result result { get; set; }

        public class Result
        {
            public string fcmRegistrationToken { get; set; }
        }
    }
}
