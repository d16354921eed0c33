/*
 * Gathers five flat lists about companies and their staff: user treatments, business hours,
 * exceptions to those hours, holidays and reservations. Each nested row type repeats the same
 * identity columns (companyUserId, userId, user name, companyId, companyName) instead of pointing
 * at shared objects. So any single row can be grouped by staff member or company without a lookup
 * in the other lists. The container has no logic: each list stays null until assigned, and nothing
 * here checks that rows in different lists refer to each other.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.CompanyModel
{
    public class CompaniesWithDetails
    {
        public List<UserTreatment> userTreatments { get; set; }
        public List<BusinessHourException> businessHourExceptions { get; set; }
        public List<BusinessHour> businessHours { get; set; }
        public List<Holiday> holidays { get; set; }
        public List<Reservation> reservations { get; set; }
        /// <summary>
        /// One weekly opening row for a staff member at a company; bHoursId is a string while id is
        /// an int, so the two identifiers are not interchangeable.
        /// </summary>
        public class BusinessHour
        {
            public string companyUserId { get; set; }
            public int userId { get; set; }
            public string userName { get; set; }
            public string userLastName { get; set; }
            public int companyId { get; set; }
            public string companyName { get; set; }
            public int id { get; set; }
            public string name { get; set; }
            public string bHoursId { get; set; }
            /// <summary>
            /// The weekday is a plain int while start and end are full DateTime values; nothing
            /// here ties the date part of those values to the weekday.
            /// </summary>
            public int bHoursDayOfWeek { get; set; }
            public DateTime bHoursEndTime { get; set; }
            public DateTime bHoursStartTime { get; set; }
        }

        /// <summary>
        /// A dated override of business hours: it adds a start and end date to the weekly fields,
        /// plus two close flags.
        /// </summary>
        public class BusinessHourException
        {
            public string companyUserId { get; set; }
            public int userId { get; set; }
            public string userName { get; set; }
            public string userLastName { get; set; }
            public int companyId { get; set; }
            public string companyName { get; set; }
            public int id { get; set; }
            public string name { get; set; }
            public string bHoursExpId { get; set; }
            public int bHoursExpDayOfWeek { get; set; }
            public DateTime bHoursExpEndTime { get; set; }
            public DateTime bHoursExpStartTime { get; set; }
            public DateTime bHoursExpEndDate { get; set; }
            /// <summary>
            /// The two close flags are separate bools, so both can be true at once; nothing here
            /// makes them exclusive.
            /// </summary>
            public bool bHoursExpIsClose { get; set; }
            public bool bHoursExpIsPartialClose { get; set; }
            public DateTime bHoursExpStartDate { get; set; }
        }

        /// <summary>
        /// A leave period per staff member, running from holidaysStartAt to holidaysExpireAt; this
        /// type does not fix whether the end is inclusive.
        /// </summary>
        public class Holiday
        {
            public string companyUserId { get; set; }
            public int userId { get; set; }
            public string userName { get; set; }
            public string userLastName { get; set; }
            public int companyId { get; set; }
            public string companyName { get; set; }
            public int id { get; set; }
            public string name { get; set; }
            public string holidaysId { get; set; }
            public DateTime holidaysStartAt { get; set; }
            public DateTime holidaysExpireAt { get; set; }
        }

        public class Reservation
        {
            public string treatmentId { get; set; }
            public string treatmentTitle { get; set; }
            public int treatmentDuration { get; set; }
            public string companyUserTreatmentId { get; set; }
            public string companyUserId { get; set; }
            public int userId { get; set; }
            public string userName { get; set; }
            public string userLastName { get; set; }
            public int companyId { get; set; }
            public string companyName { get; set; }
            public string reservationId { get; set; }
            public DateTime reservationDate { get; set; }
            public DateTime reservationEndTime { get; set; }
            /// <summary>
            /// Cancelled and deleted are independent flags, so a reservation can carry either, both
            /// or neither; a filter for live bookings has to test both.
            /// </summary>
            public bool reservationIsCancelled { get; set; }
            public bool reservationIsDeleted { get; set; }
            public bool reservationIsCancelNotificationEnabled { get; set; }
            public DateTime reservationStartTime { get; set; }
        }

        /// <summary>
        /// The widest row: a staff member's treatment with its date, times, seat count and
        /// grouping, plus the staff member's contact details and the company's full address
        /// flattened into columns.
        /// </summary>
        public class UserTreatment
        {
            public string treatmentId { get; set; }
            public string treatmentTitle { get; set; }
            public string userTreatmentId { get; set; }
            public int userTreatmentDuration { get; set; }
            public int numberOfSeats { get; set; }
            public bool isGrouped { get; set; }
            public DateTime userTreatmentDate { get; set; }
            public DateTime userTreatmentStartTime { get; set; }
            public DateTime userTreatmentEndTime { get; set; }
            public bool isReservationNotificationEnabled { get; set; }
            public string companyUserId { get; set; }
            public int userId { get; set; }
            public string userName { get; set; }
            public string userLastName { get; set; }
            public string UserEmail { get; set; }
            public string UserPhone { get; set; }
            public int UserRoleId { get; set; }
            public int companyId { get; set; }
            public string companyName { get; set; }
            public int CompanyAddressId { get; set; }
            public int CompanyCategoryId { get; set; }
            public string CompanyVAT { get; set; }
            public string CompanyAddressStreet { get; set; }
            public int CompanyAddressNumber { get; set; }
            public string CompanyAddressBus { get; set; }
            public string CompanyAddressZipcode { get; set; }
            public string CompanyAddressCity { get; set; }
            public double CompanyAddressLat { get; set; }
            public double CompanyAddressLong { get; set; }
            public int CompanyAddressCountryId { get; set; }
            /// <summary>
            /// Unlike every other property in this file, isEnable and is24hSlotexist have internal
            /// setters, so only code in the same assembly can assign them.
            /// </summary>
            public Boolean isEnable { get; internal set; }
            public Boolean is24hSlotexist { get; internal set; }
        }
    }
}
