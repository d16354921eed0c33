/*
 * Describes a response listing company-user links: each Result joins companyId and userId with the
 * full User and Company and audit fields. The shapes nearly repeat GetCompanyByIDModel but as
 * separate nested types, with small differences. User.phone is a string, Address.bus is object,
 * and updatedOn on Result and Company is object instead of a date. Because the types are distinct,
 * instances cannot be passed between the two models without copying field by field.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.CompanyModel
{
    public class GetCompanyUsersByIdModel
    {
        /// <summary>
        /// A list here, where the single-company model holds one Result.
        /// </summary>
        public List<Result> result { get; set; }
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
            public string phone { get; set; }
            public int verified { get; set; }
            public int complete { get; set; }
            public int languageId { get; set; }
            public int roleId { get; set; }
            /// <summary>
            /// language, slots and treatments are List&lt;object&gt;, so their elements have no
            /// fixed type here.
            /// </summary>
            public List<object> language { get; set; }
            public List<object> slots { get; set; }
            public List<object> treatments { get; set; }
            public int id { get; set; }
        }

        public class Address
        {
            public string street { get; set; }
            public int number { get; set; }
            public object bus { get; set; }
            public string zipcode { get; set; }
            public string city { get; set; }
            public double lat { get; set; }
            /// <summary>
            /// The verbatim prefix is needed because long is a C# keyword.
            /// </summary>
            public double @long { get; set; }
            /// <summary>
            /// country is a List&lt;object&gt;, not a single object.
            /// </summary>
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
            public object updatedOn { get; set; }
            public object updatedBy { get; set; }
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
            public object updatedOn { get; set; }
            public object updatedBy { get; set; }
            public User user { get; set; }
            public Company company { get; set; }
            /// <summary>
            /// Set apart from companyId and userId; this type keeps the three values independent.
            /// </summary>
            public int id { get; set; }
        }

    }
}
