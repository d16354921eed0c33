using System;
using System.Collections.Generic;

namespace TurnUp.Models.OpenSlotsModel
{
    /// <summary>
    /// A company's open last-minutes: the employee who gives each and when it starts (UTC).
    /// </summary>
    public class GetLastMinutesModel : ServiceResponse
    {
        public List<Result> result { get; set; }

        public class Result
        {
            public int id { get; set; }
            public int companyEmployeeId { get; set; }
            public DateTime startsAt { get; set; }
        }
    }
}
