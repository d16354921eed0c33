/*
 * Wraps a list of customer-company links together with success, error and authorization fields;
 * each link also carries the company's name, phone and email.
 */
using System.Collections.Generic;

namespace TurnUp.Models.CompanyModel
{
    public class CreateCustomerCompanyResponseModel
    {
        public List<Result> result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }

        /// <summary>
        /// Repeats the request model's fields and adds company contact details and an id.
        /// </summary>
        public class Result
        {
            public int companyId { get; set; }
            public int customerId { get; set; }
            public bool isNoticationEnabled { get; set; }
            public string companyName { get; set; }
            public string phone { get; set; }
            public string email { get; set; }
            public int id { get; set; }
        }

    }
}
