/*
 * Declares a paged company list response: GetAllCompaniesResponse wraps a Result that pairs
 * totalCount with a list of items. Category, Item and Result are declared at namespace level
 * rather than nested. Inside any class in TurnUp.Models.CompanyModel that nests its own Result or
 * Category, the name resolves to the nested type, not to these.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.CompanyModel
{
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

    public class Item
    {
        public string guid { get; set; }
        public string name { get; set; }
        public string companyCategoryName { get; set; }
        public string vat { get; set; }
        public string address { get; set; }
        public string email { get; set; }
        public int enabled { get; set; }
        public int addressId { get; set; }
        public int themeId { get; set; }
        public int categoryId { get; set; }
        public Category category { get; set; }
        public int id { get; set; }
        /// <summary>
        /// isFavourite and IsNotFavouriteCompany are stored independently; nothing keeps one the
        /// opposite of the other.
        /// </summary>
        public bool isFavourite { get; set; }
        public bool IsNotFavouriteCompany { get; set; }
        public string favouriteCompanyId { get; set; }
    }

    public class Result
    {
        /// <summary>
        /// Held apart from items, so it need not equal items.Count.
        /// </summary>
        public int totalCount { get; set; }
        public List<Item> items { get; set; }
    }

    public class GetAllCompaniesResponse
    {
        public Result result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }
    }
}
