/*
 * Carries the fields that link a customer to a company, with a notification flag and a creation
 * time.
 */
using System;

namespace TurnUp.Models.CompanyModel
{
    public class CreateCustomerCompanyModel
    {
        public int companyId { get; set; }
        public int customerId { get; set; }
        public bool isNoticationEnabled { get; set; }
        public DateTime createdOn { get; set; }
    }
}
