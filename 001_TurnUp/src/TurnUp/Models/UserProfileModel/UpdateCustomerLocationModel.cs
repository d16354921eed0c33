namespace TurnUp.Models.UserProfileModel
{
    /// <summary>
    /// The customer's search location: id is the stored location's id (0 for none), radius is in
    /// km and CreatedBy holds the customer id.
    /// </summary>
    public class UpdateCustomerLocationModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public double lat { get; set; }
        public double lng { get; set; }
        public int radius { get; set; }
        public string CreatedBy { get; set; }
    }

    /// <summary>
    /// Answer to the location and language updates.
    /// </summary>
    public class UpdateCustomerSuccessResponseModel : ServiceResponse
    {
    }
}
