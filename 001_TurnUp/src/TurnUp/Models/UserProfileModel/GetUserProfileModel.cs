/*
 * Holds a customer's profile inside the ServiceResponse envelope; OTPResponseModel reuses its
 * Result for the verified customer.
 */
namespace TurnUp.Models.UserProfileModel
{
    public class GetUserProfileModel : ServiceResponse
    {
        public Result result { get; set; }

        public class Result
        {
            public int id { get; set; }
            public string name { get; set; }
            public string lastname { get; set; }
            public string phone { get; set; }
            public string avatar { get; set; }
        }
    }
}
