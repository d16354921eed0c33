/*
 * The top-level autocomplete response, holding the response status string and the list of
 * predictions under "predictions". Both setters notify through the inherited
 * NotifyPropertyChanged.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TurnUp.Models.GoogleMapModel
{
    public class GooglePlaceAutoCompleteResult : ViewModels.BaseViewModel
    {
        private string status;
        private List<GooglePlaceAutoCompletePrediction> autoCompletePlaces;

        [JsonProperty("status")]
        public string Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                NotifyPropertyChanged(nameof(Status));
            }
        }

        [JsonProperty("predictions")]
        public List<GooglePlaceAutoCompletePrediction> AutoCompletePlaces
        {
            get
            {
                return autoCompletePlaces;
            }
            // Only replacing the whole list raises a notification. List<T> raises no events
            // itself, so adding or removing items stays invisible to bindings.
            set
            {
                autoCompletePlaces = value;
                NotifyPropertyChanged(nameof(AutoCompletePlaces));
            }
        }
    }
}
