/*
 * Reply to inserting a Calendly reservation, reduced to error and success flags, each with a
 * message. It uses the same JSON keys as GetCalendlyEventTypesOutput, without the event list.
 */
using System.Text.Json.Serialization;

namespace TurnUp.Models.CalendlyModels
{
    public class InsertCalendlyReservation
    {
        [JsonPropertyName("isError")]
        public bool IsError { get; set; }
        [JsonPropertyName("errorMessage")]
        public string ErrorMessage { get; set; }
        [JsonPropertyName("isSuccess")]
        public bool IsSuccess { get; set; }
        [JsonPropertyName("succesMessage")]
        public string SuccessMessage { get; set; }

    }
}
