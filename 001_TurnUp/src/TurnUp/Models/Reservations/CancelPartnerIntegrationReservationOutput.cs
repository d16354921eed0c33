/*
 * JSON result of cancelling a reservation through a partner integration, carrying separate error
 * and success flags, each with its own message.
 */
using System.Text.Json.Serialization;

namespace TurnUp.Models.Reservations
{
    public class CancelPartnerIntegrationReservationOutput
    {
        [JsonPropertyName("isError")]
        public bool IsError { get; set; }

        [JsonPropertyName("errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonPropertyName("isSuccess")]
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Read and written under the JSON key succesMessage, not under the property name.
        /// </summary>
        [JsonPropertyName("succesMessage")]
        public string SuccessMessage { get; set; }
    }
}
