/*
 * Stores the injected request provider and a base URI built from the settings endpoint plus
 * "services/app/". Storing these in the constructor is its only behaviour.
 */
using System;
using TurnUp.Models.Treatments;
using TurnUp.Services.Interfaces;

namespace TurnUp.Services.Implementations
{
    public class NewTreatmentService : INewTreatment
    {
        private readonly IRequestProvider request;
        private readonly Uri baseUri = new Uri(Settings.BaseEndPoint + Settings.ApiEndpoint + "services/app/");

        public NewTreatmentService(IRequestProvider requestProvider)
        {
            request = requestProvider;
        }

    }
}
