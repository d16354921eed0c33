/*
 * The treatments reply, with the Progenda.Net Service list plus error and success flags and
 * messages. Its JsonPropertyName attributes apply only under System.Text.Json, not Newtonsoft.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Progenda.Net.Api.Models;

namespace TurnUp.Models.ProgendaModels
{
    public class GetTreatmentsOutput
    {
        [JsonPropertyName("services")]
        public List<Service> Services { get; set; }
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
