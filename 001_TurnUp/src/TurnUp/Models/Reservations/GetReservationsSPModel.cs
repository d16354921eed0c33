/*
 * Shape of a reservation listing response. The top-level fields wrap the outcome of the call, and
 * result holds a totalCount plus a list of flat rows. Each Item sets one reservation's status and
 * dates side by side with fields from its slot, treatment, employee, company and address.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.Reservations
{
    public class GetReservationsSPModel
    {
        /// <summary>
        /// Nested inside GetReservationsSPModel, so it is referred to as
        /// GetReservationsSPModel.Item and stays apart from the namespace-level Item class.
        /// </summary>
        public class Item
        {
            public string status { get; set; }
            public int customerId { get; set; }
            public int slotId { get; set; }
            public object slotTitle { get; set; }
            public DateTime createdOn { get; set; }
            public int treatmentId { get; set; }
            public string treatmentTitle { get; set; }
            public int userId { get; set; }
            public string userName { get; set; }
            public int companyId { get; set; }
            public string companyName { get; set; }
            public int addressId { get; set; }
            public string street { get; set; }
            public string city { get; set; }
            public int number { get; set; }
            public string zipcode { get; set; }
            public DateTime reservationCreatedOn { get; set; }
            public DateTime startsAt { get; set; }
            public DateTime expiresAt { get; set; }
            public int id { get; set; }
        }

        public class Result
        {
            public int totalCount { get; set; }
            public List<Item> items { get; set; }
        }

        public Result result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }
    }
}
