namespace TurnUp.Models.UserProfileModel
{
    /// <summary>
    /// The customer's language: 1 English, 2 Dutch, 3 French; CreatedBy holds the customer id.
    /// </summary>
    public class UpdateCustomerLanguageModel
    {
        public int id { get; set; }
        public int languageId { get; set; }
        public string CreatedBy { get; set; }
    }
}
