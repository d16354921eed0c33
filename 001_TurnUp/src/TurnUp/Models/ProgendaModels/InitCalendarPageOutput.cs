/*
 * The data for a calendar page: open slots as Progenda.Net Suggestion items, the company and user
 * names to show, and the calendar id, along with the usual error and success flags and messages.
 * Mapping uses System.Text.Json names only.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Progenda.Net.Api.Models;

namespace TurnUp.Models.ProgendaModels
{
    public class InitCalendarPageOutput
    {
        [JsonPropertyName("openSlots")]
        public List<Suggestion> OpenSlots { get; set; }

        [JsonPropertyName("isError")]
        public bool IsError { get; set; }
        [JsonPropertyName("errorMessage")]
        public string ErrorMessage { get; set; }
        [JsonPropertyName("isSuccess")]
        public bool IsSuccess { get; set; }
        [JsonPropertyName("succesMessage")]
        public string SuccessMessage { get; set; }
        [JsonPropertyName("companyName")]
        public string CompanyName { get; set; }
        [JsonPropertyName("userName")]
        public string UserName { get; set; }
        /// <summary>
        /// An int, so it reads 0 when the key is absent.
        /// </summary>
        [JsonPropertyName("calendarId")]
        public int CalendarId { get; set; }
    }
}
