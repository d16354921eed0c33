/*
 * Request that pairs a customer with a last-minute offer in order to reserve it.
 */
namespace TurnUp.Models.Reservations
{
    public class CreateLastMinuteReservationInput
    {
        public int lastMinuteId { get; set; }
        public int customerId { get; set; }
    }
}
