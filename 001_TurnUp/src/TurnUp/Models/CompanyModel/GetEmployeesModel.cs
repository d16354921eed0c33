/*
 * Describes a response listing employees: each Result has an id, initials, name parts,
 * companyEmployeeId and audit fields. The times are DateTimeOffset values, so each one keeps its
 * UTC offset.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.CompanyModel
{
    public class GetEmployeesModel
    {
        public List<Result> result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }

        public class Result
        {
            public int id { get; set; }
            public string initials { get; set; }
            public string name { get; set; }
            public string lastName { get; set; }
            public int companyEmployeeId { get; set; }
            public DateTimeOffset createdOn { get; set; }
            public string createdBy { get; set; }
            public DateTimeOffset? updatedOn { get; set; }
            public string updatedBy { get; set; }
            /// <summary>
            /// A byte, not a bool; deletionTime and updatedOn are nullable, so a row that was never
            /// deleted or updated can leave them null.
            /// </summary>
            public byte isDeleted { get; set; }
            public DateTimeOffset? deletionTime { get; set; }
            public string deletedBy { get; set; }
        }

    }
}
