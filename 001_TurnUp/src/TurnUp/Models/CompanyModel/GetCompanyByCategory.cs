/*
 * Describes a paged response of companies for one category: result holds totalCount and the items,
 * each a company with its nested address and category. The audit fields are mixed: createdOn is a
 * DateTime, but updatedOn and updatedBy are typed object. They hold whatever value is assigned,
 * including null, with no date type guaranteed. Address.bus and Address.country are object as
 * well.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.CompanyModel
{
    public class GetCompanyByCategory
    {
        public Result result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }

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
            public int countryId { get; set; }
            public DateTime createdOn { get; set; }
            public string createdBy { get; set; }
            /// <summary>
            /// object rather than a nullable DateTime, so reading it as a date needs a type check
            /// and a conversion.
            /// </summary>
            public object updatedOn { get; set; }
            public object updatedBy { get; set; }
            public object country { get; set; }
            public int id { get; set; }
        }

        public class Category
        {
            public string name { get; set; }
            public bool state { get; set; }
            public DateTime createdOn { get; set; }
            public string createdBy { get; set; }
            /// <summary>
            /// Unlike Address and Item, Category types updatedOn as a plain DateTime, so it cannot
            /// be null.
            /// </summary>
            public DateTime updatedOn { get; set; }
            public string updatedBy { get; set; }
            public string smallImage { get; set; }
            public string mediumImage { get; set; }
            public int id { get; set; }
        }

        public class Item
        {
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
            public Category category { get; set; }
            public int id { get; set; }
        }

        public class Result
        {
            /// <summary>
            /// Kept apart from items, so it need not equal items.Count.
            /// </summary>
            public int totalCount { get; set; }
            public List<Item> items { get; set; }
        }

    }
}
