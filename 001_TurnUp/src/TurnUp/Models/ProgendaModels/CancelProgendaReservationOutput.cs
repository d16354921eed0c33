/*
 * The outcome of a cancel request, with separate error and success flags and messages.
 */
using System.Text.Json.Serialization;

namespace TurnUp.Models.ProgendaModels
{
    public class CancelProgendaReservationOutput 
    {
        [JsonPropertyName("isError")]
        public bool IsError { get; set; }
        [JsonPropertyName("errorMessage")]
        public string ErrorMessage { get; set; }
        [JsonPropertyName("isSuccess")]
        public bool IsSuccess { get; set; }
        /// <summary>
        /// Only a JSON key spelled exactly "succesMessage" fills SuccessMessage.
        /// </summary>
        [JsonPropertyName("succesMessage")]
        public string SuccessMessage { get; set; }
    }
}
