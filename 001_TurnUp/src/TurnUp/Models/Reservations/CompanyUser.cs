namespace TurnUp.Models.Reservations
{
    /// <summary>
    /// The company employee who gives a treatment.
    /// </summary>
    public class CompanyUser
    {
        public string id { get; set; }
        public int companyId { get; set; }
        public int userId { get; set; }
        public Company company { get; set; }
    }
}
