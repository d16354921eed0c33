/*
 * Names the synced reservation to cancel by its string id.
 */
namespace TurnUp.Models.ProgendaModels
{
    public class CancelProgendaReservationInput
    {
        public string SyncReservationId { get; set; }
    }
}
