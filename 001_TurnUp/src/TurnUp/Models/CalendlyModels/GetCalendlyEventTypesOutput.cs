/*
 * Result of fetching Calendly event types: a list of event types plus error and success flags,
 * each paired with a message. The JsonPropertyName attributes map camelCase keys onto PascalCase
 * properties for System.Text.Json.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace TurnUp.Models.CalendlyModels
{

    public class GetCalendlyEventTypesOutput
    {
        [JsonPropertyName("eventTypes")]
        public List<EventTypesResult> EventTypes { get; set; }
        [JsonPropertyName("isError")]
        public bool IsError { get; set; }
        [JsonPropertyName("errorMessage")]
        public string ErrorMessage { get; set; }
        [JsonPropertyName("isSuccess")]
        public bool IsSuccess { get; set; }
        [JsonPropertyName("succesMessage")]
        public string SuccessMessage { get; set; }



        public class EventTypesResult
        {
            [JsonPropertyName("active")]
            public bool Active { get; set; }
            [JsonPropertyName("duration")]
            public int Duration { get; set; }
            /// <summary>
            /// scheduling_url and uri have no attribute, so System.Text.Json binds them by their
            /// own property names.
            /// </summary>
            public string scheduling_url { get; set; }
            [JsonPropertyName("name")]
            public string Name { get; set; }
            public string uri { get; set; }
        }

    }
}
