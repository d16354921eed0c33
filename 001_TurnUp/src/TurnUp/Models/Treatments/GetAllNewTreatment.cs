/*
 * Lists a company's treatment tiles inside the ServiceResponse envelope, one Result per tile.
 */
using System.Collections.Generic;

namespace TurnUp.Models.Treatments
{
    /// <summary>
    /// A company's treatment tiles.
    /// </summary>
    public class GetAllNewTreatment : ServiceResponse
    {
        public List<Result> result { get; set; }

        public class Result
        {
            /// <summary>
            /// A text id, unlike the numeric id in GetTreatmentsModel.
            /// </summary>
            public string id { get; set; }
            public string title { get; set; }
        }
    }
}
