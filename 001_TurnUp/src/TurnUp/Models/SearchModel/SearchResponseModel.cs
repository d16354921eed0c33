/*
 * Search response envelope. Result holds a totalCount and a list of Item rows, each a company and
 * employee match with its category, address, coordinates and favourite data. The other top-level
 * fields describe the outcome of the call.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.SearchModel
{
    public class SearchResponseModel
    {
        public class Item
        {
            public int categoryId { get; set; }
            public int companyId { get; set; }
            public int userId { get; set; }
            public string companyName { get; set; }
            public string userName { get; set; }
            public string lastName { get; set; }
            public string categoryName { get; set; }
            /// <summary>
            /// Typed as object, so distance can come back as a number, null or another JSON value.
            /// </summary>
            public object distance { get; set; }
            public string street { get; set; }
            public int number { get; set; }
            public string zipcode { get; set; }
            public string city { get; set; }
            public double lat { get; set; }
            public double @long { get; set; }
            public int id { get; set; }
            /// <summary>
            /// A nullable Guid here, whereas SearchTestModel keeps favoriteCompanyId as a string,
            /// so copying it across needs a conversion.
            /// </summary>
            public Guid? favoriteCompanyId { get; set; }
            public int favoriteCompanyCustomerId { get; set; }
        }

        public class Result
        {
            public int totalCount { get; set; }
            public List<Item> items { get; set; }
        }

        public Result result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }
    }
}
