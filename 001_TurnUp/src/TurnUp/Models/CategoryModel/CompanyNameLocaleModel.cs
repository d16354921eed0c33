/*
 * Holds a company name as three separate strings: en, fr and nl.
 */
namespace TurnUp.Models.CategoryModel
{
    //company name localization
    public class CompanyNameLocaleModel
    {
        public string en { get; set; }
        public string fr { get; set; }
        public string nl { get; set; }
    }
}
