using System;
using TurnUp.Models.Treatments;
using TurnUp.Services.Interfaces;

namespace TurnUp.Services.Implementations
{
    /// <summary>
    /// Stores the injected request provider and declares no operations of its own.
    /// </summary>
    public class NewTreatmentService
    {
        private readonly IRequestProvider request;
        private readonly Uri baseUri = new Uri("https://api.bookingplatform.example/api/services/app/");

        public NewTreatmentService(IRequestProvider requestProvider)
        {
            request = requestProvider;
        }

    }
}
