/*
 * Splits a prediction's text into the part to emphasise ("main_text") and the rest
 * ("secondary_text"). Both setters store the value and raise a change notification for bound
 * labels.
 */
using Newtonsoft.Json;

namespace TurnUp.Models.GoogleMapModel
{
    public class StructuredFormatting : ViewModels.BaseViewModel
    {
        private string maintext;
        private string seccondarytext;
        [JsonProperty("main_text")]
        public string MainText
        {
            get
            {
                return maintext;
            }

            set
            {
                maintext = value;
                NotifyPropertyChanged(nameof(MainText));
            }
        }
        [JsonProperty("secondary_text")]
        public string SecondaryText
        {
            get
            {
                return seccondarytext;
            }
            set
            {
                seccondarytext = value;
                NotifyPropertyChanged(nameof(SecondaryText));
            }
        }
    }
}
