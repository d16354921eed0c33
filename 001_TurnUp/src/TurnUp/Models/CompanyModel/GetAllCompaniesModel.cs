/*
 * Describes a response holding a list of companies, each with its address nested as an object and
 * the country nested inside that. The outer type carries success, error, unAuthorizedRequest and
 * targetUrl next to result. error and targetUrl are typed object, so they accept any value.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.CompanyModel
{
    public class GetAllCompaniesModel
    {
        public List<Result> result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }

        public class Country
        {
            public string name { get; set; }
            public string code { get; set; }
            public int id { get; set; }
        }

        public class Address
        {
            public string street { get; set; }
            public int number { get; set; }
            public string bus { get; set; }
            public string zipcode { get; set; }
            public string city { get; set; }
            public double lat { get; set; }
            /// <summary>
            /// The @ prefix lets the keyword long serve as the identifier; the property itself is
            /// named long.
            /// </summary>
            public double @long { get; set; }
            public Country country { get; set; }
            public int id { get; set; }
        }

        public class Result
        {
            public string name { get; set; }
            public string vat { get; set; }
            public string phone { get; set; }
            public string email { get; set; }
            /// <summary>
            /// enabled is an int flag here, not a bool.
            /// </summary>
            public int enabled { get; set; }
            public DateTime expiresAt { get; set; }
            public int addressId { get; set; }
            public int themeId { get; set; }
            public int categoryId { get; set; }
            public Address address { get; set; }
            public object theme { get; set; }
            public int id { get; set; }
        }

    }
}
