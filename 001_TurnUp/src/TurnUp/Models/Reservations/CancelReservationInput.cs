/*
 * Request body that carries the id of the reservation to cancel, as a string.
 */
namespace TurnUp.Models.Reservations
{
    public class CancelReservationInput
    {
        public string id { get; set; }
    }
}
