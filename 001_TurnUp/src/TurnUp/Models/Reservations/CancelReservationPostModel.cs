/*
 * Reservation record sent when cancelling: its id and status, and the customer, slot and treatment
 * it links to.
 */
namespace TurnUp.Models.Reservations
{
    public class CancelReservationPostModel
    {
        public int id { get; set; }
        public string status { get; set; }
        public int customerId { get; set; }
        public int slotId { get; set; }
        public int treatmentId { get; set; }
    }
}
