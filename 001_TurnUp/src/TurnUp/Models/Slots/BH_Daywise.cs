/*
 * Groups one day's business hours under a single Day number.
 */
using System.Collections.Generic;
using TurnUp.Models.CompanyModel;

namespace TurnUp.Models.Slots
{
    public class BH_Daywise
    {
        public int Day { get; set; }
        public List<CompaniesWithDetails.BusinessHour> BHs { get; set; }
    }
}
