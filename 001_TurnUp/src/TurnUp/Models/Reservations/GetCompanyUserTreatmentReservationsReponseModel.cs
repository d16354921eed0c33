/*
 * Typed shape of a response that lists reservations along with the treatment sessions they belong
 * to. Result carries a totalCount and a list of Item entries. Each Item is a reservation that
 * nests its CompanyUserTreatment. That session in turn holds its Treatment, the employee link and
 * a list of Reservation entries. Reservation repeats Item's fields but leaves out the nested
 * objects, so the graph stops there instead of looping back to the session. Company and Address
 * describe the business and its location.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.Reservations
{
    public class Address
    {
        public string street { get; set; }
        public int number { get; set; }
        /// <summary>
        /// Typed as object, so any JSON value here, including null, can be bound without a fixed
        /// shape.
        /// </summary>
        public object bus { get; set; }
        public string zipcode { get; set; }
        public string city { get; set; }
        public double lat { get; set; }
        /// <summary>
        /// The at sign lets the C# keyword long serve as the property name, matching a JSON key
        /// named long.
        /// </summary>
        public double @long { get; set; }
        public int countryId { get; set; }
        public DateTime createdOn { get; set; }
        public string createdBy { get; set; }
        public object updatedOn { get; set; }
        public object updatedBy { get; set; }
        public object country { get; set; }
        public int id { get; set; }
    }

    public class Company
    {
        public string guid { get; set; }
        public string name { get; set; }
        public string vat { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        /// <summary>
        /// Held as an int rather than a bool, so the flag has to arrive as a JSON number.
        /// </summary>
        public int enabled { get; set; }
        public int addressId { get; set; }
        public int themeId { get; set; }
        public int categoryId { get; set; }
        public DateTime createdOn { get; set; }
        public string createdBy { get; set; }
        public object updatedOn { get; set; }
        public object updatedBy { get; set; }
        public Address address { get; set; }
        public object category { get; set; }
        public int id { get; set; }
    }
    public class CompanyUserTreatment
    {
        public string id { get; set; }
        public bool isGrouped { get; set; }
        public int numberOfSeats { get; set; }
        /// <summary>
        /// Date, start time and end time are separate DateTime values, and duration is a plain int
        /// next to them.
        /// </summary>
        public DateTime date { get; set; }
        public DateTime startTime { get; set; }
        public DateTime endTime { get; set; }
        public int duration { get; set; }
        public bool isReservationNotificationEnabled { get; set; }
        public string companyUserId { get; set; }
        /// <summary>
        /// CompanyUser is the company employee who gives the treatment.
        /// </summary>
        public CompanyUser companyUser { get; set; }
        public string treatmentId { get; set; }
        public Treatment treatment { get; set; }
        /// <summary>
        /// Holds Reservation rather than Item, so a session's reservations do not nest the session
        /// again.
        /// </summary>
        public List<Reservation> reservations { get; set; }
    }

    public class Item
    {
        public object description { get; set; }
        public bool isCancelled { get; set; }
        public bool isCancelNotificationEnabled { get; set; }
        public DateTime date { get; set; }
        public DateTime startTime { get; set; }
        public DateTime endTime { get; set; }
        public string companyUserTreatmentId { get; set; }
        public CompanyUserTreatment companyUserTreatment { get; set; }
        public int customerId { get; set; }
        /// <summary>
        /// Left as object, so the customer's details stay untyped.
        /// </summary>
        public object customer { get; set; }
        public string id { get; set; }
    }

    public class Result
    {
        public int totalCount { get; set; }
        public List<Item> items { get; set; }
    }

    public class Reservation
    {
        public object description { get; set; }
        public bool isCancelled { get; set; }
        public bool isCancelNotificationEnabled { get; set; }
        public DateTime date { get; set; }
        public DateTime startTime { get; set; }
        public DateTime endTime { get; set; }
        public string companyUserTreatmentId { get; set; }
        public int customerId { get; set; }
        public string id { get; set; }
    }

    public class Treatment
    {
        public string title { get; set; }
        public string description { get; set; }
        public int colorId { get; set; }
        public string id { get; set; }
    }
}
