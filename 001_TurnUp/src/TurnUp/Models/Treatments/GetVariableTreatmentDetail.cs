/*
 * Typed shape of a response whose result is a list of treatment sessions, each with its employee
 * link expanded. A Result session points to a CompanyUser, which ties a User to a Company. That
 * CompanyUser carries the employee's BusinessHour entries, BusinessHourException overrides,
 * Holiday periods and CompanyUserTreatment sessions. CompanyUserTreatment repeats Result's fields
 * without the companyUser link, so the nesting ends there rather than cycling back. The remaining
 * top-level fields report the outcome of the call.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.Treatments
{
    public class GetVariableTreatmentDetail
    {
        /// <summary>
        /// A list, unlike the single result object in the other response models, so the JSON value
        /// of result has to be an array.
        /// </summary>
        public List<Result> result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }
        /// <summary>
        /// Outside this class the nested types are named GetVariableTreatmentDetail.Address and so
        /// on, which keeps them apart from other Address or Company classes.
        /// </summary>
        public class Address
        {
            public string street { get; set; }
            public int number { get; set; }
            public object bus { get; set; }
            public string zipcode { get; set; }
            public string city { get; set; }
            public double lat { get; set; }
            /// <summary>
            /// A verbatim identifier, so the keyword long can map to the JSON key long.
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

        public class BusinessHour
        {
            public DateTime startTime { get; set; }
            public DateTime endTime { get; set; }
            /// <summary>
            /// Weekday held as an int; each entry gives one start time and one end time for that
            /// day.
            /// </summary>
            public int dayOfWeek { get; set; }
            public string companyUserId { get; set; }
            public string id { get; set; }
        }

        public class BusinessHourException
        {
            /// <summary>
            /// Combines a date range with a weekday and a time window, plus two closure flags.
            /// </summary>
            public DateTime startDate { get; set; }
            public DateTime endDate { get; set; }
            public int dayOfWeek { get; set; }
            public DateTime startTime { get; set; }
            public DateTime endTime { get; set; }
            public bool isClose { get; set; }
            public bool isPartialClose { get; set; }
            public string companyUserId { get; set; }
            public string id { get; set; }
        }

        public class Holiday
        {
            /// <summary>
            /// The holiday span runs from startAt to expireAt, both full DateTime values.
            /// </summary>
            public DateTime startAt { get; set; }
            public DateTime expireAt { get; set; }
            public string description { get; set; }
            public string companyUserId { get; set; }
            public string id { get; set; }
        }
        public class Company
        {
            public string guid { get; set; }
            public string name { get; set; }
            public string vat { get; set; }
            public string phone { get; set; }
            public string email { get; set; }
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
            /// <summary>
            /// The element type is object, so the entries stay untyped.
            /// </summary>
            public List<object> favoriteCompanies { get; set; }
            public int id { get; set; }
        }

        /// <summary>
        /// Joins one user to one company by userId and companyId, with the loaded user and company
        /// objects alongside.
        /// </summary>
        public class CompanyUser
        {
            public int userId { get; set; }
            public User user { get; set; }
            public int companyId { get; set; }
            public Company company { get; set; }
            public List<BusinessHour> businessHours { get; set; }
            public List<BusinessHourException> businessHourExceptions { get; set; }
            public List<CompanyUserTreatment> companyUserTreatments { get; set; }
            public List<Holiday> holidays { get; set; }
            public string id { get; set; }
        }
        /// <summary>
        /// One session in the result list; of the session types, only this one carries the expanded
        /// companyUser.
        /// </summary>
        public class Result
        {
            public bool isGrouped { get; set; }
            public int numberOfSeats { get; set; }
            public DateTime date { get; set; }
            public DateTime startTime { get; set; }
            public DateTime endTime { get; set; }
            public int duration { get; set; }
            public bool isReservationNotificationEnabled { get; set; }
            public string companyUserId { get; set; }
            public CompanyUser companyUser { get; set; }
            public string treatmentId { get; set; }
            public List<Reservation> reservations { get; set; }
            public string id { get; set; }
        }

        /// <summary>
        /// Same fields as Result without companyUser, so a session reached through
        /// CompanyUser.companyUserTreatments does not lead back to its employee.
        /// </summary>
        public class CompanyUserTreatment
        {
            public bool isGrouped { get; set; }
            public int numberOfSeats { get; set; }
            public DateTime date { get; set; }
            public DateTime startTime { get; set; }
            public DateTime endTime { get; set; }
            public int duration { get; set; }
            public bool isReservationNotificationEnabled { get; set; }
            public string companyUserId { get; set; }
            public string treatmentId { get; set; }
            public List<Reservation> reservations { get; set; }
            public string id { get; set; }
        }

        /// <summary>
        /// Cancellation is a flag on the record, so a reservations list can include cancelled
        /// entries.
        /// </summary>
        public class Reservation
        {
            public bool isCancelled { get; set; }
            public bool isCancelNotificationEnabled { get; set; }
            public DateTime date { get; set; }
            public DateTime startTime { get; set; }
            public DateTime endTime { get; set; }
            public string companyUserTreatmentId { get; set; }
            public int customerId { get; set; }
            public object customer { get; set; }
            public string id { get; set; }
        }

        /// <summary>
        /// User record as nested in CompanyUser; verified, complete, languageId and roleId are
        /// ints, while language and role are left untyped.
        /// </summary>
        public class User
        {
            public string guid { get; set; }
            public string name { get; set; }
            public string lastname { get; set; }
            public string email { get; set; }
            public string phone { get; set; }
            public string password { get; set; }
            public int verified { get; set; }
            public int complete { get; set; }
            public int languageId { get; set; }
            public int roleId { get; set; }
            public DateTime createdOn { get; set; }
            public string createdBy { get; set; }
            public object updatedOn { get; set; }
            public object updatedBy { get; set; }
            public object language { get; set; }
            public object role { get; set; }
            public int id { get; set; }
        }
    }
}
