namespace TurnUp.Models.AuthenticationModel
{
    /// <summary>
    /// Registration body: the customer's name and full phone number with country code.
    /// </summary>
    public class RegisterUserModel
    {
        public string name { get; set; }
        public string lastname { get; set; }
        public string phone { get; set; }
    }
}
