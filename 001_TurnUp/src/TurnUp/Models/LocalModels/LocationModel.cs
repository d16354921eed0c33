namespace TurnUp.Models.LocalModels
{
    /// <summary>
    /// The place picked on the map page, kept as one row until the location page saves it.
    /// IsAutoLocation: null when never chosen, true for the device's position, false for a fixed
    /// place; location_ID is the server's id of the customer's location (0 for none).
    /// </summary>
    public class MapLocationHelpModel
    {
        public int location_ID { get; set; }
        public int customer_ID { get; set; }
        public string location { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public bool? IsAutoLocation { get; set; }
    }

    /// <summary>
    /// The customer's search location, one row: the place and the radius (km) around it.
    /// </summary>
    public class LocationModel : MapLocationHelpModel
    {
        public int radius { get; set; }
    }

    /// <summary>
    /// The signed-in customer, one row; it is there only while the customer is signed in.
    /// </summary>
    public class UserModel
    {
        public int id { get; set; }
        public string name { get; set; }
        public string lastname { get; set; }
        public string phone { get; set; }
        public string avatar { get; set; }
    }
}
