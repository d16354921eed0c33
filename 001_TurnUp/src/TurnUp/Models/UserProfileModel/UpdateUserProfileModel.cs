namespace TurnUp.Models.UserProfileModel
{
    /// <summary>
    /// Profile update body: the customer's id and new names.
    /// </summary>
    public class UpdateUserProfileModel
    {
        public string name { get; set; }
        public string lastname { get; set; }
        public int id { get; set; }
    }

    public class UpdateUserProfileResponseModel : ServiceResponse
    {
    }
}
