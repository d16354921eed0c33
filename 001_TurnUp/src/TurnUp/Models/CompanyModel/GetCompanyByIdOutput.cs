/*
 * Describes the response for one company: Result is the company itself, with contact fields, two
 * bool flags, nested Address and Category, and a list of FavoriteCompany links. Each link pairs
 * companyId and customerId with a Company summary that repeats the same two flags. Values read
 * through a link therefore come from that summary copy, not from Result. Missing audit times on
 * Result and Address are typed object.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.CompanyModel
{
	public class GetCompanyByIdOutput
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
			public object updatedOn { get; set; }
			public object updatedBy { get; set; }
			/// <summary>
			/// object, so the country has no fixed type; only countryId is a concrete value.
			/// </summary>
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
			/// Category keeps updatedOn as a non-nullable DateTime, unlike Result and Address.
			/// </summary>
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
			public int enabled { get; set; }
			public int addressId { get; set; }
			public int categoryId { get; set; }
			public bool isCalendlyCompany { get; set; }
			public bool isProgendaCompany { get; set; }
			public Category category { get; set; }
			public Address address { get; set; }
			public int id { get; set; }
		}
		public class FavoriteCompany
		{
			public int companyId { get; set; }
			public int customerId { get; set; }
			public Company company { get; set; }
			/// <summary>
			/// A string, while every other id in this file is an int.
			/// </summary>
			public string id { get; set; }
		}
		public class Result
		{
			public string guid { get; set; }
			public string name { get; set; }
			public string vat { get; set; }
			public string phone { get; set; }
			public string email { get; set; }
			public string website { get; set; }
			public int enabled { get; set; }
			public int addressId { get; set; }
			public int themeId { get; set; }
			public int categoryId { get; set; }
			public DateTime createdOn { get; set; }
			public string createdBy { get; set; }
			public object updatedOn { get; set; }
			public object updatedBy { get; set; }
			public bool isCalendlyCompany { get; set; }
			public bool isProgendaCompany { get; set; }
			public Address address { get; set; }
			public Category category { get; set; }
			/// <summary>
			/// Nothing in this type fills the list; it can be null or empty.
			/// </summary>
			public List<FavoriteCompany> favoriteCompanies { get; set; }
			public int id { get; set; }
		}

	}
}
