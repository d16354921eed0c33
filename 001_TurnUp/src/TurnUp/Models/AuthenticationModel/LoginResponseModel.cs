/*
 * Shape of a login reply. An envelope with success, error and unauthorized flags wraps a Result
 * that describes the customer, and the Result nests the customer's Country and Location. Target
 * URL and error are typed as object, so their contents are left untyped.
 */
namespace TurnUp.Models.AuthenticationModel
{
    public class LoginResponseModel
    {
        public Result result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }


        public class Location
        {
            public int id { get; set; }
            public string name { get; set; }
            public double? lat { get; set; }
            /// <summary>
            /// The @ escapes the keyword long so the property can carry that name. Both coordinates
            /// are nullable, so a location may have no position while still having an id, a name
            /// and a radius.
            /// </summary>
            public double? @long { get; set; }
            public int radius { get; set; }
        }

        public class Country
        {
            public string name { get; set; }
            public string code { get; set; }
            public int? phoneCode { get; set; }
            public int? id { get; set; }
        }

        public class Result
        {
            /// <summary>
            /// The one-time code is carried as a string.
            /// </summary>
            public string otp { get; set; }
            public Location location { get; set; }
            public string name { get; set; }
            public string lastname { get; set; }
            public string phone { get; set; }
           public string avatar { get; set; }
            public int complete { get; set; }
            public int countryId { get; set; }
            /// <summary>
            /// locationId is nullable while countryId is not, so a result can lack a location but
            /// always holds a country id, defaulting to 0.
            /// </summary>
            public int? locationId { get; set; }
            public Country country { get; set; }
            public int id { get; set; }
        }
    }
}
