// Stand-in for Progenda.Net.Api.Models: a treatment (Service) and an open slot (Suggestion) as the backend sends them.
using System;

namespace Progenda.Net.Api.Models
{
    /// <summary>A treatment of a Progenda agenda; JSON keys id, name.</summary>
    public class Service
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>An open slot of a Progenda agenda; JSON keys start, stop, serviceId.</summary>
    public class Suggestion
    {
        public DateTime Start { get; set; }

        public DateTime Stop { get; set; }

        public int ServiceId { get; set; }
    }
}
