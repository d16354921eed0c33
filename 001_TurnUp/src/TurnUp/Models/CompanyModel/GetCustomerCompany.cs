/*
 * Describes the response for one customer-company link: Result holds companyId, customerId, a
 * notification flag and the Company. Company.address is typed object, and category and theme are
 * lists of object, so none of them has a fixed shape here.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.CompanyModel
{
    public class GetCustomerCompany
    {
        public Result result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }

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
            /// <summary>
            /// updatedOn and updatedBy are object, unlike the DateTime createdOn.
            /// </summary>
            public object updatedOn { get; set; }
            public object updatedBy { get; set; }
            public object address { get; set; }
            public List<object> category { get; set; }
            public List<object> theme { get; set; }
        }

        public class Result
        {
            public int companyId { get; set; }
            public int customerId { get; set; }
            /// <summary>
            /// Named isNoticationEnabled, the same as in CreateCustomerCompanyModel and its
            /// response model.
            /// </summary>
            public bool isNoticationEnabled { get; set; }
            public Company company { get; set; }
            public int id { get; set; }
        }

    }
}
