/*
 * Builds a place from a place-details JSON object by reading name and coordinates under its
 * "result" node.
 */
using Newtonsoft.Json.Linq;

namespace TurnUp.Models.GoogleMapModel
{
    public class GooglePlace
    {
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Raw { get; set; }

        /// <summary>
        /// If "result", "geometry" or "location" is missing, the chained indexers hit null and
        /// throw. Raw keeps the whole payload as text.
        /// </summary>
        public GooglePlace(JObject jsonObject)
        {
            Name = (string)jsonObject["result"]["name"];
            Latitude = (double)jsonObject["result"]["geometry"]["location"]["lat"];
            Longitude = (double)jsonObject["result"]["geometry"]["location"]["lng"];
            Raw = jsonObject.ToString();
        }
    }
}
