/*
 * Reads reservation rows from an ABP-style JSON reply. AbpRoot wraps the reply flags around an
 * AbpResult, and AbpResult holds totalCount plus the items list. Each row is a
 * GetReservationsWithDetailsDtoSPItem, which flattens treatment, staff user, customer, company and
 * reservation data into one object. Every property carries both a Newtonsoft JsonProperty and a
 * System.Text.Json JsonPropertyName with the same camelCase key, so either serializer reads the
 * same payload. A typical shape is AbpRoot<GetReservationsWithDetailsDtoSPItem>, with the rows
 * reached through Result.Items.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Newtonsoft.Json;


namespace TurnUp.Models.Reservations
{
    /// <summary>
    /// One flat reservation record. Absent keys leave value types at defaults: 0 for ids, false for
    /// flags and DateTime.MinValue for dates. Strings stay null.
    /// </summary>
    public class GetReservationsWithDetailsDtoSPItem
    {
        /// <summary>
        /// Some ids are strings here (TreatmentId, CompanyUserTreatmentId, CompanyUserId,
        /// ReservationId), while UserId, CustomerId and CompanyId are ints, matching the JSON value
        /// kinds.
        /// </summary>
        [JsonProperty("treatmentId")]
		[JsonPropertyName("treatmentId")]
		public string TreatmentId { get; set; }

        [JsonProperty("treatmentTitle")]
		[JsonPropertyName("treatmentTitle")]
		public string TreatmentTitle { get; set; }

        [JsonProperty("treatmentDuration")]
		[JsonPropertyName("treatmentDuration")]
		public int TreatmentDuration { get; set; }

        [JsonProperty("companyUserTreatmentId")]
		[JsonPropertyName("companyUserTreatmentId")]
		public string CompanyUserTreatmentId { get; set; }

        [JsonProperty("companyUserId")]
		[JsonPropertyName("companyUserId")]
		public string CompanyUserId { get; set; }

        [JsonProperty("userId")]
		[JsonPropertyName("userId")]
		public int UserId { get; set; }

        [JsonProperty("customerId")]
		[JsonPropertyName("customerId")]
		public int CustomerId { get; set; }

        [JsonProperty("userName")]
		[JsonPropertyName("userName")]
		public string UserName { get; set; }

        [JsonProperty("userLastName")]
		[JsonPropertyName("userLastName")]
		public string UserLastName { get; set; }

        [JsonProperty("userEmail")]
		[JsonPropertyName("userEmail")]
		public string UserEmail { get; set; }

        [JsonProperty("userPhone")]
		[JsonPropertyName("userPhone")]
		public string UserPhone { get; set; }

        [JsonProperty("userRoleId")]
		[JsonPropertyName("userRoleId")]
		public int UserRoleId { get; set; }

        [JsonProperty("companyId")]
		[JsonPropertyName("companyId")]
		public int CompanyId { get; set; }

        [JsonProperty("companyName")]
		[JsonPropertyName("companyName")]
		public string CompanyName { get; set; }

        [JsonProperty("companyAddressId")]
		[JsonPropertyName("companyAddressId")]
		public int CompanyAddressId { get; set; }

        [JsonProperty("companyCategoryId")]
		[JsonPropertyName("companyCategoryId")]
		public int CompanyCategoryId { get; set; }

        [JsonProperty("companyVAT")]
		[JsonPropertyName("companyVAT")]
		public string CompanyVAT { get; set; }

        [JsonProperty("reservationId")]
		[JsonPropertyName("reservationId")]
		public string ReservationId { get; set; }

        /// <summary>
        /// LastMinuteId and PartnerId sit beside ReservationId as separate integer references.
        /// </summary>
        [JsonProperty("lastMinuteId")]
		[JsonPropertyName("lastMinuteId")]
		public int LastMinuteId { get; set; }

        [JsonProperty("partnerId")]
		[JsonPropertyName("partnerId")]
		public int PartnerId { get; set; }

        /// <summary>
        /// Date, start and end are three separate DateTime values, so code that needs the time of
        /// day should read the start or end field.
        /// </summary>
        [JsonProperty("reservationDate")]
		[JsonPropertyName("reservationDate")]
		public DateTime ReservationDate { get; set; }

        [JsonProperty("reservationEndTime")]
		[JsonPropertyName("reservationEndTime")]
		public DateTime ReservationEndTime { get; set; }

        /// <summary>
        /// Cancelled and deleted are independent flags. A row can carry either, both or neither.
        /// </summary>
        [JsonProperty("reservationIsCancelled")]
		[JsonPropertyName("reservationIsCancelled")]
		public bool ReservationIsCancelled { get; set; }

        [JsonProperty("reservationIsDeleted")]
		[JsonPropertyName("reservationIsDeleted")]
		public bool ReservationIsDeleted { get; set; }

        [JsonProperty("reservationIsCancelNotificationEnabled")]
		[JsonPropertyName("reservationIsCancelNotificationEnabled")]
		public bool ReservationIsCancelNotificationEnabled { get; set; }

        [JsonProperty("reservationStartTime")]
		[JsonPropertyName("reservationStartTime")]
		public DateTime ReservationStartTime { get; set; }

        [JsonProperty("imageSource")]
		[JsonPropertyName("imageSource")]
		public string ImageSource { get; set; }
    }

    /// <summary>
    /// The paged part of the reply. Items is null, not empty, when the "items" key is absent, so
    /// callers iterating it need a null check.
    /// </summary>
    public class AbpResult<T>
	{
		[JsonProperty("totalCount")]
		[JsonPropertyName("totalCount")]
		public int TotalCount { get; set; }
		[JsonProperty("items")]
		[JsonPropertyName("items")]
		public List<T> Items { get; set; }
	}

    /// <summary>
    /// Result is typed with the same T, which ties the envelope to one row type per call.
    /// </summary>
    public class AbpRoot<T>
	{
		[JsonProperty("result")]
		[JsonPropertyName("result")]
		public AbpResult<T> Result { get; set; }
		[JsonProperty("targetUrl")]
		[JsonPropertyName("targetUrl")]
		public object TargetUrl { get; set; }
		[JsonProperty("success")]
		[JsonPropertyName("success")]
		public bool Success { get; set; }
		[JsonProperty("error")]
		[JsonPropertyName("error")]
		public object Error { get; set; }
		[JsonProperty("unAuthorizedRequest")]
		[JsonPropertyName("unAuthorizedRequest")]
		public bool UnAuthorizedRequest { get; set; }
		/// <summary>
		/// PropertyName maps the "__abp" key to Abp for Newtonsoft, and JsonPropertyName does the
		/// same for System.Text.Json.
		/// </summary>
		[JsonProperty(PropertyName = "__abp")]
		[JsonPropertyName("__abp")]
		public bool Abp { get; set; }
	}
}
