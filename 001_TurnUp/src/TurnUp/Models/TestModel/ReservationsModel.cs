/*
 * Reservation row with status, customer, slot, company, location and audit fields.
 */
using System;

namespace TurnUp.Models.TestModel
{
    public class ReservationsModel
    {
        public string status { get; set; }
        public int customerId { get; set; }
        public int Id { get; set; }
        public int slotId { get; set; }
        public DateTime createdOn { get; set; }
        public string createdBy { get; set; }
        public string companyName { get; set; }
        public string location { get; set; }
        public string sentNotifications { get; set; }
        /// <summary>
        /// A nullable DateTime, unlike createdOn, so it can be left empty.
        /// </summary>
        public DateTime? updatedOn { get; set; }
        public string updatedBy { get; set; }
    }
}
