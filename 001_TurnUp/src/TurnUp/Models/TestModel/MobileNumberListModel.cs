/*
 * Pairs a country name with a phone number string.
 */
namespace TurnUp.Models.TestModel
{
    public class MobileNumberListModel
    {
        public string CountryName { get; set; }
        public string number { get; set; }
    }
}
