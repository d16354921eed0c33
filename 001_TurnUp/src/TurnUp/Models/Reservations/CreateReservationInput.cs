using System;

namespace TurnUp.Models.Reservations
{
    /// <summary>
    /// Books one slot of a company user's treatment for a customer.
    /// </summary>
    public class CreateReservationInput
    {
        public bool isCancelled { get; set; }
        public bool isCancelNotificationEnabled { get; set; }
        public DateTime date { get; set; }
        public DateTime startTime { get; set; }
        public DateTime endTime { get; set; }
        public string companyUserTreatmentId { get; set; }
        public int customerId { get; set; }
    }

    /// <summary>
    /// Answer to a booking: success only.
    /// </summary>
    public class CreateReservationOutput : ServiceResponse
    {
    }

    /// <summary>
    /// Answer to taking a last-minute: success only.
    /// </summary>
    public class CreateLastMinuteReservationResponseModel : ServiceResponse
    {
    }
}
