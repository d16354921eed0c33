/*
 * The outcome of a create-reservation request, with separate error and success flags and their
 * messages, bound by System.Text.Json names.
 */
using System.Text.Json.Serialization;

namespace TurnUp.Models.ProgendaModels
{
    public class CreateProgendaReservationOutput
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
