/*
 * Lists the treatments one employee gives inside the ServiceResponse envelope; each Result has a
 * numeric id, a title and a description.
 */
using System.Collections.Generic;

namespace TurnUp.Models.Treatments
{
    /// <summary>
    /// The treatments an employee gives.
    /// </summary>
    public class GetTreatmentsModel : ServiceResponse
    {
        public List<Result> result { get; set; }

        public class Result
        {
            public int id { get; set; }
            public string title { get; set; }
            public string description { get; set; }
        }
    }
}
