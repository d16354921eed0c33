using System;
using System.Collections.Generic;

namespace TurnUp.Models.OpenSlotsModel
{
    /// <summary>
    /// Envelope for the list of all open slots; property names match the JSON keys directly, with
    /// no attributes.
    /// </summary>
    public class GetAllOpenSlotsModel
    {
        public List<Result> result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        /// <summary>
        /// __abp is a valid C# identifier, so it binds to the key by name without mapping.
        /// </summary>
        public bool __abp { get; set; }
        /// <summary>
        /// The result type of GetAllOpenSlotsModel
        /// </summary>
        public class Result
        {
            /// <summary>
            /// This property is the treatment unqiue identifier
            /// </summary>
            public int treatmentId { get; set; }
            /// <summary>
            /// This property is the title name of the treatment
            /// </summary>
            public string treatmentTitle { get; set; }
            /// <summary>
            /// This property is the company unqiue identifier
            /// </summary>
            public int companyId { get; set; }
            /// <summary>
            /// This property is the company name
            /// </summary>
            public string companyName { get; set; }

            public int userId { get; set; }

            public string userName { get; set; }
            public int categoryId { get; set; }
            public string categoryName { get; set; }
            public string city { get; set; }
            /// <summary>
            /// The @ prefix lets the reserved word long be used as the property name for the "long"
            /// key.
            /// </summary>
            public double lat { get; set; }
            public double @long { get; set; }
            public int number { get; set; }
            public string street { get; set; }
            public string zipcode { get; set; }
            public DateTime startsAt { get; set; }
            public DateTime expiresAt { get; set; }
            /// <summary>
            /// distance arrives as a string, not a number, so parse it before comparing or sorting.
            /// </summary>
            public string distance { get; set; }
            public int id { get; set; }
        }
    }
}
