namespace TurnUp.Models.Reservations
{
    /// <summary>
    /// Reserves an open slot with a treatment for a customer.
    /// </summary>
    public class PostSetReservationsModel
    {
        public string status { get; set; }
        public string sentNotifications { get; set; }
        public int customerId { get; set; }
        public int slotId { get; set; }
        public string description { get; set; }
        public string guid { get; set; }
        public int treatmentId { get; set; }
        public string title { get; set; }
    }

    /// <summary>
    /// Answer to reserving an open slot: success only.
    /// </summary>
    public class SetReservationsResponseModel : ServiceResponse
    {
    }

    /// <summary>
    /// Answer to updating or cancelling a reservation: success only.
    /// </summary>
    public class PostSetReservationsResponseModel : ServiceResponse
    {
    }

    /// <summary>
    /// A page of a customer's reservations.
    /// </summary>
    public class GetReservationsModel : ServiceResponse<Result>
    {
    }
}
