/*
 * Describes a response for a single company-user link: Result joins companyId and userId with the
 * full User and Company, plus audit fields. User holds its profile flags as ints, and its
 * language, slots and treatments as lists of object, so their elements have no fixed type here.
 * Company nests an Address whose country is also a List<object>. Company's category and theme are
 * lists of object too.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.CompanyModel
{
    public class GetCompanyByIDModel
    {
        public Result result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }
        public class User
        {
            public string name { get; set; }
            public string lastname { get; set; }
            public string email { get; set; }
            /// <summary>
            /// phone is object here, unlike the other text fields of User.
            /// </summary>
            public object phone { get; set; }
            /// <summary>
            /// verified and complete are ints, not bools; this type does not limit their values.
            /// </summary>
            public int verified { get; set; }
            public int complete { get; set; }
            public int languageId { get; set; }
            public int roleId { get; set; }
            public List<object> language { get; set; }
            public List<object> slots { get; set; }
            public List<object> treatments { get; set; }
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
            public double @long { get; set; }
            public List<object> country { get; set; }
            public int id { get; set; }
        }

        public class Company
        {
            public int id { get; set; }
            public string guid { get; set; }
            public string name { get; set; }
            public string vat { get; set; }
            public string phone { get; set; }
            public string email { get; set; }
            public int enabled { get; set; }
            public int addressId { get; set; }
            public int themeId { get; set; }
            public int categoryId { get; set; }
            public DateTime createdOn { get; set; }
            public string createdBy { get; set; }
            public DateTime updatedOn { get; set; }
            public string updatedBy { get; set; }
            /// <summary>
            /// The only strongly typed nested object in Company; category and theme are untyped
            /// lists.
            /// </summary>
            public Address address { get; set; }
            public List<object> category { get; set; }
            public List<object> theme { get; set; }
        }

        public class Result
        {
            public int companyId { get; set; }
            public int userId { get; set; }
            public DateTime createdOn { get; set; }
            public string createdBy { get; set; }
            /// <summary>
            /// The only nullable DateTime in this file, so a missing update time can be null here
            /// while createdOn cannot.
            /// </summary>
            public DateTime? updatedOn { get; set; }
            public string updatedBy { get; set; }
            public User user { get; set; }
            public Company company { get; set; }
            public int id { get; set; }
        }

    }
}
