/*
 * The data for updating a reservation record, with status, slot, customer and audit fields.
 */
using System;

namespace TurnUp.Models.Reservations
{
    public class UpdateReservationModel
    {
        public int id { get; set; }
        public string status { get; set; }
        public string sentNotifications { get; set; }
        public int customerId { get; set; }
        public int slotId { get; set; }
        public DateTime createdOn { get; set; }
        public string createdBy { get; set; }
        /// <summary>
        /// Nullable, so an update time can be left empty. createdOn is not nullable.
        /// </summary>
        public DateTime? updatedOn { get; set; }
        public string updatedBy { get; set; }
    }
}
