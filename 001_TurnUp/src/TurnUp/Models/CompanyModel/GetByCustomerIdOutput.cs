/*
 * Describes a response listing the companies linked to a customer. Each Result pairs companyId and
 * customerId with the full Company, which nests its Category and Address. Address stores only
 * countryId, with no nested country object. These nested types are distinct from same-named
 * classes elsewhere in the namespace.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.CompanyModel
{
    public class GetByCustomerIdOutput
    {
        public List<Result> result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }

        public class Address
        {
            public string street { get; set; }
            public int number { get; set; }
            public string bus { get; set; }
            public string zipcode { get; set; }
            public string city { get; set; }
            public double lat { get; set; }
            /// <summary>
            /// The verbatim prefix is needed because long is a C# keyword.
            /// </summary>
            public double @long { get; set; }
            public int countryId { get; set; }
            public int id { get; set; }
        }

        public class Category
        {
            public string name { get; set; }
            public bool state { get; set; }
            public DateTime createdOn { get; set; }
            public string createdBy { get; set; }
            public DateTime updatedOn { get; set; }
            public string updatedBy { get; set; }
            public string smallImage { get; set; }
            public string mediumImage { get; set; }
            public int id { get; set; }
        }

        public class Company
        {
            public string guid { get; set; }
            public string name { get; set; }
            /// <summary>
            /// enabled is an int flag, not a bool.
            /// </summary>
            public int enabled { get; set; }
            public int addressId { get; set; }
            public int categoryId { get; set; }
            public Category category { get; set; }
            public Address address { get; set; }
            public int id { get; set; }
        }

        public class Result
        {
            public int companyId { get; set; }
            public int customerId { get; set; }
            public Company company { get; set; }
            /// <summary>
            /// A string, unlike the int ids of the nested Company, Category and Address.
            /// </summary>
            public string id { get; set; }
        }

    }
}
