/*
 * One autocomplete suggestion, filled by Newtonsoft.Json from a "predictions" array entry. Each
 * JSON key maps to a property through JsonProperty, and every setter stores the value and then
 * calls the inherited NotifyPropertyChanged with that property's name, so views bound to a
 * prediction refresh when it changes. StructuredFormatting nests the main and secondary text of
 * the suggestion. img is not tied to any attributed key and starts at a fixed image name, so each
 * prediction shows that icon until something assigns another one.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TurnUp.Models.GoogleMapModel
{
    public class GooglePlaceAutoCompletePrediction : ViewModels.BaseViewModel
    {
        private string description;
        private string id;
        private string placeid;
        private string reference;
        private StructuredFormatting structuredFormatting;

        /// <summary>
        /// Setters raise notifications even when the new value equals the old one, including while
        /// the deserializer is populating the object.
        /// </summary>
        [JsonProperty("description")]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                NotifyPropertyChanged(nameof(Description));
            }
        }

        [JsonProperty("id")]
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                NotifyPropertyChanged(nameof(Id));
            }
        }
        /// <summary>
        /// Bound to "place_id". Its value is a place identifier that can be used to request the
        /// details read by GooglePlace.
        /// </summary>
        [JsonProperty("place_id")]
        public string PlaceId
        { 
            get
            {
                return placeid;
            }
            set
            {
                placeid = value;
                NotifyPropertyChanged(nameof(PlaceId));
            }
        }

        [JsonProperty("reference")]
        public string Reference
        {
            get
            {
                return reference;
            }
            set
            {
                reference = value;
                NotifyPropertyChanged(nameof(Reference));
            }
        }
        [JsonProperty("structured_formatting")]
        public StructuredFormatting StructuredFormatting
        {
            get
            {
                return structuredFormatting;
            }
            set
            {
                structuredFormatting = value;
                NotifyPropertyChanged(nameof(StructuredFormatting));
            }
        }

        /// <summary>
        /// Default icon name given to every new instance, deserialized or not.
        /// </summary>
        private string _img = "location_blue.png";
        public string img
        {
            get
            {
                return _img;
            }

            set
            {
                _img = value;
                NotifyPropertyChanged(nameof(img));
            }
        }
    }
}
