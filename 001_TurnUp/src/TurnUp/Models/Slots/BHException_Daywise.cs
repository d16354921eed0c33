/*
 * Groups one day's business hour exceptions under a single Day number.
 */
using System.Collections.Generic;
using TurnUp.Models.CompanyModel;

namespace TurnUp.Models.Slots
{
    public class BHException_Daywise
    {
        public int Day { get; set; }
        public List<CompaniesWithDetails.BusinessHourException> BHEs { get; set; }
    }
}
