namespace TurnUp.Models.AuthenticationModel
{
    /// <summary>
    /// The app version a customer is linked to.
    /// </summary>
    public class CustomerAppVersionResponseModel : ServiceResponse
    {
        public Result result { get; set; }

        public class Result
        {
            public int id { get; set; }
            public int customerId { get; set; }
            public string appVersion { get; set; }
            public string version { get; set; }
        }
    }
}
